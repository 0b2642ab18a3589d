// Stand-in for the SmartLocalization library: a language manager that loads key=value language
// files shipped with the game (Resources/Localization/<code>.txt) and tells its listeners.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        const string DEFAULT_LANGUAGE = "en";
        static LanguageManager instance;
        Dictionary<string, string> texts = new Dictionary<string, string>();

        public event Action<LanguageManager> OnChangeLanguage;

        /// <summary>
        /// Made on first use, with the default language loaded.
        /// </summary>
        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.load(DEFAULT_LANGUAGE);
                }
                return instance;
            }
        }

        public static bool HasInstance => instance != null;

        /// <summary>
        /// A language with no file loads the default language.
        /// </summary>
        public void ChangeLanguage(string languageCode)
        {
            load(languageCode);
            OnChangeLanguage?.Invoke(this);
        }

        public string GetTextValue(string key) => texts.TryGetValue(key, out string text) ? text : null;

        void load(string languageCode)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", languageCode + ".txt");
            if (!File.Exists(file))
            {
                file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", DEFAULT_LANGUAGE + ".txt");
            }
            texts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(file))
            {
                string[] pair = line.Split('=', 2);
                if (pair.Length == 2)
                {
                    texts[pair[0]] = pair[1];
                }
            }
        }
    }

    public static class PreciseLocale
    {
        /// <summary>
        /// The two-letter code of the system's language.
        /// </summary>
        public static string GetLanguage() => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        /// <summary>
        /// The full name of the system's language, such as pt-BR.
        /// </summary>
        public static string GetLanguageID() => CultureInfo.CurrentUICulture.Name;
    }
}
