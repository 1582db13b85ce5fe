// Stand-in for the game engine's runtime services: Time, Application, PlayerPrefs, Resources,
// TextAsset, Debug, Input and the coroutine yield instructions. Frames are 1/targetFrameRate s;
// saved data lives in the folder that GAME_DATA_DIR names; Resources are the text files copied
// beside the build. Not the engine: no real input devices, no asset bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;

        internal static void ResetClock()
        {
            deltaTime = time = unscaledDeltaTime = unscaledTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum SystemLanguage { English, Spanish }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>Set by the start (the player's network); the game only reads it.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Spanish when LANG names a Spanish locale, else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("es", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Spanish : SystemLanguage.English;
            }
        }

        /// <summary>The folder named by GAME_DATA_DIR, or a default under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "sudoku-game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    /// <summary>Integers by key, kept in PlayerPrefs.txt in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Read()
        {
            Dictionary<string, int> values = new Dictionary<string, int>();
            if (!File.Exists(FilePath)) return values;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Read().TryGetValue(key, out int v) ? v : defaultValue;
        }

        /// <summary>
        /// Every call reads the whole file and writes it straight back, unlike Unity, which keeps
        /// PlayerPrefs in memory and writes them on Save or on quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Read();
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset() { text = ""; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Text resources: Resources.Load("X/Y") reads Resources/X/Y.txt beside the build.</summary>
    public static class Resources
    {
        /// <summary>
        /// Only .txt files load in this stub, each call reading a new TextAsset from disk, whereas
        /// Unity loads any asset type from the build.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; none when null.</summary>
        public static TextWriter logWriter;

        public static void Log(object message) { logWriter?.WriteLine(message); }
        public static void LogError(object message) { logWriter?.WriteLine("Error: " + message); }

        public static void LogException(Exception exception)
        {
            Engine.Report(exception);
            logWriter?.WriteLine("Exception: " + exception);
        }
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>What the pointer and keyboard did this frame, as the start reports it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly bool[] buttonsDown = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// Always 0 in this stub, so no touch is ever reported; Unity counts the screen's current
        /// touches.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Always 0 for any name in this stub, unlike Unity, which reads the named axis and throws
        /// when it is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }

        public static void PressMouseButton(int button) { buttonsDown[button] = true; }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            Array.Clear(buttonsDown, 0, buttonsDown.Length);
            keysDown.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Only 0 or 1 here, unlike Unity, which reports fractional progress while a load runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }
}
