/*
 * Fills one collector starter pack panel with collect currency, premium currency, a localized
 * header and one fixed perk, and names the tier by product id.
 */
using UnityEngine;
using UnityEngine.UI;
using MIVEFEN.Localization;

public class MixedCollectStarterPackWindowController : StarterPackWindowController, IClose
{
    public Text titleText;

    public override void SetBonuses()
    {
        headerImage.sprite = SpriteHolder.instance.GetLocalizedSprite(LanguageSpriteType.StarterPackCollect);
        // data.amount stores premium first and collect second, but the panel shows collect in slot
        // 0, so the indices cross here.
        bonuses[0].Init(UnitType.Collect, data.amount[1]);
        bonuses[1].Init(UnitType.Premium, data.amount[0]);

        FixedPerkData perkData = FixedPerksContainer.Instance.GetFixedPerk((int)(data.amount[2] - 1));
        perksBonuses.Init((PerkType)perkData.perkId, perkData.amount);
    }

    /// <summary>
    /// Switches on the inherited iapID field, not data.iapID. Unknown ids leave titleText
    /// unchanged.
    /// </summary>
    protected override void SetTitle()
    {

        switch (iapID)
        {
            case "collector_pack_1":
                titleText.text = "NORMAL";
                break;
            case "collector_pack_2":
                titleText.text = "ADVANCED";
                break;
            case "collector_pack_3":
                titleText.text = "EXPERT";
                break;
            case "collector_pack_4":
                titleText.text = "MASTER";
                break;
            default:
                break;
        }
    }
}
