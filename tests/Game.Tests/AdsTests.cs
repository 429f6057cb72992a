/*
 * Tests rewarded-ad popups, offline earnings, queued blueprint popups and the rate prompt.
 * MakeGame builds the game controller, the opponents and a disabled GUI with the popup views, then
 * runs one frame. SaveOff writes a saved quit time placed the given seconds before the server
 * time. Dispose puts back the shared current reward and zeroes AdManager.videoAds, because tests
 * overwrite these static values.
 */
using System;
using System.Linq;
using MIVEFEN.Localization;
using UnityEngine;
using Xunit;

public class AdsTests : EngineTest, IDisposable
{
	static readonly Type[] Views = { typeof(TextManager), typeof(LocalizedLabel), typeof(AdOffPopup), typeof(BlueprintAnimationController) };
	/// <summary>
	/// Captured when the test is constructed, so that Dispose can restore the singleton's reward
	/// after a test replaces it.
	/// </summary>
	readonly RewardData reward = AdRewardController.Instance.currentReward;

	public new void Dispose()
	{
		AdRewardController.Instance.currentReward = reward;
		AdManager.videoAds = 0;
		base.Dispose();
	}

	static BigNumber Soft => PlayerAmountController.Instance.SoftAmount;

	static GUIController MakeGame()
	{
		Make<SpriteHolder>().iconCash = new Sprite();
		Scene.Add<GameController>("Game");
		GameScenes.Opponents();
		BasicUpgradeParametersManager.UpdateTotalGearScoreFromUpgrades();
		var gui = Scene.Add<GUIController>("GUI", null, Views);
		gui.enabled = false;
		Engine.Frame(0.1f);
		return gui;
	}

	/// <summary>
	/// Stores the server time moved back by the given seconds, followed by data unchanged. For
	/// example, SaveOff(110) records a quit 110 s ago under ApplicationOffData.
	/// </summary>
	static void SaveOff(int seconds, string key = "ApplicationOffData", string data = "|10|5") =>
		PlayerPrefs.SetString(key, PlayfabManager.Instance.ServerTime.AddSeconds(-seconds) + data);

	[Fact]
	public void AdPopupPaysTheWatchedRewardAndEveryFifthVideoABlueprint()
	{
		var gui = MakeGame();
		var popup = Scene.Add<AdPopup>("AdPopup", gui, Views);
		AdRewardController.Instance.currentReward = new RewardData { type = RewardType.Soft, amount = 2 };
		popup.Show();
		// Before AdManager.Init, ShowAd only closes the popup.
		popup.ShowAd();
		Assert.False(popup.gameObject.activeSelf);

		// With 4 ads already counted, the popup shows 4/5. The ad watched next is the fifth, so it
		// pays 10 soft, resets the count to 0 and grants a blueprint.
		PlayerPrefs.SetInt("RewardedAdCount", 4);
		AdManager.Instance.Init();
		popup.Show();
		Assert.Equal("<sprite=0>10", popup.rewardText.display.text);
		Assert.Same(SpriteHolder.instance.iconCash, popup.cashIcon.sprite);
		Assert.Equal("4/5", popup.progressBarText.text);
		popup.ShowAd();
		// The loading blend is still up at 0.9 s. By 1.1 s both it and the popup are gone.
		Engine.Run(0.9f);
		Assert.True(popup.loadingBlend.activeSelf);
		Engine.Run(0.2f);
		Assert.False(popup.loadingBlend.activeSelf || popup.gameObject.activeSelf);
		Assert.Equal((BigNumber)10, Soft);
		Assert.Equal(0, PlayerPrefs.GetInt("RewardedAdCount"));
		// Exactly one of Blueprints_1 to Blueprints_3 is set to 1, and the blueprint animation
		// must show that car's localized name.
		var id = Enumerable.Range(1, 3).Single(i => PlayerPrefs.GetInt("Blueprints_" + i) == 1);
		Assert.Equal(LocalizationManager.GetText("car_" + id + "_name"), gui.blueprintAnimation.nameText.text);
		Assert.True(gui.blueprintAnimation.anim.isPlaying);
	}

