// Stand-in for the parts of the Unity engine around the objects: Application, Time, Debug, PlayerPrefs
// (a file in the working directory), Resources (data files shipped beside the build), Input, Screen,
// IMGUI's GUILayout, the coroutine waits and AddComponentMenu.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxEditor = 16 }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        /// <summary>Set by the host: the device the game runs on.</summary>
        public static RuntimePlatform platform { get; set; }
        public static bool isEditor => platform == RuntimePlatform.LinuxEditor;
        public static NetworkReachability internetReachability { get; set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 1/60 s in this stub, whereas Unity gives the measured duration of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log: " + message);
        public static void LogWarning(object message) => Engine.Print("warning: " + message);
        public static void LogError(object message) => Engine.Print("error: " + message);
    }

    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.json";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs => prefs ??= System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => Prefs.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;
        public static string GetString(string key) => Prefs.TryGetValue(key, out var v) ? v : "";
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        /// <summary>
        /// Each set writes the whole file at once in this stub, whereas Unity keeps changes in
        /// memory until PlayerPrefs.Save or a normal quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

        /// <summary>Reads the asset from Resources/PATH.json beside the build, once a launch; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out var asset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (!System.IO.File.Exists(file)) return null;
                asset = (Object)JsonSerializer.Deserialize(System.IO.File.ReadAllText(file), typeof(T), options);
                asset.name = path;
                loaded[path] = asset;
            }
            return asset as T;
        }
    }

    public enum KeyCode { UpArrow = 273, DownArrow = 274 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>The host's part: the player presses or lets go of a key.</summary>
        public static void Hold(KeyCode key, bool down)
        {
            if (down) held.Add(key); else held.Remove(key);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed width in this stub, unlike Unity, which reports the current screen's width.
        /// </summary>
        public static int width => 1080;
    }

    public struct Rect
    {
        /// <summary>
        /// The arguments are dropped in this stub, whereas Unity's Rect keeps its position and
        /// size.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public sealed class GUILayoutOption { }

    /// <summary>Buttons drawn in each frame's OnGUI pass; the list is printed when it changes.</summary>
    public static class GUILayout
    {
        static readonly List<string> drawn = new List<string>();
        internal static string pressed, shown = "";

        /// <summary>
        /// No layout happens here: areas and heights are ignored, whereas Unity places the controls
        /// by them.
        /// </summary>
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static GUILayoutOption Height(float height) => new GUILayoutOption();

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            drawn.Add(text);
            return text == pressed;
        }

        /// <summary>The host's part: the player taps the button with this label in the next frame.</summary>
        public static void Press(string text) => pressed = text;

        internal static void EndPass()
        {
            pressed = null;
            var now = string.Join(" | ", drawn);
            drawn.Clear();
            if (now != shown) Engine.Print("buttons: [" + (shown = now) + "]");
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.SceneManagement { class Placeholder { } }

namespace UnityEngine.Networking { class Placeholder { } }
