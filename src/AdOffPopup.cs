/*
 * Offline-earnings version of the ad popup. SetReward works out the offline soft amount. The
 * player either takes that amount as it is through Collect or Close, or watches a video through
 * Reward to get double plus 3 Collect.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdOffPopup : AdPopup, IClose
{
	public bool rewardAdd = false;
	public BigNumber rewardCash;

	/// <summary>
	/// The special reward is subscribed before the video starts. Reward unsubscribes itself when
	/// the event fires, and Close when no video came.
	/// </summary>
	public override void ShowAd()
	{
		// Removing first keeps repeated taps from registering Reward twice.
		AdManager.SpecialReward -= Reward;
		AdManager.SpecialReward += Reward;
		GameController.Instance.offlineAds = true;
		base.ShowAd();
	}

	public void Collect()
	{
		PlayerAmountController.Instance.forceUpdate = true;
		PlayerAmountController.Instance.SoftAmount = PlayerAmountController.Instance.SoftAmount + rewardCash;
		// Calling base.Close skips this class's Close, which would add rewardCash a second time.
		base.Close();
	}

	public override void Close()
	{
		// rewardAdd stops a second payout after Reward has paid double; 500 offline soft gives
		// 1000 from the video and nothing here.
		if (!rewardAdd)
		{
			PlayerAmountController.Instance.forceUpdate = true;
			PlayerAmountController.Instance.SoftAmount = PlayerAmountController.Instance.SoftAmount + rewardCash;
		}
		AdManager.SpecialReward -= Reward;
		base.Close();
	}

	protected override void SetReward()
	{
		rewardAdd = false;
		rewardCash = AddSoftFromOff.GetOfflineSoft();
		rewardText.SetText("+" + rewardCash.GetAmount());
	}

	void Reward(bool watched)
	{
		AdManager.SpecialReward -= Reward;
		if (watched)
		{
			PlayerAmountController.Instance.CollectAmount += 3;
			PlayerAmountController.Instance.forceUpdate = true;
			PlayerAmountController.Instance.SoftAmount = PlayerAmountController.Instance.SoftAmount + rewardCash*2;
			rewardAdd = true;
		}
	}
}
