using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's store: lists the IAPs with the store and buys them; a paid purchase is granted once
/// the backend has validated its receipt.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
	public static IAPManager instance;

	IStoreController store;

	void Awake()
	{
		instance = this;
	}

	public void Init()
	{
		var builder = new ConfigurationBuilder();
		foreach (var iap in IAPContainer.Instance.iaps)
			builder.AddProduct(iap.iapID, ProductType.Consumable, (decimal)iap.price);
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>The store's price, or empty until the store is initialised.</summary>
	public string GetPrice(string id) => store?.products.WithID(id)?.metadata.localizedPriceString ?? string.Empty;

	public void BuyProduct(string id) => store?.InitiatePurchase(id);

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) => store = controller;

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		var iap = IAPContainer.Instance.GetIAP(e.purchasedProduct.definition.id);
		PlayFabPurchase.ProcessPurchase(e, result => Grant(iap), null);
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>Gives the pack's currencies, read from the slots its window shows them in.</summary>
	static void Grant(IAPData iap)
	{
		var amounts = PlayerAmountController.Instance;
		switch (iap.type)
		{
			case IAPType.MixedAscend:
				amounts.PremiumAmount += (int)iap.amount[1];
				break;
			case IAPType.CurrencyPremiumCollect:
			case IAPType.MixedCollect:
				amounts.CollectAmount += (int)iap.amount[1];
				amounts.PremiumAmount += (int)iap.amount[0];
				break;
			case IAPType.CurrencyPremium:
			case IAPType.MixedCar:
				amounts.PremiumAmount += (int)iap.amount[0];
				break;
		}
	}
}