	[Fact]
	public void OfflineSoftIsSavedOnQuitAndPaidForWholeWinsOnReturn()
	{
		PlayerPrefs.SetInt("CurrentCar", 3);
		PlayerPrefs.SetInt("Ascend_BonusWhenIdle", 1);
		SaveOff(45, "CashMultiplerTime", "");
		// A quit 110 s ago pays 200 soft while MakeGame starts the game.
		SaveOff(110);
		var gui = MakeGame();
		Assert.Equal((BigNumber)200, Soft);
		// Without internet, offline soft is paid straight away: a quit 710 s ago adds 1700, taking
		// the total from 200 to 1900.
		Engine.SetInternetReachability(NetworkReachability.NotReachable);
		SaveOff(710);
		AddSoftFromOff.AddOfflineSoft();
		Assert.Equal((BigNumber)1900, Soft);
		// With ascendFlag set, nothing is paid.
		AscendManager.ascendFlag = true;
		AddSoftFromOff.AddOfflineSoft();
		Assert.Equal((BigNumber)1900, Soft);

		// With internet back, the offline popup opens instead of paying.
		Engine.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		gui.adOffPopup.gameObject.SetActive(false);
		AddSoftFromOff.AddOfflineSoft();
		Assert.True(gui.adOffPopup.gameObject.activeSelf);
		Assert.Equal((BigNumber)1900, Soft);

		PlayerPrefs.SetInt("CurrentOpponent", 2);
		OpponentsController.Instance.opponents[0].SetOpponent(StagesManager.LoadCurrentOpponent());
		// Quit writes a fresh quit time, so the time since exit stays under 2 s. The data saved
		// with it ends as asserted once opponent 2 is loaded.
		Engine.Quit();
		Assert.EndsWith("|20e0|4e0", PlayerPrefs.GetString("ApplicationOffData"));
		Assert.InRange(AddSoftFromOff.GetTimeSinceExit(), 0f, 2f);
	}

	[Fact]
	public void OfflinePopupPaysTheBaseOnceOrAfterTheAdTwiceItWithCollect()
	{
		var off = MakeGame().adOffPopup;
		AdRewardController.Instance.currentReward = new RewardData { type = RewardType.Hard, amount = 1 };
		SaveOff(105);
		off.Show();
		// Before Init, the ad closes the popup and pays only the base of 50.
		off.ShowAd();
		Assert.False(off.gameObject.activeSelf);
		Assert.Equal((BigNumber)50, Soft);
		AdManager.Instance.Init();
		off.Show();
		Assert.Equal("+50", off.rewardText.display.text);
		// Close and Collect each pay the base once: 100, then 150.
		off.Close();
		Assert.Equal((BigNumber)100, Soft);
		off.Show();
		off.Collect();
		Assert.Equal((BigNumber)150, Soft);
		off.Show();
		// After Init, the ad pays twice the base, for 250 in total. The second ShowAd adds no
		// video, since videoAds ends at 1.
		off.ShowAd();
		off.ShowAd();
		Engine.Run(1.1f);
		Assert.False(off.gameObject.activeSelf);
		Assert.Equal((BigNumber)250, Soft);
		Assert.Equal((3, 1), (PlayerAmountController.Instance.CollectAmount, AdManager.videoAds));
	}

