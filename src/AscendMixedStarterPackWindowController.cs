/*
 * Fills one ascend starter pack panel from data.amount, read as ascend, premium and perk number,
 * with a localized header and a title of BASIC when up is set or EXPERIENCED otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using MIVEFEN.Localization;

public class AscendMixedStarterPackWindowController : StarterPackWindowController, IClose
{
    public Text titleText;
    public bool up;

    public override void SetBonuses()
    {

        if (up)
        {
            titleText.text = "BASIC";
        }
        else
        {
            titleText.text = "EXPERIENCED";
        }

        headerImage.sprite = SpriteHolder.instance.GetLocalizedSprite(LanguageSpriteType.StarterPackAscend);

        bonuses[0].Init(UnitType.Ascend, data.amount[0]);
        bonuses[1].Init(UnitType.Premium, data.amount[1]);

        // amount[2] holds a 1-based perk number, so a stored 3 looks up GetFixedPerk(2).
        FixedPerkData perkData = FixedPerksContainer.Instance.GetFixedPerk((int)(data.amount[2] - 1));
        perksBonuses.Init((PerkType)perkData.perkId, perkData.amount);
    }
}
