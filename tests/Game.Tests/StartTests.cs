/*
 * Follows the start from the loader scene until the game scene is active, checking tips, progress
 * and the sign-ins and settings the loading leaves behind.
 */
using System.Collections.Generic;
using System.Linq;
using MIVEFEN.Localization;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : EngineTest
{
	/// <summary>
	/// Frames of 3 s each record every change of tip and bar. The bar reads 1, then 0, 0.3, 0.6 and
	/// 0.9. On arrival the rewarded video is cached, the screen never sleeps, the session number is
	/// 1, both sign-ins are done and CanAutoLogGPS is 1.
	/// </summary>
	[Fact]
	public void LoaderBringsUpTheGameSceneShowingTipsAndProgress()
	{
		LoaderManager loader = null;
		Engine.RegisterScene("LoaderScene", () => loader = GameScenes.Loader());
		Engine.RegisterScene("GameScene", GameScenes.Game);
		SceneManager.LoadScene("LoaderScene");
		Engine.Frame(0.1f);
		Engine.Frame(0.1f);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Assert.Contains("music [playing intro at 1]", Engine.Dump());

		var tips = new List<string>();
		var bars = new List<float>();
		while (Engine.ActiveScene != "GameScene")
		{
			Assert.True(MainLoaderSplash.instance);
			Engine.Frame(3f);
			if (loader && loader.infoText.Display.text != tips.LastOrDefault())
				tips.Add(loader.infoText.Display.text);
			if (loader && loader.loadingBar.localScale.x != bars.LastOrDefault())
				bars.Add(loader.loadingBar.localScale.x);
		}
		Assert.Equal(new[] { "", "loader_var1_1", "loader_var1_2", "loader_var1_3", "loader_var2_1", "loader_var2_2" }.Select(k => k == "" ? k : LocalizationManager.GetText(k)), tips);
		Assert.Equal(new[] { 1f, 0f, 0.3f, 0.6f, 0.9f }, bars);
		Assert.True(AdManager.Instance.IsRewardedVideoCached());
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(1, PlayerPrefs.GetInt("SessionNumber"));
		Assert.True(PlayFabAuthentication.LoggedIn);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(1, PlayerPrefs.GetInt("CanAutoLogGPS"));

		// Loaded: the loader is gone; the music ended with its clip, the splash with the game's start.
		Assert.False(loader);
		Assert.DoesNotContain("StartMusic", Engine.Dump());
		Assert.True(GameManager.initDone);
		Assert.False(MainLoaderSplash.instance);
		// initDone is static and set by the start, so it is cleared here for the tests that
		// follow.
		GameManager.initDone = false;
	}
}
