/*
 * Holds the sprites the UI shares through the static instance set by the first Awake. Typed
 * getters turn enum values into array indices, so each array must follow its enum's order. The
 * localized sprite set is loaded once from Resources, as the Russian asset or the default one,
 * depending on the language at that moment.
 */
using System;
using UnityEngine;
using MIVEFEN.Localization;

public class SpriteHolder : MonoBehaviour
{
    public static SpriteHolder instance;

    public LanguageSpriteHolder languageSprites;

    public Sprite grayButtonSprite;
    public Sprite greenButtonSprite;
    public Sprite orangeButtonSprite;

    public Sprite blueBackground;
    public Sprite greenBackground;

    public Sprite checkWheel;

    public Sprite perkCash;

    public Sprite iconCash;
    public Sprite iconPremium;
    public Sprite iconAscend;
    public Sprite iconCollect;

    public Sprite blueprintSprite;
    public Sprite perkKey;

    public Sprite[] basicUpgradeIcons;
    public Sprite[] skillIcons;
    public Sprite[] milestoneIcons;
    public Sprite[] ascendIcons;
    public Sprite[] cardBackground;
    public Sprite[] cardProgressBar;
    public Sprite[] diamondPackIcons;
    public Sprite[] dailyIcons;
    public Sprite[] mapPreviewIcons;
    

    /// <summary>
    /// Only the first SpriteHolder becomes instance and loads the language asset. Any later one
    /// keeps its inspector values and is not used through instance.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            if(LocalizationManager.CurrentLangId == "ru")
            {
                languageSprites = Resources.Load<LanguageSpriteHolder>("LanguageSpriteHolder_ru");
            }
            else
            {
                languageSprites = Resources.Load<LanguageSpriteHolder>("LanguageSpriteHolder");
            }
        }
    }

    /// <summary>
    /// Indices past the end are clamped to the last icon: with 5 icons, type 7 gives index 4.
    /// </summary>
    public Sprite GetBasicUpgradeIcon(BasicUpgradeType type)
    {
        int index = (int)type;

        if (index >= basicUpgradeIcons.Length)
        {
            index = basicUpgradeIcons.Length - 1;
        }

        return basicUpgradeIcons[index];
    }

    public Sprite GetSkillIcon(SkillID id)
    {
        return skillIcons[(int)id];
    }

    public Sprite GetMilestoneIcon(BasicUpgradeSkillBonusType type)
    {
        return milestoneIcons[(int)type];
    }

    /// <summary>
    /// Ascend types start at 1, so type 1 reads icon 0.
    /// </summary>
    public Sprite GetAscendIcon(AscendType type)
    {
        return ascendIcons[(int)type - 1];
    }

    public Sprite GetCardBackground(CardType type)
    {
        return cardBackground[(int)type];
    }

    public Sprite GetCardProgressBar(CardType type)
    {
        return cardProgressBar[(int)type];
    }

    /// <summary>
    /// Returns the first entry of the matching type and null when none matches. The language choice
    /// was made in Awake by the asset it loaded.
    /// </summary>
    public Sprite GetLocalizedSprite(LanguageSpriteType type)
    {
        for (int i = 0; i < languageSprites.sprites.Length; i++)
        {
            if(languageSprites.sprites[i].type == type)
            {
                return languageSprites.sprites[i].defaultSprite;
            }
        }

        return null;
    }

    /// <summary>
    /// Falls back to the first preview when no sprite has that name, and returns null only when the
    /// array is empty.
    /// </summary>
    public Sprite GetMapPreviewIcon(string name)
    {
        Sprite resultSprite = Array.Find(mapPreviewIcons, (p) => p.name == name);
        if (!resultSprite && mapPreviewIcons.Length > 0)
        {
            resultSprite = mapPreviewIcons[0];
        }
        return resultSprite;
    }
}
