/*
 * A ScriptableObject asset loaded from Resources "Achievements" on first use and cached; an
 * achievement's id is its index in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AchievmentData
{
	public bool enabled;
	public string description;
	/// <summary>By level: the amount that level requires.</summary>
	public List<double> amounts;
	public string externalId;
	public double externalAmount;
}

/// <summary>
/// The achievements (Resources/Achievements), indexed by AchievmentType.
/// </summary>
public class AchievmentsContainer : ScriptableObject
{
	public List<AchievmentData> achievments;

	static AchievmentsContainer instance;
	/// <summary>
	/// The Unity bool check reloads the asset if the cached one is missing or destroyed.
	/// </summary>
	public static AchievmentsContainer Instance => instance ? instance : instance = Resources.Load<AchievmentsContainer>("Achievements");

	public AchievmentData Get(int id) => achievments[id];

	public int GetAchievmentsCount() => achievments.Count;

	/// <summary>
	/// The number of required amounts is the number of levels.
	/// </summary>
	public int GetMaxLevel(int id) => achievments[id].amounts.Count;
}
