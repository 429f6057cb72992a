/*
 * Each concrete class ties an AchievmentType to a way of reading its amount: either a delegate or
 * a PlayerPrefs int under a key. CanUpgrade compares that amount with the next level's
 * requirement, but only while the saved level is below the container's maximum. CanUpgradeExternal
 * compares the amount with the data's externalAmount.
 */
using System;

/// <summary>
/// What each achievement counts; the value is its id. GrandPrix counts leagues.
/// </summary>
public enum AchievmentType
{
	/// <summary>
	/// The ordinal is the id and indexes the container's achievments list, so reordering this enum
	/// remaps the saved levels and data.
	/// </summary>
	Performance,
	CollectSoft,
	NormalOpponent,
	GrandPrix,
	Tap,
	Skill,
	Cards,
	UniqueCard,
	Ascend,
	Nitro,
	Trophy,
	Cars,
	Tournament
}

/// <summary>
/// An achievement's condition: the amount the game keeps for it against the next level's
/// requirement and the platform threshold.
/// </summary>
public abstract class Achievment
{
	readonly int id;
	/// <summary>
	/// Read on each access to Amount, so the value is never cached.
	/// </summary>
	readonly Func<BigNumber> amount;

	protected Achievment(AchievmentType type, Func<BigNumber> amount)
	{
		id = (int)type;
		this.amount = amount;
	}

	/// <summary>For a count saved under the key, the type's name by default.</summary>
	protected Achievment(AchievmentType type, string key = null) : this(type, () => PlayerPrefsController.GetInt(key ?? type.ToString()))
	{
	}

	public BigNumber Amount => amount();

	/// <summary>
	/// With amounts [10, 50] and level 1, an amount of 60 passes (1 &lt; 2 and 60 &gt;= 50); at
	/// level 2 the level check fails.
	/// </summary>
	public bool CanUpgrade() => AchievmentManager.Instance.GetLevel(id) < AchievmentsContainer.Instance.GetMaxLevel(id) && Amount >= AchievmentManager.Instance.GetAmountReq(id);

	public bool CanUpgradeExternal() => Amount >= AchievmentsContainer.Instance.Get(id).externalAmount;
}

public class PerformanceAchievment : Achievment { public PerformanceAchievment() : base(AchievmentType.Performance, PlayerGearScoreController.GetForcedTotalGearScore) { } }
/// <summary>
/// The collected soft amount is saved as a string and parsed through BigNumber's save format, with
/// "0" as the default.
/// </summary>
public class CashAchievment : Achievment { public CashAchievment() : base(AchievmentType.CollectSoft, () => new BigNumber(PlayerPrefsController.GetString("SoftCollected", "0"))) { } }
public class NormalOpponentAchievment : Achievment { public NormalOpponentAchievment() : base(AchievmentType.NormalOpponent, "OpponentsDefeated") { } }
public class TapAchevment : Achievment { public TapAchevment() : base(AchievmentType.Tap, "Taps") { } }
public class SkillAchievment : Achievment { public SkillAchievment() : base(AchievmentType.Skill, "SkillsUsed") { } }
public class CardAchievment : Achievment { public CardAchievment() : base(AchievmentType.Cards) { } }
public class UniqueCardAchievment : Achievment { public UniqueCardAchievment() : base(AchievmentType.UniqueCard) { } }
public class AscendAchievment : Achievment { public AscendAchievment() : base(AchievmentType.Ascend) { } }
public class NitroAchievment : Achievment { public NitroAchievment() : base(AchievmentType.Nitro) { } }
public class GrandPrixAchievment : Achievment { public GrandPrixAchievment() : base(AchievmentType.GrandPrix) { } }
public class TrophyAchievement : Achievment { public TrophyAchievement() : base(AchievmentType.Trophy, "Trophies") { } }
public class CarAchievement : Achievment { public CarAchievement() : base(AchievmentType.Cars) { } }
public class TournamentAchievement : Achievment { public TournamentAchievement() : base(AchievmentType.Tournament) { } }
