/*
 * Opens the starter pack window that matches a pack's IAP type. Opening waits until the tutorial
 * has reached Finish, and is retried every two seconds until then. The pack index leads to
 * StarterPackData, then to the IAPData found by its iapID, then to one of the window controllers
 * in the fields. Types with no window here show nothing.
 */
using System.Collections;
using UnityEngine;

public class StarterPackControler : MonoBehaviour
{
    public CarStarterPackWindowController carStarterPackWindowController;
    public CurrencyPremiumCollectStarterPackWindowController currencyPremiumCollectStarterPackWindowController;
    public DoubleStarterPackController doubleStarterPackController;

    public Sprite ascendSprite;
    public Sprite cardSprite;
    public Sprite gamgSprite;
    public Sprite premiumSprite;

    public void ShowStarterPack(int index)
    {
        // During the tutorial, the request is parked in a coroutine and this call returns without
        // showing anything.
        if (TutorialController.GetStep() != TutorialStep.Finish)
        {
            StartCoroutine("WaitForTutorialEnd", index);
            return;
        }

        // Clears the attention particles on the starter pack and tournament buttons before the
        // window opens.
        GUIController.instance.starterPackButton.ActiveParticles(false);
        GUIController.instance.tournamentButton.SetParticleActive(false);
        StarterPackData data = StarterPackContainer.Instance.GetStarterPack(index);

        if (data != null)
        {
            IAPData iap = IAPContainer.Instance.GetIAP(data.iapID);
            StarterPackWindowController resultController = SelestStarterPackWindow(iap);

            if (resultController != null)
            {
                resultController.Show(index);
            }
        }
    }

    /// <summary>
    /// Polls every two seconds of scaled time, then reenters ShowStarterPack with the same index.
    /// </summary>
    private IEnumerator WaitForTutorialEnd(int index)
    {
        while (TutorialController.GetStep() != TutorialStep.Finish)
        {
            yield return new WaitForSeconds(2.0f);
        }

        ShowStarterPack(index);
    }

    /// <summary>
    /// Only MixedCar, CurrencyPremiumCollect and DoublePack give a window. CurrencyPremium,
    /// MixedGuild, None and unknown types give null. The collect window also gets the premium
    /// header sprite.
    /// </summary>
    private StarterPackWindowController SelestStarterPackWindow(IAPData data)
    {
        StarterPackWindowController resultController = null;

        switch (data.type)
        {
            case IAPType.None:
                break;
            case IAPType.CurrencyPremium:
                break;
            case IAPType.MixedCar:
                resultController = carStarterPackWindowController;
                break;
            case IAPType.CurrencyPremiumCollect:
                resultController = currencyPremiumCollectStarterPackWindowController;
                resultController.headerImage.sprite = premiumSprite;
                break;
            case IAPType.MixedGuild:
                break;
            case IAPType.DoublePack:
                resultController = doubleStarterPackController;
                break;
            default:
                break;
        }

        return resultController;
    }
}
