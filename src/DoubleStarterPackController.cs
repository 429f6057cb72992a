/*
 * Shows two starter packs side by side, each bought on its own. data.amount[0] and data.amount[1]
 * are starter pack IAP indices for the upper and lower pack. SetBonuses loads each IAPData, picks
 * the embedded window that matches its type, gives it that data and lets it fill its own bonuses
 * and price. BuyUp and BuyDown then buy whichever product is stored in slot 0 or slot 1.
 */
using UnityEngine;
using MIVEFEN.Localization;

public class DoubleStarterPackController : StarterPackWindowController, IClose
{
    private StarterPackWindowController[] starterPacks;
    public StarterPackControler controller;
    public MixedCollectStarterPackWindowController[] mixedCollectStarterPackWindowController;
    public AscendMixedStarterPackWindowController[] ascendMixedStarterPackWindowController;

    public override void Show(int index)
    {
        // A fresh two-slot array is made on each Show, and SetBonuses writes into it, so
        // SetBonuses must not run before the first Show.
        starterPacks = new StarterPackWindowController[2];
        base.Show(index);
    }

    public override void SetBonuses()
    {
        // Slot 0 is the upper pack. Its data is assigned before SetBonuses because the sub-window
        // reads data.amount there.
        IAPData upIAPData = IAPContainer.Instance.GetStarterPackIAP((int)data.amount[0]);
        starterPacks[0] = SelestStarterPackWindow(upIAPData, 0);
        starterPacks[0].data = upIAPData;
        starterPacks[0].SetBonuses();
        starterPacks[0].SetPrice(upIAPData.iapID);

        IAPData downIAPData = IAPContainer.Instance.GetStarterPackIAP((int)data.amount[1]);
        starterPacks[1] = SelestStarterPackWindow(downIAPData, 1);
        starterPacks[1].data = downIAPData;
        starterPacks[1].SetBonuses();
        starterPacks[1].SetPrice(downIAPData.iapID);
    }

    /// <summary>
    /// Buys the upper pack. Offline, this shows the no-internet popup. When not signed in to
    /// Google, it only starts sign-in and buys nothing, so the player has to tap again. With no
    /// IAPManager, nothing happens.
    /// </summary>
    public void BuyUp()
    {
        if (ConnectivityManager.Instance.IsInternetConnected())
        {
            if (!SocialMedia.IsLoggedToGoogle())
            {
                SocialMedia.LoginToGoogle();
            }
            else
            {
                if (IAPManager.instance != null)
                {
                    IAPManager.instance.BuyProduct(starterPacks[0].data.iapID);
                }
            }
        }
        else
        {
            GUIController.instance.noInternetPopup.Show();
        }
    }

    public void BuyDown()
    {
        if (ConnectivityManager.Instance.IsInternetConnected())
        {
            if (!SocialMedia.IsLoggedToGoogle())
            {
                SocialMedia.LoginToGoogle();
            }
            else
            {
                if (IAPManager.instance != null)
                {
                    IAPManager.instance.BuyProduct(starterPacks[1].data.iapID);
                }
            }
        }
        else
        {
            GUIController.instance.noInternetPopup.Show();
        }
    }

    /// <summary>
    /// Maps an IAP type to the embedded window at the same index (0 upper, 1 lower) and gives it
    /// the header sprite for that type. Types other than MixedCollect and MixedAscend give null.
    /// </summary>
    private StarterPackWindowController SelestStarterPackWindow(IAPData data, int index)
    {
        StarterPackWindowController resultController = null;

        switch (data.type)
        {
            case IAPType.None:
                break;
            case IAPType.MixedCollect:
                resultController = mixedCollectStarterPackWindowController[index];
                resultController.headerImage.sprite = controller.premiumSprite;
                break;
            case IAPType.MixedAscend:
                resultController = ascendMixedStarterPackWindowController[index];
                resultController.headerImage.sprite = controller.ascendSprite;
                break;
        }

        return resultController;
    }

    /// <summary>
    /// double_pack_1 and double_pack_2 get collect titles, and every other id gets the ascend
    /// title.
    /// </summary>
    protected override void SetTitle()
    {
        if(data.iapID == "double_pack_1")
        {
            title.text = LocalizationManager.GetText("pack_collect3_title");
        }
        else if(data.iapID == "double_pack_2")
        {
            title.text = LocalizationManager.GetText("pack_collect4_title");
        }
        else
        {
            title.text = LocalizationManager.GetText("pack_ascend2_title");
        }
    }
}
