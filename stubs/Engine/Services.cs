// Stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Application, PlayerPrefs
// (kept in a file under the data folder), Debug and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get { return EngineHost.FrameTime; } }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = EngineHost.FrameTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    /// <summary>
    /// Only Escape is defined in this stub, unlike Unity's KeyCode, which lists every key.
    /// </summary>
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static bool held;
        static int upFrame = -1;
        static readonly Dictionary<KeyCode, int> keyFrames = new Dictionary<KeyCode, int>();

        internal static void Press() { held = true; }
        internal static void Release()
        {
            held = false;
            upFrame = Time.frameCount + 1;
        }
        internal static void KeyDown(KeyCode key) { keyFrames[key] = Time.frameCount + 1; }

        internal static void Reset()
        {
            held = false;
            upFrame = -1;
            keyFrames.Clear();
        }

        /// <summary>
        /// Only the left button (0) can be held here; Unity also reports the right and middle
        /// buttons (1 and 2).
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && upFrame == Time.frameCount; }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return keyFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Both sizes come from the SCREEN_WIDTH and SCREEN_HEIGHT settings, or 1280 by 720, unlike
        /// Unity, which reports the real window or display size.
        /// </summary>
        public static int width { get { return Settings.Int("SCREEN_WIDTH", 1280); } }
        public static int height { get { return Settings.Int("SCREEN_HEIGHT", 720); } }
    }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41,
    }

    public static class Application
    {
        static string BaseDir
        {
            get { return Path.GetDirectoryName(new Uri(typeof(Application).Assembly.CodeBase).LocalPath); }
        }

        public static string dataPath { get { return BaseDir; } }

        public static string persistentDataPath
        {
            get
            {
                var directory = Path.GetFullPath(Settings.Get("GAME_DATA_DIR", "data"));
                Directory.CreateDirectory(directory);
                return directory;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Settings.Get("GAME_STREAMING_ASSETS", Path.Combine(BaseDir, "StreamingAssets")); }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                return Enum.TryParse(Settings.Get("GAME_LANGUAGE", "English"), true, out language) ? language : SystemLanguage.English;
            }
        }

        public static void LoadLevel(string name) { EngineHost.RequestScene(name); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints;
        static Dictionary<string, string> strings;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        internal static void Reload() { loadedFrom = null; }

        static string Escape(string text) { return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        static string Unescape(string text)
        {
            var builder = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != '\\' || i + 1 == text.Length)
                {
                    builder.Append(text[i]);
                    continue;
                }
                char escaped = text[++i];
                builder.Append(escaped == 't' ? '\t' : escaped == 'n' ? '\n' : escaped);
            }
            return builder.ToString();
        }

        /// <summary>One line an entry: type, key and value separated by tabs.</summary>
        static void Load()
        {
            var path = FilePath;
            if (loadedFrom == path)
            {
                return;
            }
            loadedFrom = path;
            ints = new Dictionary<string, int>();
            strings = new Dictionary<string, string>();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                if (parts[0] == "i")
                {
                    ints[key] = int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    strings[key] = value;
                }
            }
        }

        public static void Save()
        {
            Load();
            var lines = new List<string>();
            var invariant = System.Globalization.CultureInfo.InvariantCulture;
            foreach (var entry in ints)
            {
                lines.Add("i\t" + Escape(entry.Key) + "\t" + entry.Value.ToString(invariant));
            }
            foreach (var entry in strings)
            {
                lines.Add("s\t" + Escape(entry.Key) + "\t" + Escape(entry.Value ?? ""));
            }
            File.WriteAllLines(FilePath, lines.ToArray());
        }

        static void Remove(string key)
        {
            ints.Remove(key);
            strings.Remove(key);
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            Load();
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            Load();
            string value;
            return strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Each set, delete and clear writes the file at once in this stub, whereas Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Load();
            Remove(key);
            ints[key] = value;
            Save();
        }
        public static void SetString(string key, string value)
        {
            Load();
            Remove(key);
            strings[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            Load();
            return ints.ContainsKey(key) || strings.ContainsKey(key);
        }
        public static void DeleteKey(string key)
        {
            Load();
            Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Load();
            ints.Clear();
            strings.Clear();
            Save();
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output, with a text prefix for warnings and errors, instead of
        /// Unity's console and log file.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
    }

    /// <summary>An HTTP GET made when created; a coroutine that yields it resumes the next frame.</summary>
    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// The request runs inside the constructor and blocks for up to 3000 ms, unlike Unity's
        /// WWW, which downloads in the background.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 3000;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        text = reader.ReadToEnd();
                    }
                }
            }
            catch (WebException exception)
            {
                var response = exception.Response as HttpWebResponse;
                error = response != null ? (int)response.StatusCode + " " + response.StatusDescription : exception.Message;
                text = "";
            }
            catch (Exception exception)
            {
                error = exception.Message;
                text = "";
            }
        }
    }
}
