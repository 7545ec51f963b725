// A plain stand-in for the Unity engine, holding only the types and members the game's scripts call.
// It keeps a scene of objects and runs the scripts' messages frame by frame as the engine does.
// Left out: the renderer, the physics solver (the host moves objects and delivers collisions), parenting,
// animation playback and sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        // Calls a message by reflection; an exception in a script is logged and the frame goes on.
        internal static bool Send(Component c, string message, object arg = null)
        {
            var m = c.GetType().GetMethod(message, Any);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
            return true;
        }

        static bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeSelf;

        static List<MonoBehaviour> Behaviours() => scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        // The host's calls: Start for what has not started (before input reaches the scripts), and n frames.
        public static void StartPending()
        {
            foreach (var b in Behaviours().Where(b => Live(b) && !b.started)) { b.started = true; Send(b, "Start"); }
        }

        public static void Step(int n)
        {
            for (int i = 0; i < n; i++)
            {
                StartPending();
                var all = Behaviours();
                // FixedUpdate runs once per frame here. Unity runs it on its own fixed timestep,
                // which may be zero or several times in a frame.
                foreach (var b in all.Where(b => Live(b) && b.started)) Send(b, "FixedUpdate");
                foreach (var b in all.Where(b => Live(b) && b.started)) Send(b, "Update");
                foreach (var b in all.Where(b => Live(b) && b.started)) b.Tick();
                foreach (var b in all.Where(b => Live(b) && b.started)) Send(b, "LateUpdate");
                Time.time += Time.deltaTime;
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static void Destroy(Object o)
        {
            // Destroy takes effect at once here, and a destroyed component stays in its object's
            // list. Unity destroys after the current frame's update loop and removes the
            // component.
            o.destroyed = true;
            if (o is GameObject g) { Engine.scene.Remove(g); g.components.ForEach(c => c.destroyed = true); }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Engine.scene.Add(this); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!GetComponent(r.type)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Send(c, "Awake");
            Engine.Send(c, "Main");
            return c;
        }
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
        /// <summary>
        /// SetActive only sets the flag here. Unity also sends OnEnable or OnDisable to the
        /// object's scripts and affects its children.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public static GameObject Find(string name) => Engine.scene.Find(g => g.activeSelf && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.activeSelf && g.tag == tag);
        public void SendMessage(string method, object value = null)
        {
            bool got = false;
            if (activeSelf) foreach (var c in components.ToArray()) got |= Engine.Send(c, method, value);
            if (!got) Debug.Log("SendMessage " + method + " has no receiver!");
        }
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public AudioSource audio => gameObject.audio;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Collider collider => gameObject.collider;
        public Renderer renderer => GetComponent<Renderer>();
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)>();

        public void StartCoroutine(IEnumerator routine)
        {
            // A coroutine started during Update that yields null resumes in that same frame's Tick
            // here; Unity resumes it on the next frame.
            if (routine.MoveNext()) routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
        public void StartCoroutine(string method) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(method, Engine.Any).Invoke(this, null));
        internal void Tick()
        {
            foreach (var r in routines.ToArray())
                if (r.at <= Time.time + 0.001f) { routines.Remove(r); StartCoroutine(r.routine); }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        Vector3 angles;
        public Vector3 eulerAngles { get => angles; set => angles = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
        public Quaternion rotation { get => Quaternion.Euler(angles.x, angles.y, angles.z); set => eulerAngles = value.eulerAngles; }
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(Vector3 v) => position += rotation * v;
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 point)
        {
            var d = point - position;
            if (d.x == 0 && d.y == 0 && d.z == 0) return;
            eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    // Holds the Euler angles it was made from; rotating a vector applies Z, then X, then Y, as the engine does.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float r = Mathf.Deg2Rad, cz = MathF.Cos(q.eulerAngles.z * r), sz = MathF.Sin(q.eulerAngles.z * r);
            float cx = MathF.Cos(q.eulerAngles.x * r), sx = MathF.Sin(q.eulerAngles.x * r);
            float cy = MathF.Cos(q.eulerAngles.y * r), sy = MathF.Sin(q.eulerAngles.y * r);
            v = new Vector3(v.x * cz - v.y * sz, v.x * sz + v.y * cz, v.z);
            v = new Vector3(v.x, v.y * cx - v.z * sx, v.y * sx + v.z * cx);
            return new Vector3(v.x * cy + v.z * sy, v.y, v.z * cy - v.x * sy);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
        public static float Repeat(float v, float length) => v - MathF.Floor(v / length) * length;
        public static float LerpAngle(float a, float b, float t)
        {
            float d = Repeat(b - a, 360);
            return a + (d > 180 ? d - 360 : d) * Clamp(t, 0, 1);
        }
        public static float Max(float a, float b) => a > b ? a : b;
    }

    public static class Application
    {
        public static int loadedLevel;
        // Empties the scene and starts level n afresh.
        public static void LoadLevel(int n)
        {
            Engine.scene.Clear();
            Time.time = 0;
            Input.acceleration = Vector3.zero;
            Input.axes.Clear();
            Input.buttons.Clear();
            loadedLevel = n;
        }
    }

    /// <summary>
    /// deltaTime is fixed at 0.02 seconds here; in Unity it is the measured length of the last
    /// frame.
    /// </summary>
    public static class Time { public static float deltaTime = 0.02f, time; }

    // Holds the values the host sets.
    public static class Input
    {
        public static Vector3 acceleration;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> buttons = new HashSet<string>();
        /// <summary>
        /// An unknown axis or button reads as 0 or false here. Unity throws an ArgumentException
        /// for a name not set up in its input manager.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static bool GetButton(string name) => buttons.Contains(name);
    }

    /// <summary>
    /// gravity is zero here; Unity's default is (0, -9.81, 0).
    /// </summary>
    public static class Physics { public static Vector3 gravity; }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> values = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => values[name] = value;
        /// <summary>
        /// A trigger stays set here until SetBool clears it; Unity resets it when a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) => values[name] = true;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v;
    }

    public class AnimationClip : Object { public float length; }
    public class AnimationState { public float speed = 1, time, length; }
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] => states[name];
        public void AddClip(AnimationClip clip, string name) => states[name] = new AnimationState { length = clip.length };
        public bool Play(string name) => states.ContainsKey(name);
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true here once Play is called; Unity sets it back to false when the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Rigidbody : Component { public bool isKinematic; }
    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }
    public class Collision { public GameObject gameObject; }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object { public Texture mainTexture; }
    public class Renderer : Component { public Material material = new Material(); }
    public class Mesh : Object
    {
        Color[] values = new Color[0];
        // The engine hands out a copy each time.
        public Color[] colors { get => (Color[])values.Clone(); set => values = (Color[])value.Clone(); }
    }
    public class MeshFilter : Component { public Mesh mesh = new Mesh(); }

    public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type type; public RequireComponent(Type type) => this.type = type; }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
}
