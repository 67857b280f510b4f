// Stand-in for SmartLocalization, the localization library the game's texts come from.
// A small working replacement: it loads the languages the game ships under Resources/Languages
// (Cultures.txt lists them as code;englishName;nativeName;rightToLeft, Language.<code>.txt holds
// KEY=value lines with \n for a new line), English first. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public string englishName;
        public string nativeName;
        public bool isRightToLeft;
    }

    public class LanguageManager
    {
        public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

        static LanguageManager instance;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.ChangeLanguage("en");
                }
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        readonly List<SmartCultureInfo> cultures = new List<SmartCultureInfo>();
        Dictionary<string, string> texts = new Dictionary<string, string>();

        LanguageManager()
        {
            foreach (var line in Lines("Languages/Cultures"))
            {
                var parts = line.Split(';');
                cultures.Add(new SmartCultureInfo
                {
                    languageCode = parts[0],
                    englishName = parts[1],
                    nativeName = parts[2],
                    isRightToLeft = bool.Parse(parts[3])
                });
            }
        }

        static IEnumerable<string> Lines(string resource)
        {
            var file = Resources.Load<TextAsset>(resource);
            if (file == null)
                throw new InvalidOperationException("missing language resource " + resource);
            return file.text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0 && !l.StartsWith("#"));
        }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            return new List<SmartCultureInfo>(cultures);
        }

        // the device's language when the game ships it, else null
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            return cultures.FirstOrDefault(c => c.englishName == Application.systemLanguage.ToString());
        }

        // loads a shipped language and tells the listeners; an unknown code leaves the current one
        public void ChangeLanguage(string languageCode)
        {
            var culture = cultures.FirstOrDefault(c => c.languageCode == languageCode);
            if (culture == null)
            {
                Debug.Log("SmartLocalization: language not supported: " + languageCode);
                return;
            }
            var loaded = new Dictionary<string, string>();
            foreach (var line in Lines("Languages/Language." + languageCode))
            {
                int split = line.IndexOf('=');
                loaded[line.Substring(0, split)] = line.Substring(split + 1).Replace("\\n", "\n");
            }
            texts = loaded;
            CurrentlyLoadedCulture = culture;
            if (OnChangeLanguage != null)
                OnChangeLanguage(this);
        }

        public string GetTextValue(string key)
        {
            string value;
            return texts.TryGetValue(key, out value) ? value : null;
        }

        // localized pictures are missing art: a blank placeholder named after the key
        public UnityEngine.Object GetTexture(string key)
        {
            return new Texture2D(1, 1) { name = key };
        }
    }
}
