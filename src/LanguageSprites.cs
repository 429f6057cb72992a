/*
 * Holds a default and a Russian sprite for one localized sprite type, and returns the Russian one
 * only when the current language id is ru.
 */
using UnityEngine;
using MIVEFEN.Localization;

[System.Serializable]
public struct LanguageSprites
{
    public LanguageSpriteType type;
    public Sprite defaultSprite;
    public Sprite russianSprite;

    public Sprite GetSprite()
    {
        if(LocalizationManager.CurrentLangId == "ru")
        {
            return russianSprite;
        }

        return defaultSprite;
    }
}
