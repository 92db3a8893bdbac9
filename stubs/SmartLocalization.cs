// Working replacement for the SmartLocalization library: LanguageManager reads the language files in
// the Resources folder beside the program, one "key=value" line per text and a file per language code.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new();
        public string defaultLanguage = "en";

        public static LanguageManager Instance => instance ??= new LanguageManager();

        LanguageManager() => ChangeLanguage(defaultLanguage);

        internal static void Forget() => instance = null;

        public void ChangeLanguage(string languageCode)
        {
            texts.Clear();
            foreach (var line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Resources", languageCode + ".txt")))
            {
                int split = line.IndexOf('=');
                if (split > 0) texts[line[..split]] = line[(split + 1)..];
            }
        }

        /// <summary>The text for the key in the current language, or null when it has none.</summary>
        public string GetTextValue(string key) => texts.TryGetValue(key, out var text) ? text : null;
    }
}
