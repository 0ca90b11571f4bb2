// Engine stand-in (not Unity): Time, Input fed by the host, Screen, Application, Debug,
// PlayerPrefs kept in a file, Resources placeholders, JsonUtility (hands on to Newtonsoft.Json)
// and SceneManager (asks the host to build the scene at the end of the frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float time;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public enum KeyCode { None, Escape, Tab, LeftShift, Space, Return }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
        static bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        static List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;

        static string Name(KeyCode k)
        {
            switch (k) { case KeyCode.LeftShift: return "left shift"; case KeyCode.Return: return "return"; default: return k.ToString().ToLowerInvariant(); }
        }
        public static bool GetKey(string k) { return held.Contains(k); }
        public static bool GetKey(KeyCode k) { return held.Contains(Name(k)); }
        public static bool GetKeyDown(string k) { return down.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(Name(k)); }
        public static bool GetMouseButton(int b) { return mouseHeld[b]; }
        public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
        public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int i) { return touches[i]; }

        // The host's side.
        public static void PressKey(string k) { held.Add(k); down.Add(k); }
        public static void ReleaseKey(string k) { held.Remove(k); }
        public static void SetMouse(int button, bool pressed)
        {
            if (pressed && !mouseHeld[button]) mouseDown[button] = true;
            if (!pressed && mouseHeld[button]) mouseUp[button] = true;
            mouseHeld[button] = pressed;
        }
        /// <summary>
        /// One finger on the screen at this point, or none (null). Like Unity's mouse simulation,
        /// the finger also moves the mouse and holds its left button.
        /// </summary>
        public static void SetTouch(Vector2? position)
        {
            SetMouse(0, position != null);
            if (position == null) { touches.Clear(); return; }
            touches.Clear();
            touches.Add(new Touch { position = position.Value });
            mousePosition = position.Value;
        }
        internal static void EndFrame()
        {
            down.Clear();
            for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
        }
        internal static void Clear() { held.Clear(); EndFrame(); touches.Clear(); mouseHeld = new bool[3]; }
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed, whereas Unity reports the actual window or device resolution.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>A touch platform, so the scripts read the host's touches.</summary>
        public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
        public static bool isQuitting;
        /// <summary>
        /// This only sets a flag and logs, whereas in a built player Unity closes the application.
        /// </summary>
        public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
    }

    public static class Debug
    {
        public static Action<string> output = s => Console.WriteLine(s);
        public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Unlike Unity's Debug.LogError, this is printed the same as Log, with no error level, and
        /// it adds nothing to Engine.errors, which only LogException fills.
        /// </summary>
        public static void LogError(object message) { Log(message); }
        public static void LogException(Exception e)
        {
            Engine.errors.Add(e);
            string[] trace = (e.StackTrace ?? "").Split('\n');
            output("Exception: " + e.GetType().Name + ": " + e.Message + " " + string.Join(" ", trace.Take(2).Select(l => l.Trim())));
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        /// <summary>The file: UNITY_PLAYERPREFS, or PlayerPrefs.prefs in the working folder.</summary>
        public static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.prefs"; } }

        static Dictionary<string, string> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
                }
            return values;
        }
        /// <summary>Drops what is held in memory, so the next read comes from the file.</summary>
        public static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static void DeleteKey(string key) { Values().Remove(key); }
        public static void SetString(string key, string value) { Values()[key] = value; }
        public static void SetInt(string key, int value) { Values()[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { Values()[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string fallback) { string v; return Values().TryGetValue(key, out v) ? v : fallback; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int fallback) { string v; int i; return Values().TryGetValue(key, out v) && int.TryParse(v, out i) ? i : fallback; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float fallback)
        {
            string v; float f;
            return Values().TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : fallback;
        }
        /// <summary>
        /// Prefs reach the file only through this call, whereas Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values().Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// A blank placeholder of the kind the path names (music is a clip, portraits a texture,
        /// anything else a prefab); like Unity, the same path gives the same object.
        /// </summary>
        public static Object Load(string path)
        {
            Object o;
            if (loaded.TryGetValue(path, out o) && o) return o;
            loaded[path] = o = Make(path);
            return o;
        }

        static Object Make(string path)
        {
            Object o;
            if (path.StartsWith("Music")) o = new AudioClip();
            else if (path.StartsWith("Portraits")) o = new Texture2D();
            else
            {
                GameObject go = new GameObject(path);
                go.AddComponent<SpriteRenderer>();
                Engine.MakePrefab(go);
                return go;
            }
            o.name = path;
            return o;
        }
    }

    public static class JsonUtility
    {
        static readonly Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace,
        };
        public static void FromJsonOverwrite(string json, object target) { Newtonsoft.Json.JsonConvert.PopulateObject(json, target, settings); }
        public static string ToJson(object o) { return Newtonsoft.Json.JsonConvert.SerializeObject(o, settings); }

        // Public fields only, as Unity's serializer sees them; enums as numbers.
        class FieldsResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Unity's JsonUtility also reads and writes private fields marked
                // [SerializeField], but this resolver takes public fields only.
                return objectType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                    .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false)).Cast<System.Reflection.MemberInfo>().ToList();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string current = "";
        public static void LoadScene(string name) { Engine.RequestScene(name); }
        public static Scene GetActiveScene() { return new Scene { name = current }; }
    }
    public struct Scene { public string name; }
}

namespace UnityEngine.Analytics
{
    // Records the event; nothing is sent.
    public static class Analytics
    {
        public static List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();
        public static void CustomEvent(string name, IDictionary<string, object> data)
        {
            events.Add(new KeyValuePair<string, IDictionary<string, object>>(name, data));
        }
    }
}
