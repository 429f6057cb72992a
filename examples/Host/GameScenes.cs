/*
 * Builds the objects of the loader and game scenes through Scene.Add, which makes each object,
 * runs the optional preset on it and then fills its still-null fields. Passing Views lets Wire
 * create child objects for fields of those game types; fields of other game types stay null unless
 * a preset or a later assignment sets them. Templates (cars, upgrade row, achievement row,
 * blueprint, racer) are made under an inactive Prefabs holder so they stay inactive. After
 * building, Game hides the popups and windows.
 */
using System;
using System.Collections.Generic;
using MIVEFEN.Localization;
using UnityEngine;

/// <summary>
/// What the engine would load from the game's two scenes: the objects with their fields wired as
/// the scenes wire them, on blank placeholder art.
/// </summary>
public static class GameScenes
{
	/// <summary>Text, label and row types that a scene places inside the windows that show them.</summary>
	static readonly Type[] Views =
	{
		typeof(LocalizedLabel), typeof(TextManager), typeof(ColorfulText), typeof(MilestoneIconsController), typeof(MilestoneIconController),
		typeof(StarterPackButton), typeof(TournamentButton), typeof(FailPopup), typeof(RewardsPanePopup), typeof(FinishTournamentPopup),
		typeof(TournamentRewardView), typeof(FriendElement), typeof(MenuAnimTournamentRaceScript), typeof(MenuAnimPrefabTournamentRaceTunelScript),
		typeof(AdOffPopup), typeof(BlueprintAnimationController), typeof(MapCubeMatrix), typeof(OpponentController), typeof(LockerController),
		typeof(IAPManager), typeof(OptionsPane), typeof(NoInternetPopup), typeof(StarterPackBonusView), typeof(PerkBonusView), typeof(CarBonusView),
		typeof(StarterpackCarAnimationController), typeof(CarStarterPackWindowController), typeof(CurrencyPremiumCollectStarterPackWindowController),
		typeof(DoubleStarterPackController), typeof(MixedCollectStarterPackWindowController), typeof(AscendMixedStarterPackWindowController)
	};

	public static LoaderManager Loader()
	{
		// Views is passed so the loader's fields of those types get child objects.
		var loader = Scene.Add<LoaderManager>("Loader", null, Views);
		// Added directly rather than through Add, so Wire never fills this component's fields.
		loader.gameObject.AddComponent<LoaderController>();
		Scene.Add<MainLoaderSplash>("Splash");
		// 4 * 44100 samples per channel at 44100 Hz is a four-second stereo clip.
		Scene.Add<StartMusicController>("StartMusic").music.clip = AudioClip.Create("intro", 4 * 44100, 2, 44100, false);
		return loader;
	}

