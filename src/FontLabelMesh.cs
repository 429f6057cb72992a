/*
 * Keeps a TextMesh's font in step with the localization manager's current font, and uses the
 * built-in Arial when no current font is set; Refresh is virtual so subclasses can add their own
 * work.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontLabelMesh : MonoBehaviour
{
    [SerializeField] protected TextMesh display;

    public virtual void Refresh()
    {
        RefreshFont();
    }

    void RefreshFont()
    {
        // The font is reassigned only when it differs from the current one.
        if (MIVEFEN.Localization.LocalizationManager.CurrentFont != display.font)
        {
            if (MIVEFEN.Localization.LocalizationManager.CurrentFont)
            {
                display.font = MIVEFEN.Localization.LocalizationManager.CurrentFont;
            }
            else
            {
                display.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
            }
        }
    }

    void Reset()
    {
        display = GetComponent<TextMesh>();
    }
}
