// A stand-in for the Unity engine, which is not rebuilt: box colliders on axis-aligned boxes, blank sprites and
// sounds (a played sound is one console line), and UI widgets that only keep their values.

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Canvas : Behaviour { }

    /// <summary>Keeps the last value of each parameter; a trigger is kept as true.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("♪ " + clip?.name);
        }

        public void Stop() => isPlaying = false;
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "Actor", "Blocking" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>Its box is position ± size × |localScale| / 2.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new(1, 1);
        internal Vector2 Size => new(size.x * Math.Abs(transform.localScale.x), size.y * Math.Abs(transform.localScale.y));

        /// <summary>The other colliders whose boxes meet this one; triggers only with useTriggers.</summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int n = 0;
            foreach (var c in Physics2D.All().Where(c => c != this && (contactFilter.useTriggers || !c.isTrigger)))
                if (n < results.Length && Physics2D.Meets(transform.position, Size, c)) results[n++] = c;
            return n;
        }
    }

    public static class Physics2D
    {
        internal static IEnumerable<BoxCollider2D> All() => Object.FindObjectsOfType<BoxCollider2D>();

        internal static bool Meets(Vector2 center, Vector2 size, BoxCollider2D c) =>
            Math.Abs(center.x - c.transform.position.x) * 2 < size.x + c.Size.x && Math.Abs(center.y - c.transform.position.y) * 2 < size.y + c.Size.y;

        /// <summary>The first collider on the mask's layers that the box meets once moved by distance along direction.</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Vector2 end = (Vector3)origin + ((Vector3)direction).normalized * distance;
            return new RaycastHit2D { collider = All().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && Meets(end, size, c)) };
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
        public int fontSize;
        public Color color;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Dropdown : Behaviour
    {
        public List<string> options = new();
        public int value;
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> newOptions) => options.AddRange(newOptions);
        public void RefreshShownValue() { }
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Keeps the values of its exposed parameters; mixes nothing.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