	public static void Game()
	{
		// One inactive holder shared by the car, upgrade-row, achievement-row and blueprint
		// templates; Opponents makes its own.
		var prefabs = Scene.Prefabs();
		Scene.Add<SpriteHolder>("SpriteHolder");
		Scene.Add<GameController>("GameController", null, Views);
		// The preset runs before Wire, and Wire fills only null fields, so the sun set here is
		// kept.
		var cameras = Scene.Add<CameraManager>("CameraManager", null, c => c.sun = new GameObject("Sun").transform);
		Scene.Add<MainCam>("MainCamera");
		Scene.Add<SceneCameraHolder>("SceneCameras");
		// The preset links both ways: the light takes the camera manager's sun, and the camera
		// manager takes this light as its lightController.
		var light = Scene.Add<LightController>("Light", null, l => (l.sun, cameras.lightController) = (cameras.sun, l));
		// Three back rotations at yaw 30, 60 and 90; the front ones below are the same offset by
		// 180 degrees.
		light.rotationsBack = new List<Vector3> { new Vector3(40f, 30f, 0f), new Vector3(45f, 60f, 0f), new Vector3(50f, 90f, 0f) };
		light.rotationsFront = new List<Vector3> { new Vector3(40f, 210f, 0f), new Vector3(45f, 240f, 0f), new Vector3(50f, 270f, 0f) };
		var map = Scene.Add<MapController>("Map", null, Views);
		// Overwrites the map matrix's meshes field after wiring with two named meshes.
		Scene.Set(map.GetComponentInChildren<MapCubeMatrix>(), "meshes", new[] { new Mesh { name = "cube_city" }, new Mesh { name = "cube_desert" } });
		var trophy = Scene.Add<Trophy>("Trophy", map);
		// TrophyCollider is added directly, not through Add, so its control field is set by hand.
		Scene.Set(trophy.gameObject.AddComponent<TrophyCollider>(), "control", trophy);
		Opponents();
		var tapSkill = Scene.Add<TapSkill>("TapSkill");
		(tapSkill.id, tapSkill.bonus, tapSkill.duration) = (SkillID.Skill_2, 4f, 10f);

		// Car1 to Car3, each a template under the inactive holder.
		var cars = new GameObject[3];
		for (var i = 0; i < cars.Length; i++)
			cars[i] = Scene.Add<Transform>("Car" + (i + 1), prefabs).gameObject;
		Scene.Add<GamePrefabHolder>("GamePrefabs").cars = cars;
		var garage = Scene.Add<Garage>("Garage");
		(garage.rotationSpeed, garage.swipeSensitivity) = (10f, 0.5f);

		var gui = Scene.Add<GUIController>("GUI", null, Views);
		Scene.Add<BlockRaycaster>("BlockRaycaster", gui);
		// The row's milestone colours are set first and then copied to the info window's
		// milestones, so both show the same colours.
		var row = Scene.Add<BasicUpgradeItem>("UpgradeRow", prefabs, Views);
		(row.milestoneIconsController.milestoneColor, row.milestoneIconsController.milestoneGray) = (Color.white, new Color(0.5f, 0.5f, 0.5f));
		(gui.upgradeInfoMilestones.milestoneColor, gui.upgradeInfoMilestones.milestoneGray) = (row.milestoneIconsController.milestoneColor, row.milestoneIconsController.milestoneGray);
		// Parenting the milestones under the info window means hiding that window at the end also
		// hides them.
		gui.upgradeInfoMilestones.transform.SetParent(gui.upgradeInfoWindow.transform, false);
		row.upgradeAnimation.clip = new AnimationClip { name = "Unlock_Ugrade_Press" };
		// Setting the prefab in the preset keeps Wire from making a child in its place.
		Scene.Add<BasicUpgradeItemsController>("Upgrades", gui, u => u.prefabBasicUpgradeItem = row.gameObject, Views).UpgradeMultiplierInfo.localizationId = "basicupgrades_multiplier_x1";
		var achievementRow = Scene.Add<AchievmentItem>("AchievementRow", prefabs, Views);
		// Starts hidden; the row's PlayAnim shows it for one second.
		achievementRow.upgradeEffect.SetActive(false);
		gui.achievmentPane = Scene.Add<AchievmentPaneController>("Achievements", gui, a => a.achievmentPrefab = achievementRow.gameObject, Views);
		(gui.achievmentPane.group.alpha, gui.achievmentPane.group.interactable, gui.achievmentPane.group.blocksRaycasts) = (0f, false, false);
		gui.achievmentPane.descriptionText.localizationId = "achievments_description";
		Scene.Add<MenuPanel>("MenuPanel", gui, Views);
		Scene.Add<ProgressBarController>("ProgressBar", gui);
		var adPopup = Scene.Add<AdPopup>("AdPopup", gui, a => a.progressBarMaxSize = 400f, Views);
		// Relies on Wire having made a LocalizedLabel child named after the popup's adGroupReward
		// field.
		Array.Find(adPopup.GetComponentsInChildren<LocalizedLabel>(), l => l.name == "adGroupReward").localizationId = "ads_group_reward";
		adPopup.gameObject.SetActive(false);
		// new int[5] only gives the count: five FriendElement rows are made under the popup, each
		// wired with Views.
		gui.activeTournamentPopup = Scene.Add<ActiveTournamentPopup>("TournamentPopup", gui, t => t.leaderboardPlayers = Array.ConvertAll(new int[5], i => Scene.Add<FriendElement>("Player", t, Views)), Views);
		gui.activeTournamentPopup.gameObject.SetActive(false);
		var blueprint = Scene.Add<BlueprintAnimationController>("BlueprintPopup", prefabs, Views);
		blueprint.anim.clip = new AnimationClip { name = "blueprint", length = 2f };
		Scene.Add<BlueprintAnimationContainer>("Blueprints", gui, b => b.blueprintPrefab = blueprint.gameObject);
		Scene.Add<StandardRater>("Rater");
		Scene.Add<GlobalRenderTexture>("RenderTextures");
		var packs = Scene.Add<StarterPackControler>("StarterPacks", gui, Views);
		// The double pack's controller is pointed back at the starter-pack controller that holds
		// it.
		packs.doubleStarterPackController.controller = packs;
		// The windows are hidden; the double pack's halves stay on inside it.
		foreach (var window in new StarterPackWindowController[] { packs.carStarterPackWindowController, packs.currencyPremiumCollectStarterPackWindowController, packs.doubleStarterPackController })
			window.gameObject.SetActive(false);

		// These popups are hidden once everything is wired.
		foreach (var window in new Component[] { gui.adOffPopup, gui.failPopup, gui.rewardsPanePopup, gui.finishTournamentPopup, gui.blueprintAnimation, gui.noInternetPopup })
			window.gameObject.SetActive(false);
		foreach (var window in new[] { gui.upgradeInfoWindow, gui.raterWindow })
			window.SetActive(false);
	}

	/// <summary>The opponents with their model pools, one of each variant, that the start fills with the opponent model prefabs.</summary>
	public static OpponentsController Opponents()
	{
		// The racer template gets its own inactive holder.
		var model = Scene.Add<OpponentModel>("Racer", Scene.Prefabs());
		// Inactive children are included, and each renderer gets its own new material using the
		// Outlined shader.
		foreach (var body in model.GetComponentsInChildren<Renderer>(true))
			body.sharedMaterial = new Material(Shader.Find("Outlined"));
		return Scene.Add<OpponentsController>("Opponents", null, o =>
		{
			// One pool per OpponentModelVariant value, named "<variant>Models" and parented to the
			// controller; each pool's variant is set in its preset.
			o.modelPools = Array.ConvertAll((OpponentModelVariant[])Enum.GetValues(typeof(OpponentModelVariant)), v => Scene.Add<OpponentModelPool>(v + "Models", o, p => p.variant = v));
			o.modelPrefabs = new List<GameObject> { model.gameObject };
		}, Views);
	}
}
