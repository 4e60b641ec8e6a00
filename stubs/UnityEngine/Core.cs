// A stand-in for the Unity engine, which is not rebuilt: objects, components, the frame loop and scenes,
// as far as the game's scripts and its start call them. Host is the stand-in's own door for the start and tests.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal virtual bool Dead => false;
        static bool Null(Object o) => o is null || o.Dead;
        public static bool operator ==(Object a, Object b) => Null(a) || Null(b) ? Null(a) && Null(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Null(o);

        /// <summary>
        /// This stub takes only a GameObject and marks it and its children dead at once, so they
        /// compare equal to null immediately. Unity's Destroy accepts any Object and delays the
        /// destruction to the end of the frame.
        /// </summary>
        public static void Destroy(GameObject o)
        {
            o.destroyed = true;
            foreach (Transform c in o.transform) Destroy(c.gameObject);
        }

        public static void DontDestroyOnLoad(GameObject o) => o.kept = true;

        public static GameObject Instantiate(GameObject original)
        {
            var copy = original.Copy(null);
            if (!Host.building) Host.WakeAll();
            return copy;
        }

        public static T[] FindObjectsOfType<T>() => Host.Live().SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal List<Component> components = new();
        internal bool destroyed, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        internal override bool Dead => destroyed;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!Host.building) Host.Wake(c);
            return c;
        }

        public static GameObject Find(string name) => Host.Live().FirstOrDefault(o => o.name == name);

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name + "(Clone)") { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copy.transform.SetParent(parent);
            // Components are copied field by field, so list fields stay shared with the original
            // and references into the original's hierarchy still point at it. Unity's Instantiate
            // clones fields and redirects such references to the copy.
            copy.components = components.Select(c => c.Copy(copy)).ToList();
            foreach (Transform child in transform) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => gameObject.Dead;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (var c in gameObject.components.ToList()) found |= Host.Call(c, methodName, value);
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        internal Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent;
        internal List<Transform> children = new();
        public Vector3 localPosition, localScale = Vector3.one;

        public Vector3 position
        {
            // World position here is the sum of local positions, ignoring parent scale and
            // rotation, which Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);

        public void SetParent(Transform p)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
    }

    /// <summary>The stand-in's own calls for the start and the tests: scenes by name, prefabs, frames, a clean world.</summary>
    public static class Host
    {
        public static Dictionary<string, Action> scenes = new();
        internal static List<GameObject> objects = new();
        internal static List<(MonoBehaviour b, string m, float t)> invokes = new();
        internal static bool building;
        internal static string pending, active = "";

        static bool IsLive(GameObject o) => !o.Dead && o.activeInHierarchy;
        internal static IEnumerable<GameObject> Live() => objects.Where(IsLive);

        /// <summary>Takes an object (with its children) out of the scene: never updated, found or unloaded.</summary>
        public static void Prefab(GameObject o)
        {
            objects.Remove(o);
            foreach (Transform c in o.transform) Prefab(c.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        internal static void WakeAll()
        {
            foreach (var o in objects.ToList()) foreach (var c in o.components.ToList()) Wake(c);
        }

        internal static bool Call(object target, string methodName, params object[] args)
        {
            var types = args.Select(a => a.GetType()).ToArray();
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                if (m == null) continue;
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                return true;
            }
            return false;
        }

        static void Each(string methodName, bool start = false)
        {
            foreach (var o in objects.ToList())
                foreach (var c in o.components.ToList())
                    if (c is MonoBehaviour b && b.enabled && IsLive(o) && b.started != start)
                    {
                        b.started = true;
                        Call(b, methodName);
                    }
        }

        static void Purge()
        {
            objects.RemoveAll(o => o.Dead);
            foreach (var o in objects) o.transform.children.RemoveAll(c => c.Dead);
        }

        static GameObject Root(GameObject o) => o.transform.parent == null ? o : Root(o.transform.parent.gameObject);

        /// <summary>One frame: a pending scene load, Start, FixedUpdate (not while paused), Update, due Invokes, destroys.</summary>
        public static void Frame()
        {
            if (pending != null)
            {
                foreach (var o in objects) if (!Root(o).kept) o.destroyed = true;
                Purge();
                active = pending;
                pending = null;
                building = true;
                scenes[active]();
                building = false;
                WakeAll();
                SceneManager.Loaded(new Scene { name = active });
            }
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            Each("Start", true);
            // In this stub FixedUpdate runs exactly once per frame unless paused. Unity runs it
            // zero or more times per frame on its own fixed step.
            if (Time.timeScale > 0) Each("FixedUpdate");
            Each("Update");
            foreach (var i in invokes.Where(i => i.t <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.b) Call(i.b, i.m);
            }
            Purge();
            Input.keys.Clear();
        }

        /// <summary>Ends the whole world, kept objects too, so that a test starts clean.</summary>
        public static void Reset()
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            invokes.Clear();
            pending = null;
            active = "";
            SceneManager.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Input.axes.Clear();
            Input.keys.Clear();
            PlayerPrefs.cache = null;
        }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public enum KeyCode { C, Z }

    /// <summary>Reads what the start set for the current frame; keys are let go after each frame.</summary>
    public static class Input
    {
        public static Dictionary<string, float> axes = new();
        public static HashSet<KeyCode> keys = new();
        /// <summary>
        /// An axis that was never set gives 0 here, whereas Unity throws for an axis name that is
        /// not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspectorAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void Clear() => sceneLoaded = null;
        public static void LoadScene(string sceneName) => Host.pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.active };
    }
}
