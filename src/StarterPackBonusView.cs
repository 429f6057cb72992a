/*
 * Shows one starter pack reward as "+amount" with an icon and a localized caption chosen by unit
 * type. Init sets the text first, then the icon and caption.
 */
using UnityEngine;
using UnityEngine.UI;
using MIVEFEN.Localization;

public class StarterPackBonusView : MonoBehaviour
{
    public Image icon;
    public Text bonusText;
    public LocalizedLabel labelText;
    
    public void Init(UnitType type, float amount)
    {
        SetText(amount);
        SetIcon(type);
    }

    private void SetText(float amount)
    {
        // 500 becomes "+500", and fractional amounts keep their decimals, as in "+2.5".
        bonusText.text = string.Format("+{0}", amount.ToString());
    }

    /// <summary>
    /// Soft changes only the icon and leaves the caption as it is. Premium always uses the first
    /// diamond pack icon. Types not listed leave both unchanged.
    /// </summary>
    private void SetIcon(UnitType type)
    {
        switch (type)
        {
            case UnitType.Soft:
                icon.sprite = SpriteHolder.instance.iconCash;
                break;
            case UnitType.Ascend:
                icon.sprite = SpriteHolder.instance.iconAscend;
                labelText.localizationId = "pack_credits_desc";
                labelText.Refresh();
                break;
            case UnitType.Premium:
                icon.sprite = SpriteHolder.instance.diamondPackIcons[0];
                labelText.localizationId = "pack_diamond_desc";
                labelText.Refresh();
                break;
            case UnitType.Collect:
                icon.sprite = SpriteHolder.instance.iconCollect;
                labelText.localizationId = "pack_coins_desc";
                labelText.Refresh();
                break;
            default:
                break;
        }
    }
}
