// A stand-in for the Unity engine, which is not rebuilt: vectors, colours, the console, the display, settings,
// the data folder and JSON, as far as the game's scripts and its start call them.
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 up => new(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        // Nearly equal counts as equal, as in Unity, so a decaying knockback ends.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        /// <summary>
        /// Only x and y are printed, unlike Unity, whose Vector3 text shows all three components.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color magenta => new(1, 0, 1, 1);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output, with a prefix for warnings and errors, unlike Unity,
        /// which sends them to its own console and log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// A writable field here, unlike Unity's read-only property, so a start can point it at
        /// another folder.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
        /// <summary>Stand-in only: set by Quit, read by the start.</summary>
        public static bool quit;
        public static void Quit() => quit = true;
    }

    /// <summary>Kept as key=value lines in a file in the data folder, so settings outlive a restart.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> cache;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Prefs => cache ??= File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new();
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => int.Parse(Prefs.GetValueOrDefault(key, "0"), CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => float.Parse(Prefs.GetValueOrDefault(key, "0"), CultureInfo.InvariantCulture);
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Each set rewrites the whole file, unlike Unity, which writes changes on Save or on
            // quitting.
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public Resolution(int width, int height, int refreshRate) { this.width = width; this.height = height; this.refreshRate = refreshRate; }
    }

    /// <summary>A display stand-in with a fixed list of modes.</summary>
    public static class Screen
    {
        public static Resolution[] resolutions = { new(1280, 720, 60), new(1920, 1080, 60), new(1920, 1080, 144) };
        public static Resolution currentResolution = resolutions[0];
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution(width, height, currentResolution.refreshRate);
            fullScreen = fullscreen;
        }
    }

    /// <summary>Public fields to and from JSON; FromJson fills them without calling a constructor.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new() { IncludeFields = true };
        /// <summary>
        /// Public properties are written along with fields, unlike Unity, which writes only
        /// serializable fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            var obj = RuntimeHelpers.GetUninitializedObject(typeof(T));
            foreach (var p in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                var field = typeof(T).GetField(p.Name);
                field?.SetValue(obj, p.Value.Deserialize(field.FieldType, options));
            }
            return (T)obj;
        }
    }
}
