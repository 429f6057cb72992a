/*
 * Holds the pack perks as an asset loaded from Resources and cached on first use. Each entry pairs
 * a perk id with an amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PerkType
{
	Cash,
	Key
}

[Serializable]
public class FixedPerkData
{
	public int perkId;
	public float amount;
}

/// <summary>
/// The perks that packs give, by index (Resources/FixedPerks).
/// </summary>
public class FixedPerksContainer : ScriptableObject
{
	public List<FixedPerkData> perks;

	static FixedPerksContainer instance;
	public static FixedPerksContainer Instance => instance ? instance : instance = Resources.Load<FixedPerksContainer>("FixedPerks");

	/// <summary>
	/// Indexes the list directly, so an index outside it throws.
	/// </summary>
	public FixedPerkData GetFixedPerk(int index) => perks[index];
}
