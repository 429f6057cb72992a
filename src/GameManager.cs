public static class GameManager
{
	/// <summary>Set once the game scene has started.</summary>
	public static bool initDone;

	/// <summary>The soft an opponent pays, with the ascend soft bonus.</summary>
	public static BigNumber RewardForOpponent(Opponent opponent) => opponent.rewardSoft + opponent.rewardSoft * AscendManager.GetSoftBonus();
}
