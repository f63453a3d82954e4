// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): not Unity, only the
// members that the game's scripts, the example and the tests call, and the host's part in Engine: the scenes by
// build index, frames at a fixed step, Destroy and LoadLevel at the end of the frame. No physics, no rendering.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host: builds the scene of a build index and runs its frames.</summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        /// <summary>The scene builders, by build index.</summary>
        public static System.Action[] Scenes = { };
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static int loadedLevel, pendingLevel = -1;
        static readonly List<Routine> routines = new List<Routine>();
        static double now;
        static bool loading;

        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double at; }

        /// <summary>The scene's objects go, the scene of that build index is built and woken.</summary>
        public static void Load(int index)
        {
            foreach (var g in objects.ToList()) Kill(g);
            loadedLevel = index;
            loading = true;
            Scenes[index]();
            loading = false;
            foreach (var g in objects.ToList()) Wake(g);
        }

        /// <summary>One frame: Start where due, Update, the coroutines whose wait is over, then the frame's end.</summary>
        public static void Frame()
        {
            Time.deltaTime = Step * Time.timeScale;
            now += Time.deltaTime;
            foreach (var b in Live()) if (b.enabled && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in Live()) if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (var r in routines.ToList())
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (now >= r.at - 1e-6) Resume(r);
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
            if (pendingLevel >= 0) { int index = pendingLevel; pendingLevel = -1; Load(index); }
        }

        /// <summary>A joint breaks: OnJointBreak goes to its object, and the joint is gone at once.</summary>
        public static void Break(CharacterJoint joint, float force)
        {
            joint.gameObject.SendMessage("OnJointBreak", force);
            Kill(joint);
        }

        public static void Run(float seconds)
        {
            for (int n = (int)System.Math.Round(seconds / Step); n > 0; n--) Frame();
        }

        static List<Behaviour> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList();

        /// <summary>Runs a coroutine on to its next yield; WaitForSeconds counts scaled time.</summary>
        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            r.at = now + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }

        /// <summary>Awake, once, for the components of an object that is active, and of its children.</summary>
        internal static void Wake(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToList()) if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            foreach (var t in g.transform.children.ToList()) Wake(t.gameObject);
        }

        internal static bool Call(object target, string method, params object[] args)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
            return m != null;
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is not GameObject g) return;
            objects.Remove(g);
            foreach (var k in g.components) k.destroyed = true;
            foreach (var t in g.transform.children.ToList()) Kill(t.gameObject);
            g.transform.parent = null;
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        /// <summary>A destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => this == o as Object;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            if (!ReferenceEquals(o, null)) Engine.doomed.Add(o);
        }

        /// <summary>Copies a GameObject with its components, as "name(Clone)", at the position given.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var from = original as GameObject;
            var copy = new GameObject(from.name + "(Clone)") { tag = from.tag, activeSelf = from.activeSelf };
            foreach (var c in from.components.Where(c => c is not Transform)) copy.components.Add(c.CopyTo(copy));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy as T;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() where T : class =>
            components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        /// <summary>Calls that method, of any access, on each script of this object: how the host delivers
        /// a trigger, a joint break, a collision or a button's click.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool heard = false;
            foreach (var s in components.OfType<MonoBehaviour>().ToList()) heard |= Engine.Call(s, methodName, value);
            if (!heard) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>().FirstOrDefault();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal Component CopyTo(GameObject g)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = g;
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield, then on in the frame its wait is over.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
    }

    /// <summary>Position and rotation are world values; a child does not follow its parent.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform up;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => up;
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        public void Rotate(Vector3 euler) => rotation = rotation * Quaternion.Euler(euler.x, euler.y, euler.z);

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation = Quaternion.Euler(Deg(System.Math.Atan2(-d.y, System.Math.Sqrt(d.x * d.x + d.z * d.z))), Deg(System.Math.Atan2(d.x, d.z)), 0);
        }

        static float Deg(double radians) => (float)(radians * 180 / System.Math.PI);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Turns by z, then x, then y degrees, as Unity does.</summary>
        internal static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * System.Math.PI / 360;
            float s = (float)System.Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)System.Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public class Camera : Behaviour { }
    /// <summary>No sound device here: Play does nothing.</summary>
    public class AudioSource : Behaviour { public void Play() { } }
    public class Collider : Component { }
    public class BoxCollider : Collider { }
    public class Collision { }
    public class Rigidbody : Component { public float mass = 1; public bool isKinematic; }
    public class MeshFilter : Component { }
    public class MeshRenderer : Component { public bool enabled = true; public Material[] sharedMaterials = { }; }
    public class Material : Object { public Texture mainTexture; }
    public class Texture : Object { }
    public class CharacterJoint : Component
    {
        float force = float.PositiveInfinity;
        /// <summary>As in Unity, writing to a joint that is gone throws.</summary>
        public float breakForce { get => force; set => force = destroyed ? throw new MissingReferenceException() : value; }
    }
    public class MissingReferenceException : System.Exception { }

    /// <summary>Moves its object straight toward destination at speed per second; there is no path to plan.</summary>
    public class NavMeshAgent : Behaviour
    {
        public bool autoBraking = true, pathPending;
        public float speed = 3.5f;
        public Vector3 destination;
        public float remainingDistance => (destination - transform.position).magnitude;

        void Update()
        {
            float left = remainingDistance, step = speed * Time.deltaTime;
            transform.position = left <= step ? destination : transform.position + (destination - transform.position) * (step / left);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>deltaTime is the fixed step times timeScale.</summary>
    public static class Time { public static float timeScale = 1, deltaTime; }

    /// <summary>Seeded, so runs repeat.</summary>
    public static class Random
    {
        static readonly System.Random dice = new System.Random(0);
        public static int Range(int min, int max) => dice.Next(min, max);
    }

    /// <summary>Kept in memory for the run; a missing key reads 0 or "".</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> Saved = new SortedDictionary<string, object>();
        public static int GetInt(string key) => Saved.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static string GetString(string key) => Saved.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Saved[key] = value;
        public static void SetString(string key, string value) => Saved[key] = value;
        public static void DeleteAll() => Saved.Clear();
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loadedLevel;
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        public static void OpenURL(string url) => System.Console.WriteLine("OpenURL " + url);
    }

    public static class Debug { public static void Log(object message) => System.Console.WriteLine(message); }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        public GameObject currentSelectedGameObject;
    }
}
