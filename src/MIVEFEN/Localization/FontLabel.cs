/*
 * Keeps a UI Text's font in step with LocalizationManager.CurrentFont. The font is applied on
 * Start and whenever Refresh is called, and built-in Arial is used when no current font is set.
 * The Text and its transform are exposed to callers through the IFontLabel interface.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MIVEFEN.Localization
{
    public class FontLabel : MonoBehaviour, IFontLabel
    {
        [SerializeField] protected Text display;
        public Text Display => display;

        void Start()
        {
            Refresh();
        }

        public virtual void Refresh()
        {
            RefreshFont();
        }

        void RefreshFont()
        {
            // Comparing first avoids reassigning a font that already matches.
            if (LocalizationManager.CurrentFont != display.font)
            {
                if (LocalizationManager.CurrentFont)
                {
                    display.font = LocalizationManager.CurrentFont;
                }
                else
                {
                    display.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
                }
            }
        }

        public Transform GetTransform()
        {
            return transform;
        }

        /// <summary>
        /// Reset runs in the editor when the component is added or reset, and it wires display to
        /// the Text on the same object.
        /// </summary>
        void Reset()
        {
            display = GetComponent<Text>();
        }
    }
}