	[Fact]
	public void BlueprintPopupsComeAtLeastOneAndAHalfSecondsApartUnderTheGuiRoot()
	{
		var gui = Scene.Add<GUIController>("GUI");
		gui.enabled = false;
		var prefab = Scene.Add<BlueprintAnimationController>("Blueprint", Scene.Prefabs());
		// The clip lasts 3 s. Popups are created under the GUI root, where Shown collects their
		// names.
		prefab.anim.clip = new AnimationClip { length = 3f };
		var container = Make<BlueprintAnimationContainer>();
		container.blueprintPrefab = prefab.gameObject;
		Engine.Frame(0.1f);
		container.AddBlueprint("A", null);
		container.AddBlueprint("B", null);
		string Shown() => string.Join(",", gui.GetComponentsInChildren<BlueprintAnimationController>().Select(p => p.nameText.text));
		// B waits until at least 1.5 s after A: only A is up at 1.5 s, and B joins within the next
		// 0.2 s while A is still showing.
		Engine.Run(1.5f, 0.1f);
		Assert.Equal("A", Shown());
		Engine.Run(0.2f, 0.1f);
		Assert.Equal("A,B", Shown());
		// After a quiet stretch, C added on its own appears within 0.2 s.
		Engine.Run(3.1f, 0.1f);
		container.AddBlueprint("C", null);
		Engine.Run(0.2f, 0.1f);
		Assert.EndsWith("C", Shown());
	}

	[Fact]
	public void RaterAsksAfterStagesWonFromTheFirstSessionAtMostTenTimesUntilRated()
	{
		var gui = MakeGame();
		// Beat saves the stage and opponent and then taps 1000. Win beats opponent 2, which the
		// asserts count as a won stage, while opponents 0 and 1 do not.
		void Beat(int opponent, int stage = 0)
		{
			PlayerPrefs.SetInt("CurrentStage", stage);
			PlayerPrefs.SetInt("CurrentOpponent", opponent);
			GameController.Instance.Tap(1000);
		}
		void Win() => Beat(2);
		int Shown() => PlayerPrefs.GetInt("ShowRaterCount");
		// Before PlayerPrefsController.Init, a win asks nothing.
		Win();
		Assert.Equal(0, Shown());
		PlayerPrefsController.Init();
		Beat(0);
		Beat(1);
		Assert.Equal(0, Shown());
		// The first win after Init shows the rater and puts it on the back queue. A win at stage 1
		// asks again, and a win over opponent 0 does not.
		Win();
		Assert.Equal(1, Shown());
		Assert.Same(gui.raterWindow, gui.backQueue.Single());
		gui.RateLater();
		Assert.False(gui.raterWindow.activeSelf);
		Beat(2, 1);
		Assert.Equal(2, Shown());
		Assert.True(gui.raterWindow.activeSelf);
		gui.RateLater();
		Beat(0, 2);
		Assert.Equal(2, Shown());
		// Twelve more wins stop the count at 10.
		for (var i = 0; i < 12; i++)
			Win();
		Assert.Equal(10, Shown());
		PlayerPrefs.SetInt("ShowRaterCount", 0);
		// After RateNow, even with the count reset to 0, a win asks nothing.
		gui.RateNow();
		Win();
		Assert.Equal(0, Shown());
	}

	[Fact]
	public void SceneAdPopupShowsTheFifthVideosCoinsAndABarGrowingWithVideos()
	{
		StartGame();
		AdManager.Instance.Init();
		AdRewardController.Instance.currentReward = new RewardData { type = RewardType.Hard, amount = 1 };
		// Matching the exact type picks the plain AdPopup rather than a subclass. Passing true
		// includes inactive popups in the search.
		var popup = Array.Find(GUIController.instance.GetComponentsInChildren<AdPopup>(true), p => p.GetType() == typeof(AdPopup));
		popup.Show();
		Assert.Equal("The fifth video: 3 coins", Get<LocalizedLabel>(popup, "adGroupReward").Display.text);
		Assert.Equal(0f, popup.progressBar.sizeDelta.x);
		popup.ShowAd();
		Engine.Run(1.1f);
		popup.Show();
		// The bar is 0 wide before any video and 80 after one watched ad.
		Assert.Equal(80f, popup.progressBar.sizeDelta.x);
	}
}
