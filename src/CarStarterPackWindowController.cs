/*
 * Shows a car starter pack whose data.amount holds premium currency, a 1-based fixed perk number
 * and a car id, in that order. Show reserves render texture slot 1 before the base window opens
 * and starts the car animation with the car's localized name and prefab. Close releases that same
 * slot after the animation closes.
 */
using MIVEFEN.Localization;

public class CarStarterPackWindowController : StarterPackWindowController, IClose
{
    public StarterpackCarAnimationController carAnimation;
    public CarBonusView[] carBonuses;

    public override void Show(int index)
    {
        // Slot 1 must be ready before the car animation draws into it, so this runs ahead of
        // base.Show.
        GlobalRenderTexture.instance.PrepareRT(1);
        base.Show(index);

        int carId = (int)data.amount[2];
        CarData carData = CarContainer.Instance.GetCar(carId);
        carAnimation.Show(LocalizationManager.GetText(carData.localizationId), carData.prefabName);
    }

    /// <summary>
    /// Undoes Show in reverse order, releasing render texture slot 1 only after the animation has
    /// stopped.
    /// </summary>
    public override void Close()
    {
        base.Close();
        carAnimation.Close();
        GlobalRenderTexture.instance.ReleaseRT(1);
    }

    /// <summary>
    /// The car id in amount[2] is looked up here and again in Show, so both must stay on the same
    /// index.
    /// </summary>
    public override void SetBonuses()
    {
        bonuses[0].Init(UnitType.Premium, data.amount[0]);

        FixedPerkData perkData = FixedPerksContainer.Instance.GetFixedPerk((int)(data.amount[1] - 1));
        perksBonuses.Init((PerkType)perkData.perkId, perkData.amount);

        CarData carData = CarContainer.Instance.GetCar((int)data.amount[2]);
        SetCarBonuses(carData);
    }

    /// <summary>
    /// The three views map one-to-one to bonus1 to bonus3, and each is switched to its own bonus
    /// type.
    /// </summary>
    private void SetCarBonuses(CarData carData)
    {
        carBonuses[0].Init(carData.bonus1);
        carBonuses[0].SetBonusActive(carData.bonus1.type);

        carBonuses[1].Init(carData.bonus2);
        carBonuses[1].SetBonusActive(carData.bonus2.type);

        carBonuses[2].Init(carData.bonus3);
        carBonuses[2].SetBonusActive(carData.bonus3.type);
    }

    /// <summary>
    /// Any other iapID leaves the title text as it was.
    /// </summary>
    protected override void SetTitle()
    {
        if(data.iapID == "starter_car_1")
        {
            title.text = LocalizationManager.GetText("pack_car1_title");
        }
        else if(data.iapID == "starter_car_2")
        {
            title.text = LocalizationManager.GetText("pack_car2_title");
        }
    }
}
