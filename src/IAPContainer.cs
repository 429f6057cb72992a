using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>What an IAP gives, and so which pack window shows it.</summary>
public enum IAPType
{
	None,
	CurrencyPremium,
	MixedCar,
	CurrencyPremiumCollect,
	MixedGuild,
	DoublePack,
	MixedCollect,
	MixedAscend
}

public enum UnitType
{
	Soft,
	Premium,
	Ascend,
	Collect
}

/// <summary>An in-app purchase; what its amounts mean depends on its type.</summary>
[Serializable]
public class IAPData
{
	public string iapID;
	public IAPType type;
	public float[] amount;
	public float price;
}

/// <summary>
/// The in-app purchases (Resources/IAPs).
/// </summary>
public class IAPContainer : ScriptableObject
{
	public List<IAPData> iaps;

	static IAPContainer instance;
	public static IAPContainer Instance => instance ? instance : instance = Resources.Load<IAPContainer>("IAPs");

	public IAPData GetIAP(string id) => iaps.Find(i => i.iapID == id);

	public IAPData GetStarterPackIAP(int index) => GetIAP(StarterPackContainer.Instance.GetStarterPack(index).iapID);
}
