// The host: plays Unity's part. It registers the scene builders (Scenes.cs), runs one command
// line at a time and prints what the screen shows.
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public partial class Host
{
    /// <summary>
    /// Every number is parsed and formatted with the invariant culture, so "2.5" reads the same
    /// whatever the machine's locale. A comma-decimal culture would otherwise reject it or read it
    /// differently.
    /// </summary>
    static readonly CultureInfo C = CultureInfo.InvariantCulture;

    /// <summary>Starts a fresh game: everything reset, scenes registered, the loader loaded.</summary>
    public Host()
    {
        // Reset runs before any scene is registered. All scenes are registered by index before
        // LoadScene(0), so index 0 already maps to the loader builder when it is loaded.
        Engine.Reset();
        Engine.AddScene(0, "loader", Loader);
        Engine.AddScene(1, "menu", Menu);
        // The loop registers indices 2 to 10 as level1 to level9, all built by Level. For example,
        // i = 1 gives index 2, "level1", the index MenuTutorial loads for its demo.
        for (int i = 1; i <= 9; i++) Engine.AddScene(i + 1, "level" + i, Level);
        // Indices 11 to 13 share the Env builder, so these three scenes hold identical objects
        // under different scene names.
        Engine.AddScene(11, "env_bt", Env);
        Engine.AddScene(12, "env_mlt", Env);
        Engine.AddScene(13, "env_mltnew", Env);
        Engine.LoadScene(0);
    }

    /// <summary>
    /// Program checks this before reading each line, so input stops as soon as the flag turns true.
    /// </summary>
    public bool Quit => Engine.QuitRequested;

    /// <summary>Runs one command line; returns what it prints ("" when nothing).</summary>
    public string Run(string line)
    {
        // RemoveEmptyEntries lets words be separated by any run of spaces. A blank or
        // whitespace-only line gives no words, so it prints nothing and runs no frame.
        string[] w = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        // A missing word shows up as IndexOutOfRangeException and a bad number as FormatException.
        // An unknown key name, type, field or target shows up as ArgumentException. All three
        // become the "bad command" reply instead of ending the program.
        try
        {
            switch (w[0])
            {
                case "show": return Show();
                // wait returns at once, so it skips the shared Engine.Frame call at the end. "wait
                // 2.5" passes 2.5 seconds to Engine.Run.
                case "wait": Engine.Run(float.Parse(w[1], C)); return "";
                // Click calls Engine.Frame itself when it finds a method, so returning here keeps
                // that frame from running twice.
                case "click": return Click(w[1], w.Length > 2 ? w[2] : null);
                case "send":
                    // The target is found by object name. The optional fourth word goes through as
                    // a string, and as null when it is absent.
                    GameObject go = GameObject.Find(w[1]);
                    if (!go) return "no object " + w[1];
                    go.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                    break;
                // Key names match KeyCode members ignoring case, so "key escape" presses
                // KeyCode.Escape.
                case "key": Engine.Press((KeyCode)System.Enum.Parse(typeof(KeyCode), w[1], true)); break;
                case "pad":
                    // "pad none" passes an empty string. Otherwise the remaining words are
                    // rejoined with single spaces, so "pad Xbox Controller" passes "Xbox
                    // Controller".
                    if (w[1] == "none") Engine.PlugJoysticks(""); else Engine.PlugJoysticks(string.Join(" ", w.Skip(1)));
                    break;
                case "move":
                    // move places the first object tagged Player, the same object show reports.
                    // "move 0 0 40" puts it at (0, 0, 40).
                    GameObject p = GameObject.FindGameObjectWithTag("Player");
                    if (!p) return "no player";
                    p.transform.position = new Vector3(float.Parse(w[1], C), float.Parse(w[2], C), float.Parse(w[3], C));
                    break;
                case "set": Set(w[1], w[2], w.Length > 3 ? w[3] : null); break;
                default: return "unknown command " + w[0];
            }
        }
        catch (System.Exception e) when (e is System.FormatException || e is System.IndexOutOfRangeException || e is System.ArgumentException)
        {
            return "bad command: " + line.Trim();
        }
        // Only commands that leave the switch by break reach this single frame step. show, wait,
        // click, bad commands and unknown commands have already returned.
        Engine.Frame();
        return "";
    }

    /// <summary>A button press: the method on the scene's GUIEvents, else on the first other active script.</summary>
    string Click(string name, string arg)
    {
        // n is the parameter count to match. A click with an argument finds only one-parameter
        // methods, and a click without one finds only parameterless methods.
        int n = arg == null ? 0 : 1;
        // GUIEvents instances come first, so a matching method on the scene's GUIEvents wins. They
        // appear again in the full list, but the first match returns, so the repeat changes
        // nothing.
        var scripts = Object.FindObjectsOfType<GUIEvents>().Cast<MonoBehaviour>().Concat(Object.FindObjectsOfType<MonoBehaviour>());
        foreach (MonoBehaviour mb in scripts)
        {
            if (!mb || !mb.gameObject.activeInHierarchy) continue;
            // The declaring-assembly test stops public methods declared in the engine assembly,
            // rather than in game scripts, from matching a button name.
            MethodInfo m = mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x =>
                x.Name == name && x.GetParameters().Length == n && x.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly);
            if (m == null) continue;
            // The argument is converted to the method's first parameter type. For example, "click
            // X 3" hands the int 3 to an X(int) method.
            object[] args = n == 0 ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
            // An exception thrown inside the called method is only printed to standard error. The
            // click still runs a frame and replies with nothing.
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { System.Console.Error.WriteLine(e.InnerException); }
            Engine.Frame();
            return "";
        }
        // This is reached when no active script declares a public instance method with this name
        // and parameter count.
        return "no button " + name;
    }

    /// <summary>What the FPS kit sets from input: a public field, static, or on the named (else first active) object.</summary>
    static void Set(string name, string value, string obj)
    {
        // name is Type.field. For example, "set CameraClimber.climbNow true" finds CameraClimber,
        // sees that the field is static, and sets it to true without a target.
        string[] n = name.Split('.');
        // Types are looked up only in the assembly that holds GUIEvents, the game's own scripts.
        System.Type t = typeof(GUIEvents).Assembly.GetType(n[0]) ?? throw new System.ArgumentException(n[0]);
        FieldInfo f = t.GetField(n[1]) ?? throw new System.ArgumentException(n[1]);
        // Static fields need no target. For an instance field, the first behaviour of the type is
        // used, restricted to the object named by the third word when one is given. Finding none
        // throws ArgumentException.
        object target = f.IsStatic ? null : Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(m =>
            t.IsInstanceOfType(m) && (obj == null || m.name == obj)) ?? throw new System.ArgumentException(name);
        // For example, "set CameraClimber.reach 5 FPSCamera" parses 5 as a float for the
        // CameraClimber on FPSCamera.
        f.SetValue(target, Convert(value, f.FieldType));
    }

    /// <summary>
    /// Only bool, int and float are parsed. Any other type receives the raw string, so a non-string
    /// field or parameter of another type makes reflection throw ArgumentException, which Run
    /// reports as a bad command.
    /// </summary>
    static object Convert(string s, System.Type t)
    {
        if (t == typeof(bool)) return bool.Parse(s);
        if (t == typeof(int)) return int.Parse(s, C);
        if (t == typeof(float)) return float.Parse(s, C);
        return s;
    }

    /// <summary>The screen: scene line, the Canvas and loading UI, the player, the enemies.</summary>
    public string Show()
    {
        // The status line is always printed. The other parts appear only when their objects exist.
        var sb = new StringBuilder();
        LevelControl lc = LevelControl.instance;
        // When LevelControl.instance is null or destroyed, the status prints "-".
        sb.AppendFormat(C, "scene {0} status {1} timeScale {2} time {3:0.0}\n", Application.loadedLevelName,
            lc ? lc.gameStatus.ToString() : "-", Time.timeScale, Time.time);
        Tree(sb, GameObject.Find("Canvas"), 0);
        Tree(sb, GameObject.Find("Loading"), 0);
        GameObject p = GameObject.FindGameObjectWithTag("Player");
        if (p) sb.AppendFormat(C, "player hp {0} at {1}\n", p.GetComponent<FPSPlayer>().hitPoints, p.transform.position);
        GameObject en = GameObject.Find("Enemies");
        // Only direct active children of Enemies are listed. With no Enemies object, the en check
        // makes the loop run zero times.
        for (int i = 0; en && i < en.transform.childCount; i++)
        {
            GameObject e = en.transform.GetChild(i).gameObject;
            if (!e.activeInHierarchy) continue;
            Animator a = e.GetComponent<Animator>();
            // The first of idle, walk and run whose Animator bool is true names the state. With no
            // Animator, or none set, the state prints "-".
            string state = new[] { "idle", "walk", "run" }.FirstOrDefault(s => a && a.GetBool(s)) ?? "-";
            sb.AppendFormat("{0} at {1} {2}\n", e.name, e.transform.position, state);
        }
        // Trimming the last newline keeps Program's WriteLine from adding a blank line.
        return sb.ToString().TrimEnd('\n');
    }

    /// <summary>
    /// Prints an active object and its active descendants depth-first, indenting two spaces per
    /// level. An inactive object drops its whole subtree, so children of a hidden dialog vanish
    /// with it.
    /// </summary>
    static void Tree(StringBuilder sb, GameObject g, int depth)
    {
        if (!g || !g.activeInHierarchy) return;
        sb.Append(' ', 2 * depth).Append(g.name);
        Text t = g.GetComponent<Text>();
        if (t) sb.Append(" \"").Append(t.text).Append('"');
        Slider s = g.GetComponent<Slider>();
        if (s) sb.Append(' ').Append(s.value.ToString("0.00", C));
        Button b = g.GetComponent<Button>();
        // A button is marked only when it is not interactable.
        if (b && !b.interactable) sb.Append(" off");
        Image i = g.GetComponent<Image>();
        if (i && i.sprite) sb.Append(" [").Append(i.sprite.name).Append(']');
        // The colour is printed only when it differs from white. An image tinted Color.gray prints
        // (0.50, 0.50, 0.50).
        if (i && (i.color.r != 1 || i.color.g != 1 || i.color.b != 1)) sb.AppendFormat(C, " ({0:0.00}, {1:0.00}, {2:0.00})", i.color.r, i.color.g, i.color.b);
        sb.Append('\n');
        for (int k = 0; k < g.transform.childCount; k++) Tree(sb, g.transform.GetChild(k).gameObject, depth + 1);
    }
}
