// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.UI): camera, application,
// resources, logging, audio, particles, renderers, attributes and events used by Magic Breaker.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Orthographic camera looking down +z; screen (0,0) is the bottom-left corner.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // Any enabled camera on an active object qualifies, taking the first in scene
                // order; Unity's Camera.main returns only an enabled camera tagged MainCamera.
                foreach (GameObject go in Engine.s_Objects)
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (Component c in go.m_Components)
                        if (c is Camera cam && cam.enabled) return cam;
                }
                return null;
            }
        }

        public float orthographicSize { get; set; } = 4.8f;

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// The camera is always orthographic and unrotated here, while Unity uses the camera's
        /// projection and its full transform.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * HalfWidth, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3((w.x - p.x) / (2f * HalfWidth) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }
    }

    public enum SystemLanguage
    {
        Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Unknown
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isQuitRequested { get; internal set; }
        public static string lastOpenedUrl { get; internal set; }
        /// <summary>
        /// These settings can be set and take their defaults from environment variables; in Unity,
        /// systemLanguage, internetReachability and persistentDataPath are read-only.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = DefaultLanguage();
        public static NetworkReachability internetReachability { get; set; } = DefaultReachability();

        public static string persistentDataPath { get; set; } =
            Environment.GetEnvironmentVariable("MB_SAVE_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");

        static SystemLanguage DefaultLanguage()
        {
            SystemLanguage lang;
            string s = Environment.GetEnvironmentVariable("MB_LANGUAGE");
            return s != null && Enum.TryParse(s.Trim(), true, out lang) ? lang : SystemLanguage.English;
        }

        static NetworkReachability DefaultReachability()
        {
            string s = (Environment.GetEnvironmentVariable("MB_NETWORK") ?? "").Trim().ToLowerInvariant();
            return s == "none" || s == "off" || s == "0" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.RequestScene(levelName); }

        /// <summary>
        /// This only logs and raises isQuitRequested; in a Unity player the application exits.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            isQuitRequested = true;
        }

        /// <summary>
        /// This only logs and records the URL; Unity hands the URL to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
            lastOpenedUrl = url;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
        static readonly string[] s_TextExtensions = { ".xml", ".txt", ".json", ".bytes" };

        public static Object Load(string path) { return Load(path, null); }

        // A registered prefab gives its template; then a text file beside the build gives a TextAsset;
        // anything else gives a blank placeholder of the requested type (a blank template GameObject by default).
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Type type = systemTypeInstance;
            Object found;
            if (s_Cache.TryGetValue((path, type), out found) && found) return found;
            found = Find(path, type);
            if (found is not null) s_Cache[(path, type)] = found;
            return found;
        }

        static Object Find(string path, Type type)
        {
            bool any = type == null || type == typeof(Object);
            if ((any || type == typeof(GameObject)) && Engine.s_Prefabs.ContainsKey(path)) return GameObject.CreateTemplate(path);
            if (any || type == typeof(TextAsset))
            {
                foreach (string ext in s_TextExtensions)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = LastSegment(path) };
                }
            }
            // Unity returns null for a path with no asset, but here a blank object is made
            // instead.
            if (any || type == typeof(GameObject)) return GameObject.CreateTemplate(path);
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
            if (typeof(Component).IsAssignableFrom(type)) return GameObject.CreateTemplate(path).AddComponent(type);
            try
            {
                Object obj = (Object)Activator.CreateInstance(type, true);
                obj.name = LastSegment(path);
                return obj;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        static string LastSegment(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash >= 0 ? path.Substring(slash + 1) : path;
        }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }

        public string text { get { return m_Text; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public AudioClip lastPlayedClip { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even without loop; in Unity it turns false when a clip
        /// that does not loop ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            lastPlayedClip = clip;
        }

        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastPlayedClip = clip; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }

        public void Play()
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
        }

        public void Pause() { isPaused = true; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; Unity's HeaderAttribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are dropped; Unity's RangeAttribute keeps them in its min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A serialized callback list, as the scenes wire it: its listeners are called in turn.
    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in m_Calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    internal class Placeholder { }
}
