using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A part's milestones, in order: the level that stops the part, the cost to go on, and the bonus.
/// </summary>
[Serializable]
public class UpgradeSkillData
{
	[Serializable]
	public class Milestone
	{
		public int reqLevel;
		public BigNumber cost;
		public BasicUpgradeSkillBonusType bonusType;
		public float value;
	}

	public BasicUpgradeType basicUpgradeType;
	public List<Milestone> milestones;

	public BasicUpgradeSkillBonusType GetBonusType(int index) => milestones[index].bonusType;
}

/// <summary>
/// The parts' milestones (Resources/BasicUpgradeSkills).
/// </summary>
public class BasicUpgradeSkillsContainer : ScriptableObject
{
	public List<UpgradeSkillData> skills;

	static BasicUpgradeSkillsContainer instance;
	public static BasicUpgradeSkillsContainer Instance => instance ? instance : instance = Resources.Load<BasicUpgradeSkillsContainer>("BasicUpgradeSkills");

	public UpgradeSkillData GetSkill(BasicUpgradeType type) => skills.Find(s => s.basicUpgradeType == type);
}

/// <summary>
/// The milestones bought for each part (saved as their count) and the bonuses they give.
/// </summary>
public static class BasicUpgradeSkillsManager
{
	public static event Action onSkillChanged;

	static List<UpgradeSkillData.Milestone> Milestones(BasicUpgradeType type) =>
		BasicUpgradeSkillsContainer.Instance.GetSkill(type)?.milestones ?? new List<UpgradeSkillData.Milestone>();

	static UpgradeSkillData.Milestone Next(BasicUpgradeType type) => Milestones(type).ElementAtOrDefault(GetLevel(type));

	public static bool HasUpgradeSkills(BasicUpgradeType type) => Milestones(type).Count > 0;

	/// <summary>The number of milestones bought.</summary>
	public static int GetLevel(BasicUpgradeType type) => PlayerPrefsController.GetInt("Milestone_" + type);

	/// <summary>The level at which the next milestone stops the part; none left never stops it.</summary>
	public static int GetReqLevel(BasicUpgradeType type) => Next(type)?.reqLevel ?? int.MaxValue;

	/// <summary>True when every milestone that the part's level has reached is bought.</summary>
	public static bool BasicUpgradeSkillIsBought(BasicUpgradeType type) =>
		GetLevel(type) >= Milestones(type).Count(m => m.reqLevel <= BasicUpgradeParametersManager.GetUpgradeLv(type));

	/// <summary>The next milestone's cost; 0 once all are bought.</summary>
	public static BigNumber GetCost(BasicUpgradeType type) => Next(type)?.cost ?? 0;

	public static bool CanBuyBasicUpgradeSkill(BasicUpgradeType type) => Next(type) != null
		&& BasicUpgradeParametersManager.GetUpgradeLv(type) >= GetReqLevel(type) && PlayerAmountController.Instance.SoftAmount >= GetCost(type);

	public static void BuyBasicUpgradeSkill(BasicUpgradeType type)
	{
		if (!CanBuyBasicUpgradeSkill(type))
			return;
		PlayerAmountController.Instance.SoftAmount -= GetCost(type);
		PlayerPrefsController.SetInt("Milestone_" + type, GetLevel(type) + 1);
		onSkillChanged?.Invoke();
	}

	public static float GetBonus(BasicUpgradeType type) => GetAllBonus(BasicUpgradeSkillBonusType.Performance, type);

	/// <summary>The part's bought bonuses of the type; performance also takes every part's all-performance bonus.</summary>
	public static float GetAllBonus(BasicUpgradeSkillBonusType bonusType, BasicUpgradeType type)
	{
		var bonus = Milestones(type).Take(GetLevel(type)).Where(m => m.bonusType == bonusType).Sum(m => m.value);
		if (bonusType == BasicUpgradeSkillBonusType.Performance)
			bonus += BasicUpgradeSkillsContainer.Instance.skills.Sum(s => s.milestones.Take(GetLevel(s.basicUpgradeType))
				.Where(m => m.bonusType == BasicUpgradeSkillBonusType.AllPerformance).Sum(m => m.value));
		return bonus;
	}

	public static float GetBonusForNextLevel(BasicUpgradeType type) => Next(type)?.value ?? 0f;

	public static BasicUpgradeSkillBonusType GetBonusTypeForNextLevel(BasicUpgradeType type) => Next(type)?.bonusType ?? BasicUpgradeSkillBonusType.Performance;
}
