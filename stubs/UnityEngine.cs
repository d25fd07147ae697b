// Stand-in for the Unity engine (UnityEngine and its Events, EventSystems, UI and SceneManagement
// parts), not the engine: only the members the scripts call, with no rendering, physics or input.
// Engine is the player loop that a host drives: it builds scenes by name and gives the scripts
// Awake, Start, Update, coroutines and Invoke in scaled time.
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
        /// Set by the host: builds the objects of the named scene.
        /// </summary>
        public static Action<string> sceneBuilder;
        public static string sceneName;
        public static readonly List<GameObject> objects = new List<GameObject>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string method;
            public double at;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static string nextScene;
        static double now;

        internal static void LoadScene(string name)
        {
            nextScene = name;
        }

        /// <summary>
        /// One frame of the given real seconds: a pending scene load, then Start, Update, and the
        /// coroutines and invokes that are due in scaled time.
        /// </summary>
        public static void Frame(float seconds)
        {
            now += seconds * Time.timeScale;
            if (nextScene != null)
            {
                objects.Clear();
                routines.Clear();
                sceneName = nextScene;
                nextScene = null;
                sceneBuilder(sceneName);
                foreach (var behaviour in Behaviours())
                {
                    // Awake goes to every behaviour of the built scene, including those on
                    // inactive objects, whereas Unity calls Awake only once an object is active;
                    // components added later get no Awake here, unlike Unity's AddComponent on an
                    // active object.
                    Send(behaviour, "Awake");
                }
            }
            var live = Behaviours().Where(b => b.enabled && b.gameObject.activeSelf).ToList();
            foreach (var behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in live)
            {
                Send(behaviour, "Update");
            }
            foreach (var routine in routines.Where(r => r.at <= now).ToList())
            {
                if (!routines.Remove(routine))
                {
                    continue;
                }
                if (routine.method != null)
                {
                    Send(routine.owner, routine.method);
                }
                else
                {
                    Step(routine);
                }
            }
            ControlFreak2.CF2Input.axes.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        }

        internal static void Send(MonoBehaviour target, string methodName, object[] args = null)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        internal static void Step(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                var wait = routine.body.Current as WaitForSeconds;
                // A routine that yields null, or anything but WaitForSeconds, is due at the
                // current scaled time. So a coroutine started from Update resumes in the same
                // frame's routine pass, where Unity resumes it on the next frame.
                Schedule(routine, wait == null ? 0 : wait.seconds);
            }
        }

        internal static void Schedule(Routine routine, float delay)
        {
            routine.at = now + delay;
            routines.Add(routine);
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            routines.RemoveAll(r => r.owner == owner && r.method == method);
        }
    }

    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag, while Unity throws when a tag that is not defined is
        /// assigned.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in GetComponents<MonoBehaviour>())
            {
                // A message that no behaviour has is skipped silently; Unity's SendMessage by
                // default logs an error when the message has no receiver.
                Engine.Send(behaviour, methodName, new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(new Engine.Routine { owner = this, body = routine });
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(new Engine.Routine { owner = this, method = methodName }, time);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.Cancel(this, methodName);
        }
    }

    public class Transform : Component
    {
        public Quaternion localRotation = Quaternion.identity;

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(yAngle, Vector3.up) * Quaternion.AngleAxis(xAngle, Vector3.right) * Quaternion.AngleAxis(zAngle, new Vector3(0, 0, 1));
        }
    }

    public class Collider : Component
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            // isPlaying stays true until Stop; in Unity it turns false when a clip that does not
            // loop ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        public Material[] materials;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        /// <summary>
        /// Unity's yellow is (1, 0.92, 0.016, 1), not pure (1, 1, 0).
        /// </summary>
        public static Color yellow { get { return new Color(1, 1, 0); } }
        public static Color cyan { get { return new Color(0, 1, 1); } }

        public override string ToString()
        {
            return $"RGBA({r}, {g}, {b}, {a})";
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public static Vector3 operator -(Vector3 v)
        {
            return new Vector3(-v.x, -v.y, -v.z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var half = angle * MathF.PI / 360f;
            var scale = MathF.Sin(half) / MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            return new Quaternion(axis.x * scale, axis.y * scale, axis.z * scale, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public override string ToString()
        {
            return $"({x:F3}, {y:F3}, {z:F3}, {w:F3})";
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            // Math.Clamp throws ArgumentException when min exceeds max, while Unity's Mathf.Clamp
            // returns a value without throwing.
            return Math.Clamp(value, min, max);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return ints.GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static bool HasKey(string key)
        {
            return ints.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("Handheld: vibrate");
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application: open " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("Debug: " + message);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        /// <summary>
        /// value is kept exactly as set; Unity's Slider clamps it to minValue..maxValue (0 to 1 by
        /// default) and raises onValueChanged.
        /// </summary>
        public float value;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is replaced at the next frame.
        /// </summary>
        public static void LoadSceneAsync(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
