using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's fixed balance values (Resources/StartParameters).
/// </summary>
public class StartParametersContainer : ScriptableObject
{
	/// <summary>By CardType: what one card level adds.</summary>
	public List<float> cardBonusPerLevel;
	public float achievementPerformanceBonus;
	public double adCollectorCoins;

	static StartParametersContainer data;
	public static StartParametersContainer Data => data ? data : data = Resources.Load<StartParametersContainer>("StartParameters");

	/// <summary>The performance that each achievement level adds.</summary>
	public static float AchievementPreformancebonus => Data.achievementPerformanceBonus;

	/// <summary>The collect coins the ad popup names as the ad group's reward.</summary>
	public static BigNumber GetAdCollectorCoins() => Data.adCollectorCoins;
}
