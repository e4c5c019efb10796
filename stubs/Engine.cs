// Stand-in for Unity's engine services (time, screen, input, player prefs, resources, camera,
// sprites): only the members the game's scripts call. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        public static float time;
        /// <summary>The frame's length times timeScale.</summary>
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Screen {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class QualitySettings {
        public static int vSyncCount;
    }

    public static class Application {
        public static int targetFrameRate = -1;
        internal static bool quit;

        public static void Quit() {
            quit = true;
        }
    }

    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) {
            return keys.Contains(key);
        }
    }

    /// <summary>Keeps its values in a file, one key=value a line, so they survive a restart.</summary>
    public static class PlayerPrefs {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "orb-game", "playerprefs.txt");

        public static int GetInt(string key, int defaultValue) {
            var value = Get(key);
            return value == null ? defaultValue : int.Parse(value);
        }

        public static void SetInt(string key, int value) {
            Set(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue) {
            return Get(key) ?? defaultValue;
        }

        public static void SetString(string key, string value) {
            Set(key, value);
        }

        private static Dictionary<string, string> Read() {
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return File.ReadAllLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
        }

        private static string Get(string key) {
            Read().TryGetValue(key, out var value);
            return value;
        }

        private static void Set(string key, string value) {
            var values = Read();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>
    /// Prefabs are the objects the host registered; a sprite is found when root holds
    /// path + ".png" (the blank placeholders), else null, as Unity gives for a missing asset.
    /// </summary>
    public static class Resources {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : class {
            if (typeof(T) == typeof(GameObject))
                return prefabs.TryGetValue(path, out var prefab) ? prefab as T : null;
            return File.Exists(Path.Combine(root, path + ".png")) ? new Sprite { name = path } as T : null;
        }
    }

    public class Sprite {
        public string name;
        public Bounds bounds;
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Camera : Component {
        public float orthographicSize;

        /// <summary>The first camera made.</summary>
        public static Camera main {
            get { return (Camera)Host.components.Find(c => c is Camera); }
        }
    }
}
