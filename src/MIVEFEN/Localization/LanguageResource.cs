/*
 * An asset holding one language's data: a default font name, font name overrides keyed by
 * keeperName, and the list of localized strings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.Localization
{
    public class LanguageResource : ScriptableObject
    {
        [System.Serializable]
        public class CustomFontName
        {
            public string keeperName;
            public string fontName;
        }

        public string fontName;
        public CustomFontName[] customFontNames;
        public List<LocalizedText> localizedStrings = new List<LocalizedText>();
    }
}
