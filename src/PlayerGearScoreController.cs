/// <summary>
/// The player's gear score: the parts' gear scores with their bonuses, as the upgrades feed it.
/// </summary>
public static class PlayerGearScoreController
{
	static BigNumber? upgradesGearScore;

	public static void SetUpgradesGearScore(BigNumber gearScore) => upgradesGearScore = gearScore;

	/// <summary>
	/// The total, computed from the upgrades first if nothing has fed it yet; each achievement
	/// level adds its bonus.
	/// </summary>
	public static BigNumber GetForcedTotalGearScore()
	{
		if (!upgradesGearScore.HasValue)
			BasicUpgradeParametersManager.UpdateTotalGearScoreFromUpgrades();
		return upgradesGearScore.Value * (1 + StartParametersContainer.AchievementPreformancebonus * AchievmentManager.Instance.GetLevelsSum());
	}
}
