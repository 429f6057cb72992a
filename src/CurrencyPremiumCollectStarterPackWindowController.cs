/*
 * Shows a currency pack of premium currency, collect currency and one fixed perk, read from
 * data.amount in that order, and picks a localized title by product id.
 */
using MIVEFEN.Localization;

public class CurrencyPremiumCollectStarterPackWindowController : StarterPackWindowController, IClose
{
    public override void Show(int index)
    {
        base.Show(index);
        SetBonuses();
    }

    public override void Close()
    {
        base.Close();
    }

    public override void SetBonuses()
    {
        bonuses[0].Init(UnitType.Premium, data.amount[0]);
        bonuses[1].Init(UnitType.Collect, data.amount[1]);

        // amount[2] is a 1-based perk number: 2 selects GetFixedPerk(1).
        FixedPerkData perkData = FixedPerksContainer.Instance.GetFixedPerk((int)(data.amount[2] - 1));
        perksBonuses.Init((PerkType)perkData.perkId, perkData.amount);
    }

    /// <summary>
    /// Also sets the localized collect-pack header, so the header follows the title. Product ids
    /// outside the three listed keep the previous title text.
    /// </summary>
    protected override void SetTitle()
    {
        headerImage.sprite = SpriteHolder.instance.GetLocalizedSprite(LanguageSpriteType.CollectPack);

        if (data.iapID == "currency_pack_1") {
            title.text = LocalizationManager.GetText("pack_hard1_title");
        } else if (data.iapID == "currency_pack_2") {
            title.text = LocalizationManager.GetText("pack_hard2_title");
        } else if (data.iapID == "currency_pack_3") {
            title.text = LocalizationManager.GetText("pack_hard3_title");
        }
    }
}
