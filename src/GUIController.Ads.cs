using MIVEFEN.Rater.Standard;
using UnityEngine;

public partial class GUIController
{
	public AdOffPopup adOffPopup;
	public BlueprintAnimationController blueprintAnimation;
	public GameObject raterWindow;

	/// <summary>Opens the rater window (one for every variant): rate now or later.</summary>
	public void ShowRater(RaterWindowVariant variant)
	{
		AddToBackQueue(raterWindow);
		raterWindow.SetActive(true);
	}

	/// <summary>The player rates, and is not asked again.</summary>
	public void RateNow()
	{
		PlayerPrefsController.SetInt("ShowRater", 1);
		RateLater();
	}

	public void RateLater()
	{
		RemoveFromBakcQueue();
		raterWindow.SetActive(false);
	}
}
