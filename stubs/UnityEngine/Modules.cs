// Stand-in for Unity's modules (time, input, application, prefs, physics, navigation, camera,
// animation, audio), not the engine: only the members that the game and its host call, each doing
// the plain work that DESIGN.md describes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { None, Escape, Mouse0 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
        public static string[] GetJoystickNames() { return Engine.joysticks.ToArray(); }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Always LinuxPlayer here, whatever the host runs on; Unity reports the actual platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static AsyncOperation LoadLevelAsync(int index) { return Engine.QueueLoad(index); }
        /// <summary>
        /// Only prints the address; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        /// <summary>
        /// Only raises a flag for the host to read; Unity shuts the player down.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>Values live in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Does nothing, as values stay in memory; Unity writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    /// <summary>A plain stand-in for physics: every collider is a sphere of radius at its object's position.</summary>
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders() { return Engine.Active<Collider>().Where(c => c.enabled); }

        /// <summary>The nearest collider that the ray enters within maxDistance; one that holds the origin is ignored.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders())
            {
                Vector3 oc = origin - c.transform.position;
                float cc = oc.sqrMagnitude - c.radius * c.radius;
                float b = Vector3.Dot(oc, dir);
                float disc = b * b - cc;
                if (cc <= 0 || disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t >= 0 && t <= maxDistance && t < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = t };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
        }
    }

    /// <summary>A plain stand-in for the navigation mesh: the agent walks straight to its destination.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool moving;
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 velocity { get; private set; }

        public Vector3 destination { get { return target; } set { target = value; moving = true; } }

        public bool SetDestination(Vector3 target) { destination = target; return true; }

        /// <summary>
        /// Setting a destination afterwards starts the agent again here; in Unity it stays stopped
        /// until Resume.
        /// </summary>
        public void Stop(bool stopUpdates)
        {
            moving = false;
            velocity = Vector3.zero;
        }

        internal void Move(float dt)
        {
            Vector3 to = target - transform.position;
            float step = Mathf.Min(speed * dt, to.magnitude - stoppingDistance);
            if (!enabled || !moving || step <= 0)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 dir = to.normalized;
            transform.position += dir * step;
            // Faces its heading at once; Unity turns the agent at its angular speed.
            if (dir.x != 0 || dir.z != 0) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
            velocity = dir * (step / dt);
        }
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;

        public static Camera main { get { return Engine.Active<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Pause or Stop; in Unity it turns false when a clip that does
        /// not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioListener : Behaviour
    {
    }

    public class GUILayer : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Placeholder so that the ad plug-in's using compiles; the game calls nothing in it.</summary>
    public static class Advertisement
    {
    }
}
