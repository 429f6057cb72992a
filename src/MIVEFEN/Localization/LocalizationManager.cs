/*
 * Loads language strings lazily: each public member calls Load, which reads the saved language id
 * and rebuilds the tables only when it differs from the cached one. Since langId starts null, the
 * first call always loads. Lookups try the current table, then English, then return the key
 * itself. SetLanguage saves the id before calling Load, so the reload sees the new choice.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.Localization
{
    /// <summary>
    /// Strings and font of the language saved under "Language" (default English), loaded on first
    /// use; missing strings fall back to English, then to the key.
    /// </summary>
    public static class LocalizationManager
    {
        const string LanguageKey = "Language";
        static string langId;
        static Dictionary<string, string> texts, english;
        static Font font;

        public static string CurrentLangId
        {
            get { Load(); return langId; }
        }

        public static Font CurrentFont
        {
            get { Load(); return font; }
        }

        public static void SetLanguage(string id)
        {
            PlayerPrefs.SetString(LanguageKey, id);
            Load();
        }

        public static string GetText(string key)
        {
            Load();
            string text;
            return texts.TryGetValue(key, out text) || english.TryGetValue(key, out text) ? text : key;
        }

        static void Load()
        {
            // Read from PlayerPrefs on every call, so a language written there directly also takes
            // effect.
            string id = PlayerPrefs.GetString(LanguageKey, "en");
            if (id == langId)
            {
                return;
            }
            langId = id;
            LanguageResource resource = Resources.Load<LanguageResource>("Language_" + id);
            texts = Strings(resource);
            // For English the same dictionary serves both lookups, so the English resource is
            // loaded only once.
            english = id == "en" ? texts : Strings(Resources.Load<LanguageResource>("Language_en"));
            // A missing resource or an empty font name leaves the font null.
            font = resource && !string.IsNullOrEmpty(resource.fontName) ? Resources.Load<Font>(resource.fontName) : null;
        }

        static Dictionary<string, string> Strings(LanguageResource resource)
        {
            var strings = new Dictionary<string, string>();
            if (resource)
            {
                foreach (LocalizedText text in resource.localizedStrings)
                {
                    strings[text.key] = text.value;
                }
            }
            return strings;
        }
    }
}
