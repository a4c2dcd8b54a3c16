// Stand-in for Unity's engine services: attributes, Debug, Application, Screen, Camera, assets, audio, animation, particles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type a, Type b = null, Type c = null) { m_Type0 = a; m_Type1 = b; m_Type2 = c; }
    }

    public class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Unlike Unity, the exception is written to the console as type and message only, with no
        /// stack trace.
        /// </summary>
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e?.GetType().Name + ": " + e?.Message);
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                // Unlike Unity's per-platform folder, this path comes from PERSISTENT_DATA_PATH or
                // a persistent folder under the working directory, and the folder is created on
                // each read.
                p = Path.GetFullPath(string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "persistent") : p);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Screen
    {
        static bool full = true;
        public static int width => 1920;
        public static int height => 1080;
        public static bool fullScreen
        {
            get => full;
            set { if (full != value && Time.frameCount > 0) Console.WriteLine("Screen.fullScreen: " + value); full = value; }
        }
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceName => "stand-in";
        public static string graphicsDeviceVendor => "none";
        public static string graphicsDeviceVersion => "0";
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        float? aspectSet;
        public float aspect { get => aspectSet ?? (float)Screen.width / Screen.height; set => aspectSet = value; }
        public static Camera main
        {
            get
            {
                var all = EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<Camera>().Where(c => c.enabled).ToList();
                // Unlike Unity, which needs the MainCamera tag and gives null without it, a camera
                // named MainCamera also counts, and failing both the first enabled camera on an
                // active object is returned.
                return all.FirstOrDefault(c => c.tag == "MainCamera" || c.name == "MainCamera") ?? all.FirstOrDefault();
            }
        }
        float Half => orthographicSize;
        /// <summary>
        /// Both conversions assume an orthographic view centred on the camera and ignore its
        /// rotation and the orthographic flag, unlike Unity's projection; e.g. screen x 1440 with
        /// size 5 and aspect 16/9 gives c.x + 0.25·2·5·1.778 ≈ c.x + 4.44.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x / Screen.width - 0.5f) * 2 * Half * aspect, c.y + (s.y / Screen.height - 0.5f) * 2 * Half, c.z + s.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (2 * Half * aspect) + 0.5f) * Screen.width, ((w.y - c.y) / (2 * Half) + 0.5f) * Screen.height, w.z - c.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 p, Camera cam)
        {
            Vector2 local = rect.InverseTransformPoint(cam == null ? new Vector3(p.x, p.y, rect.position.z)
                : cam.ScreenToWorldPoint(new Vector3(p.x, p.y, rect.position.z - cam.transform.position.z)));
            Rect r = rect.rect;
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            string json = File.ReadAllText(file);
            Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            JsonUtility.FromJsonOverwrite(json, o);
            o.name = Path.GetFileName(path);
            return o;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public void Play() => Console.WriteLine("Audio: " + (clip != null ? clip.name : "(no clip)") + " on " + name);
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        internal readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public float speed = 1f;
        T Get<T>(string n) => values.TryGetValue(n, out object v) && v is T t ? t : default;
        public bool GetBool(string n) => Get<bool>(n);
        public void SetBool(string n, bool v) => values[n] = v;
        public void SetFloat(string n, float v) => values[n] = v;
        public void SetTrigger(string n) => values[n] = "trigger";
        public void Rebind() => values.Clear();
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            T b = behaviours.OfType<T>().FirstOrDefault();
            // Unlike Unity, which returns null when the controller has no such behaviour, a
            // missing one is created and added here.
            if (b == null) behaviours.Add(b = ScriptableObject.CreateInstance<T>());
            return b;
        }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Color startColor { get; set; }
            public float startSize { get; set; }
        }
        public struct EmitParams { }
        internal List<Particle> particles = new List<Particle>();
        public int particleCount => particles.Count;
        public void Emit(int count) => Emit(new EmitParams(), count);
        public void Emit(EmitParams p, int count)
        {
            // The parameters are ignored and zeroed particles are added; nothing is simulated, so
            // particles never move or die.
            particles.AddRange(new Particle[count]);
        }
        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(into.Length, particles.Count);
            particles.CopyTo(0, into, 0, n);
            return n;
        }
        public void SetParticles(Particle[] from) => SetParticles(from, from.Length);
        public void SetParticles(Particle[] from, int size) => particles = from.Take(size).ToList();
    }

    public class AsyncOperation : YieldInstruction { public bool isDone => true; }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Null = 4 }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public GameObject[] GetRootGameObjects() => EngineLoop.objects.Where(g => g.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        internal static readonly List<string> loaded = new List<string>();
        public static Scene GetActiveScene() => new Scene { name = loaded.LastOrDefault() ?? "Main" };
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single) loaded.Clear();
            loaded.Add(name);
            Console.WriteLine("Scene: load " + name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
        }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(name, mode);
            return new AsyncOperation();
        }
    }
}
