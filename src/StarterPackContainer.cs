using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class StarterPackData
{
	public string iapID;
}

/// <summary>
/// The starter packs, by index (Resources/StarterPacks).
/// </summary>
public class StarterPackContainer : ScriptableObject
{
	public List<StarterPackData> packs;

	static StarterPackContainer instance;
	public static StarterPackContainer Instance => instance ? instance : instance = Resources.Load<StarterPackContainer>("StarterPacks");

	/// <summary>Null when there is no pack of that index.</summary>
	public StarterPackData GetStarterPack(int index) => packs.ElementAtOrDefault(index);
}
