using System;
using System.Collections.Generic;
using UnityEngine;

public enum UpgradeMultiplierEnum
{
	x1 = 1,
	x10 = 10,
	x100 = 100,
	max
}

/// <summary>
/// A part at a level: what all its levels cost together and its gear score there; past the last
/// level it is not valid.
/// </summary>
[Serializable]
public class BasicUpgradeParameter
{
	public BasicUpgradeType basicUpgradeType;
	public int lv;
	public BigNumber totalCost;
	public BigNumber gearScore;
	public bool valid;
}

/// <summary>
/// A part's balance: level n costs cost x costGrowth^(n-1), and gives gearScorePerLevel on top of
/// gearScore.
/// </summary>
[Serializable]
public class BasicUpgradeData
{
	public BasicUpgradeType basicUpgradeType;
	public double cost;
	public double costGrowth;
	public double gearScore;
	public double gearScorePerLevel;
	public int maxLevel;
}

/// <summary>
/// The parts' levels (saved) and balance (Resources/BasicUpgrades).
/// </summary>
public class BasicUpgradeParametersManager : ScriptableObject
{
	public List<BasicUpgradeData> parts;

	static BasicUpgradeParametersManager data;
	static BasicUpgradeParametersManager Data => data ? data : data = Resources.Load<BasicUpgradeParametersManager>("BasicUpgrades");

	public static int GetUpgradeLv(BasicUpgradeType type) => PlayerPrefsController.GetInt("Upgrade_" + type);

	public static BasicUpgradeParameter GetBasicUpgradeParameterByLv(BasicUpgradeType type, int lv)
	{
		var part = Data.parts.Find(p => p.basicUpgradeType == type);
		return new BasicUpgradeParameter
		{
			basicUpgradeType = type,
			lv = lv,
			totalCost = part.cost * (Math.Pow(part.costGrowth, lv) - 1) / (part.costGrowth - 1),
			gearScore = part.gearScore + part.gearScorePerLevel * lv,
			valid = lv <= part.maxLevel
		};
	}

	/// <summary>
	/// Pays the levels from the current one up to the target, less the ascend and rare card
	/// fractions, and saves the target level.
	/// </summary>
	public static void BuyUpgrade(BasicUpgradeParameter toBuy)
	{
		var type = toBuy.basicUpgradeType;
		BigNumber cost = toBuy.totalCost - GetBasicUpgradeParameterByLv(type, GetUpgradeLv(type)).totalCost;
		cost *= 1f - AscendManager.GetAscendCostBonus() - CardManager.Instance.GetBonus(CardType.Rare, (int)type);
		PlayerPrefsController.SetInt("Upgrade_" + type, toBuy.lv);
		PlayerAmountController.Instance.SoftAmount -= cost;
		UpdateTotalGearScoreFromUpgrades();
	}

	/// <summary>Every part's gear score with its milestone and card bonuses, summed for the player.</summary>
	public static void UpdateTotalGearScoreFromUpgrades()
	{
		BigNumber total = 0;
		foreach (BasicUpgradeType type in Enum.GetValues(typeof(BasicUpgradeType)))
		{
			var bonus = (1f + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.Performance, type)) * (1f + CardManager.Instance.GetBonus(CardType.Normal, (int)type));
			total += BasicUpgradeParametersDataController.GetBasicUpgradeParameter(type).gearScore * bonus;
		}
		PlayerGearScoreController.SetUpgradesGearScore(total);
	}
}

public static class BasicUpgradeParametersDataController
{
	public static BasicUpgradeParameter GetBasicUpgradeParameter(BasicUpgradeType type) =>
		BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(type, BasicUpgradeParametersManager.GetUpgradeLv(type));
}
