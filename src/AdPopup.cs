/*
 * Rewarded-video popup. Show puts it on the back queue, blurs the screen, and fills the progress
 * bar and reward preview. ShowAd then plays a video, and AfterRewardedVideo pays
 * AdRewardController's current reward. Every fifth watched video resets the shared
 * AdManager.videoAds counter and grants a random car blueprint with its animation; the counter is
 * then saved to player prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using MIVEFEN.Ads;
using MIVEFEN.Core;
using MIVEFEN.Localization;

public class AdPopup : MonoBehaviour, IClose
{
	public float progressBarMaxSize;
	public RectTransform progressBar;
	public Text progressBarText;

	public Image skillIcon = null;
	public Image cashIcon = null;

	public TextManager rewardText;

	public GameObject loadingBlend;
	[SerializeField] private GameObject blueprintGroup;
	[SerializeField] private LocalizedLabel adGroupReward;

	/// <summary>
	/// Cleared when a video starts and set again by Show, so taps while a video plays start
	/// nothing.
	/// </summary>
	private bool canTap = true;

	public void Show()
	{
		GUIController.instance.AddToBackQueue(gameObject);
		GameController.Instance.addBlurOnWindow();
		gameObject.SetActive(true);
		adGroupReward.localizationParams = new [] { StartParametersContainer.GetAdCollectorCoins().GetAmount() };
		adGroupReward.Refresh();
		SetProgressBar();
		SetReward();
		canTap = true;
		GameController.Instance.offlineAds = true;
	}

	public virtual void Close()
	{
		GUIController.instance.RemoveFromBakcQueue();
		GameController.Instance.removeBlurOnWindow();
		gameObject.SetActive(false);
	}

	public virtual void ShowAd()
	{
		StartCoroutine("AdCoroutine");
	}

	IEnumerator AdCoroutine()
	{
		if (canTap)
		{
			// In the editor the reward is granted at once, with no video.
			if (Application.isEditor)
			{
				AfterRewardedVideo(true);
			}
			else if (AdManager.Instance.IsRewardedVideoCached())
			{
				loadingBlend.SetActive(true);

				yield return new WaitForSeconds(1f);

				// Removing before adding keeps a single subscription; AfterRewardedVideo removes
				// it again.
				AdManager.Instance.RewardedVideoClosedEvent -= AfterRewardedVideo;
				AdManager.Instance.RewardedVideoClosedEvent += AfterRewardedVideo;
				canTap = false;

				AdManager.Instance.TryShowRewardedVideo();
			}
			else
			{
				// With no cached video the popup closes and no reward is given.
				Close();
			}
		}
	}

	void AfterRewardedVideo(bool watched)
	{
		AdManager.Instance.RewardedVideoClosedEvent -= AfterRewardedVideo;
		loadingBlend.SetActive(false);
		if (watched)
		{
			AdRewardController.Instance.AddReward(AdRewardController.Instance.currentReward);
			AdManager.videoAds++;

			if (AdManager.videoAds >= 5)
			{
				AdManager.videoAds = 0;
				GiveAdGroupBlueprintReward();
			}

			PlayerPrefsController.SetInt("RewardedAdCount", AdManager.videoAds);
		}

		if(gameObject.activeSelf)
		{
			Close();
		}
	}

	void GiveAdGroupBlueprintReward()
	{
		int carId = CarBlueprintsController.Instance.RandomBlueprintReward();
		string carName = LocalizationManager.GetText(CarContainer.Instance.GetCar(carId).localizationId);
		GUIController.instance.blueprintAnimation.Set(carName, SpriteHolder.instance.blueprintSprite);
		GUIController.instance.blueprintAnimation.Play();
	}

	void SetProgressBar()
	{
		// With 3 videos the bar is 0.6 of progressBarMaxSize wide and reads 3/5.
		float progressBarSize = AdManager.videoAds / 5f;
		progressBar.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, progressBarMaxSize * progressBarSize);
		progressBarText.text = string.Format("{0}/5", AdManager.videoAds);
	}

	protected virtual void SetReward()
	{
		skillIcon.gameObject.SetActive(false);
		RewardData reward = AdRewardController.Instance.currentReward;
		switch (reward.type)
		{
			case RewardType.Soft:
				// Soft rewards are priced from the current opponent. If there is none, the last
				// defeated opponent is used, then the first opponent of the current stage. The
				// value is that opponent's reward times reward.amount.
				Opponent opponent = StagesManager.LoadCurrentOpponent();
				if (opponent == null)
				{
					opponent = StagesManager.GetLastDefeatedOpponent();
				}
				if (opponent == null)
				{
					Stage s = StagesManager.LoadCurrentStage();
					opponent = s.opponents[0];
				}

				BigNumber softValue = GameManager.RewardForOpponent(opponent) * reward.amount;
				rewardText.SetText(softValue.GetAmount(), IconIndex.Cash);
				cashIcon.sprite = SpriteHolder.instance.iconCash;
				break;
			case RewardType.Hard:
				rewardText.SetText(reward.amount.ToString(), IconIndex.Premium);
				cashIcon.sprite = SpriteHolder.instance.iconPremium;
				break;
			case RewardType.Collect:
				rewardText.SetText(reward.amount.ToString(), IconIndex.Collect);
				cashIcon.sprite = SpriteHolder.instance.iconCollect;
				break;
			// Skill rewards show only a title. Reward types not listed leave the earlier text and
			// icon unchanged.
			case RewardType.Skill5:
				cashIcon.sprite = SpriteHolder.instance.skillIcons[4];
				rewardText.SetText(LocalizationManager.GetText("skills_skill_bonus_title_5"));
				break;
			case RewardType.Skill1:
				cashIcon.sprite = SpriteHolder.instance.skillIcons[0];
				rewardText.SetText(LocalizationManager.GetText("skills_skill_bonus_title_1"));
				break;
		}
	}
}
