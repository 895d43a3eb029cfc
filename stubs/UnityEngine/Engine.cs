// Stand-in for the Unity engine's player loop, not the engine: the world of objects, the frame,
// the script lifecycle, coroutines, Invoke, SendMessage, Destroy and scene loads, plus the host API
// with which a host plays Unity's part (builds scenes, runs frames, presses keys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame advances game time by exactly 1/30 s, scaled by timeScale, so Run(1) makes 30
        /// frames; Unity's deltaTime follows the real frame rate instead.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due, repeat;
        }

        class PendingDestroy
        {
            internal Object target;
            internal float due;
        }

        class Scene
        {
            internal string name;
            internal Action build;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string[] joysticks = new string[0];
        internal static bool building;
        internal static int frameCount;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly Queue<AsyncOperation> loads = new Queue<AsyncOperation>();
        static readonly Dictionary<int, Scene> scenes = new Dictionary<int, Scene>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static bool QuitRequested { get; internal set; }

        // ---- host API ----

        /// <summary>Everything destroyed (kept objects too), scenes unregistered, prefs cleared, time 0.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            loads.Clear();
            scenes.Clear();
            keysDown.Clear();
            joysticks = new string[0];
            PlayerPrefs.DeleteAll();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            QuitRequested = false;
            frameCount = 0;
            Application.loadedLevel = -1;
            Application.loadedLevelName = "";
        }

        public static void AddScene(int index, string name, Action build)
        {
            scenes[index] = new Scene { name = name, build = build };
        }

        /// <summary>Loads a scene at once, as the player's first scene.</summary>
        public static void LoadScene(int index) { Load(index, null); }

        public static void Press(KeyCode key) { keysDown.Add(key); }

        public static void PlugJoysticks(params string[] names) { joysticks = names; }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour s in Active<MonoBehaviour>().ToList())
            {
                if (s.awake && !s.started && s.enabled && Live(s))
                {
                    s.started = true;
                    Call(s, "Start");
                }
            }
            // Scripts get Start and Update here, and OnAnimatorMove further down, but no
            // FixedUpdate or LateUpdate is ever called, unlike Unity's loop.
            foreach (MonoBehaviour s in Active<MonoBehaviour>().ToList())
            {
                if (s.started && s.enabled && Live(s)) Call(s, "Update");
            }
            foreach (Invocation i in invokes.ToList())
            {
                if (!i.owner) invokes.Remove(i);
                if (!invokes.Contains(i) || !Live(i.owner) || Time.time + 1e-4f < i.due) continue;
                if (i.repeat < 0) invokes.Remove(i);
                else i.due += Math.Max(i.repeat, FrameTime);
                Call(i.owner, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (coroutines.Contains(c) && c.frame < frameCount && Time.time + 1e-4f >= c.wakeTime) Step(c);
            }
            foreach (NavMeshAgent a in Active<NavMeshAgent>().ToList()) a.Move(Time.deltaTime);
            foreach (Animator a in Active<Animator>().ToList())
            {
                if (!a.enabled) continue;
                foreach (MonoBehaviour s in a.gameObject.GetComponents<MonoBehaviour>())
                    if (s.started && s.enabled && Live(s)) Call(s, "OnAnimatorMove");
            }
            foreach (PendingDestroy d in destroys.ToList())
            {
                if (Time.time + 1e-4f < d.due) continue;
                destroys.Remove(d);
                if (d.target) DestroyNow(d.target);
            }
            if (loads.Count > 0)
            {
                AsyncOperation op = loads.Peek();
                // A queued load always finishes on its eleventh frame, whatever the scene holds,
                // while Unity's time depends on the load: frames 1 to 10 raise progress from 0.09
                // to 0.9, and frame 11 builds the scene; loads run one at a time in queue order.
                if (++op.frames > 10)
                {
                    loads.Dequeue();
                    Load(op.index, op);
                }
                else op.progress = Math.Min(0.9f, op.frames * 0.09f);
            }
            keysDown.Clear();
        }

        // ---- world ----

        /// <summary>Components of type T on live objects in an active hierarchy.</summary>
        internal static IEnumerable<T> Active<T>()
        {
            return objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
        }

        static bool Live(MonoBehaviour s) { return s && s.gameObject.activeInHierarchy; }

        internal static AsyncOperation QueueLoad(int index)
        {
            AsyncOperation op = new AsyncOperation { index = index };
            loads.Enqueue(op);
            return op;
        }

        static void Load(int index, AsyncOperation op)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) DestroyNow(go);
            Scene scene = scenes[index];
            Application.loadedLevel = index;
            Application.loadedLevelName = scene.name;
            building = true;
            try
            {
                scene.build();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            building = false;
            Wake(Active<MonoBehaviour>().ToList());
            if (op == null) return;
            op.isDone = true;
            op.progress = 1f;
            foreach (MonoBehaviour s in Active<MonoBehaviour>().ToList()) Call(s, "OnLevelWasLoaded", index, true);
        }

        /// <summary>Awake for every script not yet awake, then OnEnable for the enabled ones, then OnApplicationPause(false).</summary>
        internal static void Wake(List<MonoBehaviour> scripts)
        {
            List<MonoBehaviour> fresh = scripts.Where(s => !s.awake && s.gameObject.activeInHierarchy).ToList();
            foreach (MonoBehaviour s in fresh)
            {
                s.awake = true;
                Call(s, "Awake");
            }
            foreach (MonoBehaviour s in fresh) if (s.enabled && Live(s)) Call(s, "OnEnable");
            foreach (MonoBehaviour s in fresh) if (Live(s)) Call(s, "OnApplicationPause", false, true);
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject go = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = original.tag;
            go.layer = original.layer;
            go.SetActive(original.activeSelf);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Skip(1))
            {
                Component copy = c.Copy();
                copy.gameObject = go;
                MonoBehaviour s = copy as MonoBehaviour;
                if (s != null) s.awake = s.started = false;
                go.components.Add(copy);
            }
            foreach (Transform child in original.transform.children) Clone(child.gameObject, go.transform);
            return go;
        }

        /// <summary>As Unity's serializer does: null public or [SerializeField] arrays become empty, null strings "".</summary>
        internal static void SerializedDefaults(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null) continue;
                    if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType == typeof(string)) f.SetValue(c, "");
                }
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            destroys.Add(new PendingDestroy { target = obj, due = Time.time + t });
        }

        static void DestroyNow(Object obj)
        {
            // A destroyed script only gets OnDisable here; Unity also sends OnDestroy after it.
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                MonoBehaviour s = c as MonoBehaviour;
                if (s != null && s.awake && s.enabled && Live(s)) Call(s, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            foreach (MonoBehaviour s in go.Scripts(true)) if (s.awake && s.enabled) Call(s, "OnDisable");
            go.transform.SetParent(null, false);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- scripts ----

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            methods[key] = found;
            return found;
        }

        internal static void Call(MonoBehaviour s, string name) { Call(s, name, null, false); }

        /// <summary>
        /// Calls the script's method of that name, if it has one, with no or one argument (a number is
        /// converted to the parameter's type, a missing optional one takes its default); a method that
        /// returns IEnumerator is started as a coroutine unless startRoutine is false. Errors are logged.
        /// </summary>
        internal static object Call(MonoBehaviour s, string name, object value, bool hasValue, bool startRoutine = true)
        {
            MethodInfo m = FindMethod(s.GetType(), name);
            if (m == null) return null;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = new object[ps.Length];
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    if (!hasValue || value == null) args[0] = ps[0].HasDefaultValue ? ps[0].DefaultValue : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
                    else args[0] = pt.IsInstanceOfType(value) ? value : Convert.ChangeType(value, pt, System.Globalization.CultureInfo.InvariantCulture);
                }
                object result = m.Invoke(s, args);
                if (startRoutine && result is IEnumerator) s.StartCoroutine((IEnumerator)result);
                return result;
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (MonoBehaviour s in go.GetComponents<MonoBehaviour>())
            {
                if (FindMethod(s.GetType(), name) == null) continue;
                received = true;
                Call(s, name, value, value != null);
            }
            return received;
        }

        internal static void NoReceiver(string name, GameObject go)
        {
            Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.Error.WriteLine(e);
        }

        internal static void Invoke(MonoBehaviour s, string name, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = s, method = name, due = Time.time + time, repeat = repeat });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour s, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = s, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour s) { coroutines.RemoveAll(c => c.owner == s); }

        /// <summary>Runs the coroutine to its next yield; it then waits a frame, or for game time to pass.</summary>
        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.owner && c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            // Only WaitForSeconds delays by game time; any other yielded value, an AsyncOperation
            // or a Coroutine included, resumes the routine on the next frame, whereas Unity waits
            // for the operation or that coroutine to finish.
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.frame = frameCount;
            c.wakeTime = wait == null ? 0f : Time.time + wait.seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int index, frames;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
