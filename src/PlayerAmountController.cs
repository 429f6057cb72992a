using System;

/// <summary>
/// The player's currencies, saved through PlayerPrefsController.
/// </summary>
public class PlayerAmountController
{
	public static PlayerAmountController Instance { get; } = new PlayerAmountController();

	/// <summary>Set before a change that the balance display shows at once instead of counting up.</summary>
	public bool forceUpdate;

	public event Action SoftAction;

	public BigNumber SoftAmount
	{
		get { return new BigNumber(PlayerPrefsController.GetString("SoftAmount", "0")); }
		set
		{
			var gained = value - SoftAmount;
			if (gained > 0)
				PlayerPrefsController.SetString("SoftCollected", (new BigNumber(PlayerPrefsController.GetString("SoftCollected", "0")) + gained).GetSaveFormat());
			PlayerPrefsController.SetString("SoftAmount", value.GetSaveFormat());
			SoftAction?.Invoke();
		}
	}

	public int PremiumAmount
	{
		get { return PlayerPrefsController.GetInt("PremiumAmount"); }
		set { PlayerPrefsController.SetInt("PremiumAmount", value); }
	}

	public int CollectAmount
	{
		get { return PlayerPrefsController.GetInt("CollectAmount"); }
		set { PlayerPrefsController.SetInt("CollectAmount", value); }
	}
}
