using System;
using AdNetwork;
using MIVEFEN.Ads;

/// <summary>
/// The game's rewarded videos. videoAds counts the watched ones toward the bonus of every fifth.
/// </summary>
public class AdManager : AdManagerBase<AdManager>
{
	public static int videoAds;

	/// <summary>Raised first when a video closes, with whether it was watched.</summary>
	public static event Action<bool> SpecialReward;

	public event Action<bool> RewardedVideoClosedEvent;

	RewardedVideoAds ads;

	public override void Init()
	{
		videoAds = PlayerPrefsController.GetInt("RewardedAdCount");
		ads = new RewardedVideoAds(Closed);
	}

	public bool IsRewardedVideoCached() => ads != null && ads.IsCached;

	public void TryShowRewardedVideo()
	{
		if (IsRewardedVideoCached())
			ads.Show();
	}

	void Closed(bool watched)
	{
		SpecialReward?.Invoke(watched);
		RewardedVideoClosedEvent?.Invoke(watched);
	}
}
