using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Numbered from 1, as the ascend icons are.
/// </summary>
public enum AscendType
{
	BonusWhenIdle = 1,
	CostReduction,
	SoftBonus
}

/// <summary>
/// The ascend perks: each saved level gives its bonus per level (Resources/Ascends).
/// </summary>
public class AscendManager : ScriptableObject
{
	/// <summary>Set by an ascend; the next offline payout is skipped.</summary>
	public static bool ascendFlag;

	public List<float> bonusPerLevel;

	static AscendManager data;
	static AscendManager Data => data ? data : data = Resources.Load<AscendManager>("Ascends");

	public static float GetAscendBonusByType(AscendType type) =>
		PlayerPrefsController.GetInt("Ascend_" + type) * Data.bonusPerLevel[(int)type - 1];

	public static float GetAscendCostBonus() => GetAscendBonusByType(AscendType.CostReduction);

	public static float GetSoftBonus() => GetAscendBonusByType(AscendType.SoftBonus);
}
