// Stand-in for the Unity engine (UnityEngine): Time, Screen, Application, Debug, PlayerPrefs,
// SystemLanguage and the script attributes. Plain replacement that lets the game's scripts run
// without Unity; it renders nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // Game time advances by Engine.FrameStep * timeScale each frame; real time by Engine.FrameStep
    // (and by the seconds of Engine.Pause).
    public static class Time
    {
        public static float timeScale = 1f;

        public static float time
        {
            get { return (float)Engine.gameTime; }
        }

        public static float deltaTime
        {
            get { return Engine.deltaTime; }
        }

        public static int frameCount
        {
            get { return Engine.frameCount; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Engine.realTime; }
        }
    }

    // A phone in portrait.
    public static class Screen
    {
        /// <summary>
        /// Both sizes are fixed in this stub whatever the host window is, whereas Unity reports the
        /// actual screen or window size.
        /// </summary>
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        // The device language; the host may set it.
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        // Every url given to OpenURL, in order.
        public static readonly List<string> openedUrls = new List<string>();

        // Set by Quit(); the host ends its loop.
        public static bool quitRequested;

        // The data folder set by Engine.SetDataFolder; until then a folder under the system's temp
        // folder (PlayerPrefs are then kept in memory only).
        public static string persistentDataPath
        {
            get
            {
                if (Engine.dataFolder != null)
                {
                    return Engine.dataFolder;
                }
                string path = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool isEditor
        {
            // This is always false in this stub, whereas Unity returns true when the game runs
            // inside the editor.
            get { return false; }
        }

        public static void OpenURL(string url)
        {
            // Nothing is opened in this stub, whereas Unity hands the url to the system; here the
            // url is only recorded and printed.
            openedUrls.Add(url);
            Engine.Print("OpenURL: " + url);
        }

        // OnApplicationQuit to the behaviours of active objects, prefs saved, quitRequested set.
        public static void Quit()
        {
            Engine.Quit();
        }

        internal static void ResetState()
        {
            systemLanguage = SystemLanguage.English;
            openedUrls.Clear();
            quitRequested = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            // This stub prints an error exactly as Log does, whereas Unity logs it at error level,
            // marked as an error in the console.
            Log(message);
        }
    }

    // Kept in memory; Save() (also called on pause and quit) writes <data folder>/playerprefs.txt,
    // one entry a line: type (int, float or string), TAB, key, TAB, value, with backslash, tab, CR
    // and newline escaped as \\ \t \r \n. Loaded by Engine.SetDataFolder.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private static string FilePath
        {
            get { return Engine.dataFolder == null ? null : Path.Combine(Engine.dataFolder, "playerprefs.txt"); }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void Save()
        {
            string path = FilePath;
            if (path == null)
            {
                return;
            }
            List<string> keys = new List<string>(values.Keys);
            keys.Sort(StringComparer.Ordinal);
            StringBuilder sb = new StringBuilder();
            foreach (string key in keys)
            {
                object v = values[key];
                string type = v is int ? "int" : (v is float ? "float" : "string");
                string text = v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
            Engine.SaveDeviceClock();
        }

        internal static void Load()
        {
            values.Clear();
            string path = FilePath;
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "int":
                        values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    case "float":
                        values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    default:
                        values[key] = text;
                        break;
                }
            }
        }

        internal static void ResetState()
        {
            values.Clear();
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    i++;
                    char n = s[i];
                    sb.Append(n == 't' ? '\t' : (n == 'r' ? '\r' : (n == 'n' ? '\n' : n)));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// This stub drops the text, whereas Unity's HeaderAttribute keeps it in its public header
        /// field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
