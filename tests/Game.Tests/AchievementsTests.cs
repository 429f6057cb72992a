/*
 * Builds a small scene around the achievements pane and drives it through Init, Show, Close,
 * CollectAll, a row's Collect and HidingParticles. Each test seeds saved progress through
 * PlayerPrefs first and advances time with Engine.Run. MakePane adds the singletons the pane
 * reads, then creates the pane and its row template, and calls Init last. The Platform double
 * records every achievement id reported through Social.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIVEFEN.Localization;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class AchievementsTests : EngineTest
{
	static readonly Type[] Views = { typeof(LocalizedLabel), typeof(LockerController) };
	Sprite grey, orange;

	AchievmentPaneController MakePane()
	{
		// The holder's two button sprites are fresh objects that are also kept in grey and orange,
		// so tests can compare the collect-all button's sprite by reference.
		var holder = Make<SpriteHolder>();
		(grey, orange) = (holder.grayButtonSprite, holder.orangeButtonSprite) = (new Sprite(), new Sprite());
		Scene.Add<GUIController>("GUI").enabled = false;
		Scene.Add<MainCam>("Cam");
		Scene.Add<MenuPanel>("Menu", null, Views);
		Make<ProgressBarController>();
		Make<GameController>();
		var pane = Scene.Add<AchievmentPaneController>("Pane", null, Views);
		// The row object becomes the template the pane builds its rows from, so it has to be set
		// before Init.
		pane.achievmentPrefab = Scene.Add<AchievmentItem>("Row", Scene.Prefabs(), Views).gameObject;
		pane.Init();
		return pane;
	}

	/// <summary>
	/// Reads the pane's field by the name items, so renaming that field breaks these tests.
	/// </summary>
	static List<AchievmentItem> Items(AchievmentPaneController pane) => Get<List<AchievmentItem>>(pane, "items");

	static string Text(Component label) => label.GetComponentInChildren<Text>().text;

	static int Level(AchievmentType type) => AchievmentManager.Instance.GetLevel((int)type);

	/// <summary>
	/// A signed-in social platform that succeeds at once and records each reported id in order.
	/// </summary>
	class Platform : ISocialPlatform, ILocalUser
	{
		public readonly List<string> reported = new List<string>();
		public ILocalUser localUser => this;
		public bool authenticated => true;
		public void Authenticate(Action<bool, string> done) => done(true, null);
		public void ReportProgress(string id, double progress, Action<bool> done)
		{
			reported.Add(id);
			done(true);
		}
	}

	[Fact]
	public void InitBuildsEnabledRowsWithTheirRequirements()
	{
		// Saved level 1 for achievement 3 lights the first of that row's three stars.
		PlayerPrefs.SetInt("Achievment_3", 1);
		var items = Items(MakePane());
		Assert.Equal(12, items.Count);
		Assert.DoesNotContain(items, i => i.id == (int)AchievmentType.UniqueCard);
		Assert.IsType<TrophyAchievement>(items[9].achieType);
		Assert.Equal("Beat 10 opponents", Text(items[2].description));
		Assert.Equal("Reach the Gold League", Text(items[3].description));
		Assert.Equal(new[] { true, false, false }, items[3].stars.Select(s => s.activeSelf));
	}

	[Fact]
	public void ShowSlidesInRefreshedAndCloseRestoresCameraAndLockers()
	{
		// Level 2 here plus the upgrade of achievement 2 below give the 3 of 35 completed and the
		// +3% bonus.
		PlayerPrefs.SetInt("Achievment_0", 2);
		var pane = MakePane();
		var platform = new Platform();
		Social.Active = platform;
		// Ten trophies, set after the platform is active, make Show report the trophy achievement.
		PlayerPrefs.SetInt("Trophies", 10);
		var lockers = MenuPanel.instance.lockerController.lockers;
		AchievmentManager.Instance.UpgradeAchievment(2);
		pane.transform.localPosition = new Vector3(0f, 100f, 0f);
		pane.Show();
		Assert.Equal("Beat 100 opponents", Text(Items(pane)[2].description));
		Assert.Equal("Completed: 3/35", pane.complited.text);
		Assert.Equal("+3%", pane.bonusValueText.text);
		Assert.Equal(new[] { "achievement_trophies" }, platform.reported);
		// The pane starts at y 100. Within 0.7 s of Show it has slid to 0, with the main camera
		// off and every locker hidden.
		Engine.Run(0.7f);
		Assert.Equal(0f, pane.transform.localPosition.y);
		Assert.False(MainCam.instance.cam.enabled);
		Assert.DoesNotContain(lockers, l => l.activeSelf);

		pane.Close();
		Assert.True(MainCam.instance.cam.enabled);
		Assert.All(lockers, l => Assert.True(l.activeSelf));
		Assert.Equal(0, GameController.Instance.FullScreenWindows);
		// Close restores the camera and the lockers at once. The pane fades out between 0.4 and
		// 0.6 s and then goes back to y 100.
		Engine.Run(0.4f);
		Assert.Equal(1f, pane.group.alpha);
		Engine.Run(0.2f);
		Assert.Equal(0f, pane.group.alpha);
		Assert.Equal(100f, pane.transform.localPosition.y);
	}

	[Fact]
	public void BackgroundPassMarksCollectableAndReportsByItemId()
	{
		var platform = new Platform();
		Social.Active = platform;
		var pane = MakePane();
		var notification = GUIController.instance.achievementsNotification;
		Engine.Run(0.6f);
		Assert.Same(grey, pane.collectAllButton.image.sprite);
		Assert.False(notification.activeSelf);

		PlayerPrefs.SetInt("Taps", 100);
		PlayerPrefs.SetInt("Trophies", 10);
		// The background pass that picks up the new counts comes between 0.3 and 1.4 s later. It
		// shows the notification, turns the button orange and reports only the trophy id.
		Engine.Run(0.3f);
		Assert.False(notification.activeSelf);
		Engine.Run(1.1f);
		Assert.True(notification.activeSelf);
		Assert.Same(orange, pane.collectAllButton.image.sprite);
		Engine.Run(1.5f);
		Assert.Equal(new[] { "achievement_trophies" }, platform.reported);
	}

	[Fact]
	public void CollectAllUpgradesUpToTheMaxAndRaisesPerformance()
	{
		// CollectAll raises Tap to 3 and the other two to 2. Those 7 levels give the 7% rise in
		// the forced gear score, matching the +3% for 3 levels above.
		PlayerPrefs.SetInt("Taps", 100000);
		PlayerPrefs.SetInt("OpponentsDefeated", 150);
		PlayerPrefs.SetInt("Cars", 9);
		var pane = MakePane();
		var before = (double)PlayerGearScoreController.GetForcedTotalGearScore();
		pane.CollectAll();
		Assert.Equal((3, 2, 2), (Level(AchievmentType.Tap), Level(AchievmentType.NormalOpponent), Level(AchievmentType.Cars)));
		Assert.True(Items(pane)[4].upgradeEffect.activeSelf);
		Assert.Equal(before * 1.07, (double)PlayerGearScoreController.GetForcedTotalGearScore(), 5);
	}

	[Fact]
	public void CollectButtonUpgradesItsRowOnlyWhenCollectable()
	{
		PlayerPrefs.SetInt("Trophies", 10);
		StartGame();
		var pane = GUIController.instance.achievmentPane;
		pane.Show();
		var row = Items(pane).Single(i => i.id == (int)AchievmentType.Trophy);
		// Ten trophies allow two levels: the first two Collect calls each raise the level, and the
		// third leaves it at 2.
		foreach (var level in new[] { 1, 2, 2 })
		{
			row.Collect();
			Assert.Equal(level, Level(AchievmentType.Trophy));
			Assert.Equal($"Completed: {level}/35", pane.complited.text);
		}
		Assert.True(row.upgradeEffect.activeSelf);
	}

	[Fact]
	public void HidingParticlesTurnsOffTheGlowOfRowsScrolledPast()
	{
		PlayerPrefs.SetInt("Taps", 100);
		PlayerPrefs.SetInt("OpponentsDefeated", 10);
		PlayerPrefs.SetInt("Trophies", 1);
		var pane = MakePane();
		var items = Items(pane);
		// Scrolling further turns more glows off: row 4 still glows at offset 320 but not at 550.
		foreach (var (y, glowing) in new[] { (320f, new[] { 4, 9 }), (550f, new[] { 9 }) })
		{
			pane.achievmentsParent.anchoredPosition = new Vector2(0f, y);
			pane.HidingParticles();
			Assert.Equal(glowing, Enumerable.Range(0, items.Count).Where(i => items[i].fullBarAnim.activeSelf));
		}
	}
}
