/*
 * Applies a reward to PlayerAmountController according to its type, or activates a skill for the
 * two skill types.
 */
using System;

public enum RewardType
{
	Soft,
	Hard,
	Collect,
	Skill5,
	Skill1
}

/// <summary>A reward: soft counts opponent rewards, premium and collect count currency.</summary>
[Serializable]
public class RewardData
{
	public RewardType type;
	public int amount;
}

/// <summary>
/// The reward of a watched video, and the game's session count.
/// </summary>
public class AdRewardController
{
	public static AdRewardController Instance { get; } = new AdRewardController();

	/// <summary>
	/// The default reward is ten opponent rewards of soft currency.
	/// </summary>
	public RewardData currentReward = new RewardData { type = RewardType.Soft, amount = 10 };

	public int GetSessionNumber() => PlayerPrefsController.GetInt("SessionNumber");

	public void AddReward(RewardData reward)
	{
		var amounts = PlayerAmountController.Instance;
		// Set before any amount changes.
		amounts.forceUpdate = true;
		switch (reward.type)
		{
			case RewardType.Soft:
				// Falls back from the current opponent to the last defeated one, then to the first
				// opponent of the current stage.
				var opponent = StagesManager.LoadCurrentOpponent() ?? StagesManager.GetLastDefeatedOpponent() ?? StagesManager.LoadCurrentStage().opponents[0];
				// An amount of 10 adds ten times that opponent's reward.
				amounts.SoftAmount += GameManager.RewardForOpponent(opponent) * reward.amount;
				break;
			case RewardType.Hard:
				amounts.PremiumAmount += reward.amount;
				break;
			case RewardType.Collect:
				amounts.CollectAmount += reward.amount;
				break;
			// Covers both skill types: Skill5 activates Skill_5, and anything else reaching here
			// activates Skill_1.
			default:
				SkillsManager.ActivateSkill(reward.type == RewardType.Skill5 ? SkillID.Skill_5 : SkillID.Skill_1);
				break;
		}
	}
}
