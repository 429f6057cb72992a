/*
 * Keeps each achievement's level in PlayerPrefsController under "Achievment_" plus the id.
 * Definitions come from AchievmentsContainer, where the id is the list index. Sums count only
 * enabled achievements. UpgradeAchievment raises the level by one without any checks and then
 * raises onAchievementsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The achievements' levels, saved by id.
/// </summary>
public class AchievmentManager
{
	public static event Action onAchievementsChanged;

	public static AchievmentManager Instance { get; } = new AchievmentManager();

	static AchievmentsContainer Data => AchievmentsContainer.Instance;

	IEnumerable<int> Enabled => Enumerable.Range(0, Data.GetAchievmentsCount()).Where(IsAchievEnabled);

	public bool IsAchievEnabled(int id) => Data.Get(id).enabled;

	public int GetLevel(int id) => PlayerPrefsController.GetInt("Achievment_" + id);

	public string GetDescription(int id) => Data.Get(id).description;

	/// <summary>The next level's requirement; the last one's once every level is reached.</summary>
	public BigNumber GetAmountReq(int id) => Data.Get(id).amounts[Math.Min(GetLevel(id), Data.GetMaxLevel(id) - 1)];

	/// <summary>
	/// Disabled achievements add nothing, so their levels are left out of the total.
	/// </summary>
	public int GetLevelsSum() => Enabled.Sum(GetLevel);

	public int GetMaxLevelSum() => Enabled.Sum(Data.GetMaxLevel);

	public void UpgradeAchievment(int id)
	{
		PlayerPrefsController.SetInt("Achievment_" + id, GetLevel(id) + 1);
		onAchievementsChanged?.Invoke();
	}
}
