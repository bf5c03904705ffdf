// A plain stand-in of the Unity engine and TextMeshPro, not the real thing: only what the game's scripts
// and a host call, with Unity's meaning. No rendering, no sound output, no gravity or contact detection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a) => a * -1f;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion { public static Quaternion identity; }

    public class Object
    {
        /// <summary>
        /// Here the object leaves the scene at once and only GameObjects are accepted; Unity
        /// destroys objects only at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var gameObject = (GameObject)obj;
            foreach (var g in gameObject.Tree()) GameObject.scene.Remove(g);
            gameObject.transform.parent = null;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var copies = new Dictionary<object, object>();
            foreach (var g in source.Tree())
            {
                var copy = new GameObject(g.name) { tag = g.tag };
                copy.SetActive(g.activeSelf);
                if (g != source) copy.transform.parent = (Transform)copies[g.transform.parent];
                copies[g] = copy;
                foreach (var c in g.components) copies[c] = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
            }
            // Public fields are copied; references into the original point at the copies.
            foreach (var (c, copy) in copies.Where(pair => pair.Key is Component))
                foreach (var field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    var value = field.GetValue(c);
                    field.SetValue(copy, value != null && copies.TryGetValue(value, out var mapped) ? mapped : value);
                }
            var root = (GameObject)copies[source];
            root.name += "(Clone)";
            root.transform.position = position;
            return root as T;
        }
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> scene = new();
        public string name, tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public static GameObject Find(string name) => scene.Find(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles;
        internal readonly List<Transform> children = new();
        Transform parentTransform;

        public Vector3 position
        {
            get => (parentTransform?.position ?? new Vector3()) + localPosition;
            set => localPosition = value + -(parentTransform?.position ?? new Vector3());
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var worldPosition = position;
                parentTransform?.children.Remove(this);
                (parentTransform = value)?.children.Add(this);
                position = worldPosition;
            }
        }

        /// <summary>
        /// These are fixed world axes here; in Unity, right and up turn with the object's rotation.
        /// </summary>
        public Vector3 right => new Vector3(1f, 0f, 0f);
        public Vector3 up => new Vector3(0f, 1f, 0f);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(string methodName) => Engine.Resume(this, (IEnumerator)Method(methodName).Invoke(this, null));
        MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        // A script's exception is logged, as in Unity's console.
        internal void Call(string methodName, params object[] args)
        {
            try { Method(methodName)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.Log(e); }
        }
    }

    public class Camera : Component { }
    public class Collider2D : Component { }

    public class Collision2D { public GameObject gameObject; }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        Vector3 force;

        public void AddForce(Vector2 force) => this.force += force;

        internal void Step()
        {
            velocity = force * 0.02f + velocity;
            force = new Vector3();
            transform.position += (Vector3)velocity * 0.02f;
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Here isPlaying never becomes false again, while in Unity it does once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode { Escape }
    public enum CursorLockMode { None, Locked }

    public static class Cursor { public static CursorLockMode lockState; }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// This is a fixed 0.02 s times the time scale, where Unity measures the real time each
        /// frame took.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Input
    {
        internal static readonly HashSet<string> held = new(), pressed = new();
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => pressed.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLower());
        public static void Hold(string name) { if (held.Add(name)) pressed.Add(name); }
        public static void Release(string name) => held.Remove(name);
    }

    // Not Unity's: what the host calls.
    public static class Engine
    {
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new();
        static double time;

        public static void NewScene()
        {
            GameObject.scene.Clear();
            routines.Clear();
            Input.held.Clear();
            Input.pressed.Clear();
            Time.timeScale = 1f;
            time = 0;
        }

        public static void Frame()
        {
            time += Time.deltaTime;
            Each<MonoBehaviour>(b => { if (!b.started) { b.started = true; b.Call("Start"); } });
            if (Time.timeScale > 0)
            {
                // This runs once per frame here; Unity runs FixedUpdate as often as elapsed time
                // needs, which may be zero or several times.
                Each<MonoBehaviour>(b => b.Call("FixedUpdate"));
                Each<Rigidbody2D>(body => body.Step());
            }
            Each<MonoBehaviour>(b => b.Call("Update"));
            foreach (var r in routines.Where(r => time >= r.wake).ToList())
            {
                routines.Remove(r);
                if (Live(r.owner)) Resume(r.owner, r.routine);
            }
            Input.pressed.Clear();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
        }

        static bool Live(Component c) => GameObject.scene.Contains(c.gameObject) && c.gameObject.activeInHierarchy;

        static void Each<T>(Action<T> message) where T : Component
        {
            foreach (var c in GameObject.scene.SelectMany(g => g.components.OfType<T>()).ToList())
                if (Live(c)) message(c);
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TMP_InputField : UnityEngine.Component
    {
        public string text;
    }
}
