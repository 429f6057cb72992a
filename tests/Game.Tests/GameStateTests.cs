/*
 * Tests for gameplay components: skills, opponents and their models, the map, light, garage, start
 * music and sprite lookup. Each test builds only the components it needs with Make, wires private
 * fields with Set, advances time with Engine.Frame or Engine.Run, and then checks fields,
 * PlayerPrefs keys and the animation names recorded on Animator.played. Two tests go through
 * StartGame instead and check the state the game scene leaves after its first frame.
 */
using System.Collections;
using System.Linq;
using MIVEFEN.Localization;
using UnityEngine;
using Xunit;

public class GameStateTests : EngineTest
{
	/// <summary>
	/// A skill whose action coroutine ends at once. Activating it shows what SkillBase does over
	/// the active period, such as the map's skill particles, with no effect of the skill's own.
	/// </summary>
	class IdleSkill : SkillBase
	{
		protected override IEnumerator ActionCoroutine()
		{
			yield break;
		}
	}

	/// <summary>
	/// The GameController is made before the opponents are built, and only the first opponent of
	/// the set is returned.
	/// </summary>
	static OpponentController MakeOpponents()
	{
		Make<GameController>();
		return GameScenes.Opponents().opponents[0];
	}

	/// <summary>
	/// Traced numbers: the opponent starts at health 10, and a bonus of 4 takes it to 6 within 0.9
	/// s. By 2.6 s it has been defeated and paid 5 soft currency, and its replacement, with gear
	/// score 20, is already at 19. After the 2.9 s duration the skill is off, and 2 s later the
	/// health has only reached 18.
	/// </summary>
	[Fact]
	public void TapSkillTapsWhileActiveAndADefeatPaysSoft()
	{
		var opponent = MakeOpponents();
		var skill = Make<TapSkill>();
		skill.id = SkillID.Skill_2;
		skill.bonus = 4f;
		skill.duration = 2.9f;
		// One frame lets the new components start before the gear score is worked out from the
		// upgrades, which gives the opponent its health of 10.
		Engine.Frame(0.05f);
		BasicUpgradeParametersManager.UpdateTotalGearScoreFromUpgrades();
		Assert.Equal((BigNumber)10, opponent.health);

		skill.Activate();
		Engine.Run(0.9f, 0.05f);
		Assert.Equal((BigNumber)6, opponent.health);
		Engine.Run(1.7f, 0.05f);
		Assert.Equal((BigNumber)5, PlayerAmountController.Instance.SoftAmount);
		Assert.Equal((BigNumber)20, opponent.opponent.gearScore);
		Assert.Equal((BigNumber)19, opponent.health);
		Engine.Run(2f, 0.05f);
		Assert.False(SkillsManager.GetSkillActive(SkillID.Skill_2));
		Assert.Equal((BigNumber)18, opponent.health);
	}

	/// <summary>
	/// With CurrentOpponent set to 1, the first opponent shows a Bonus model under its own
	/// transform. A tap of 1 plays Idle and then TakeDamage at time 0. A tap of 100 defeats it: Die
	/// is played and a Boss model takes over. About 1 s later the Bonus model is hidden and placed
	/// back under its variant's pool.
	/// </summary>
	[Fact]
	public void TheOpponentShowsAModelOfItsKindThatPlaysTapsAndTheDefeat()
	{
		PlayerPrefs.SetInt("CurrentOpponent", 1);
		StartGame();
		var current = OpponentsController.Instance.opponents[0];
		var bonus = current.model;
		var anim = bonus.GetComponentInChildren<Animator>();
		Assert.Equal(OpponentModelVariant.Bonus, bonus.variant);
		Assert.True(bonus.gameObject.activeSelf && bonus.transform.parent == current.transform);
		GameController.Instance.Tap(1);
		Assert.Equal(new[] { "Idle", "TakeDamage@0" }, anim.played);
		GameController.Instance.Tap(100);
		Assert.Equal("Die", anim.played.Last());
		Assert.Equal(OpponentModelVariant.Boss, current.model.variant);
		Assert.True(current.model.gameObject.activeSelf);
		Engine.Run(1.1f);
		Assert.False(bonus.gameObject.activeSelf);
		Assert.Same(OpponentsController.Instance.GetModelPool(OpponentModelVariant.Bonus).transform, bonus.transform.parent);
	}

	/// <summary>
	/// Wires every serialized field that MapController reads. The six particle systems are named
	/// after their fields, so a test can fetch each one back with Get under the same name.
	/// </summary>
	MapController MakeMap(params Sprite[] backgrounds)
	{
		var map = Make<MapController>();
		foreach (var name in new[] { "defeatParticles", "skillParticleSystem", "portalParticleSystem", "currencyExplosionParticleSystem", "softCurrencyParticleSystem", "collectCurrencyParticleSystem" })
			Set(map, name, Make<ParticleSystem>(name));
		Set(map, "defeatSound", Make<AudioSource>());
		Set(map, "backgroundRenderer", Make<SpriteRenderer>());
		Set(map, "backgroundSprites", backgrounds);
		Set(map, "opponentPoint", Make<Transform>("Point"));
		return map;
	}

	/// <summary>
	/// The stored background index picks the sprite: 1 gives "desert". An index of 2, past the two
	/// sprites, is put back into 0..1 and saved, and the renderer shows that sprite. The test then
	/// checks the map's reactions to skills, portal, rewards, opponent placement and cube variant
	/// in turn.
	/// </summary>
	[Fact]
	public void MapControllerKeepsItsBackgroundAndPlaysItsEffects()
	{
		var sprites = new[] { new Sprite { name = "city" }, new Sprite { name = "desert" } };
		PlayerPrefs.SetInt("bg_index", 1);
		var map = MakeMap(sprites);
		var cubes = Make<MapCubeMatrix>();
		Set(cubes, "meshes", new[] { new Mesh { name = "cube_city" }, new Mesh { name = "cube_lava" } });
		Set(cubes, "meshFilters", new[] { Make<MeshFilter>() });
		Set(map, "map", cubes);
		Engine.Frame(0.1f);
		Assert.Same(sprites[1], Get<SpriteRenderer>(map, "backgroundRenderer").sprite);

		PlayerPrefs.SetInt("bg_index", 2);
		var other = MakeMap(sprites);
		Engine.Frame(0.1f);
		var id = PlayerPrefs.GetInt("bg_index");
		Assert.InRange(id, 0, 1);
		Assert.Same(sprites[id], Get<SpriteRenderer>(other, "backgroundRenderer").sprite);

		// The skill particles play only while a skill is active and stop once its 1 s duration has
		// passed.
		var skill = Make<IdleSkill>();
		(skill.id, skill.duration) = (SkillID.Skill_2, 1f);
		var skillParticles = Get<ParticleSystem>(map, "skillParticleSystem");
		skill.Activate();
		Assert.True(skillParticles.isPlaying);
		Engine.Run(1.1f);
		Assert.False(skillParticles.isPlaying);

		var portal = Get<ParticleSystem>(map, "portalParticleSystem");
		// Asking for the portal twice plays it only once, and turning it off stops it.
		map.SetPortalActive(true);
		map.SetPortalActive(true);
		Assert.Equal(1, portal.playCount);
		map.SetPortalActive(false);
		Assert.False(portal.isPlaying);

		// With these arguments only the currency explosion plays, the soft-currency effect stays
		// off, and exactly one collect particle is emitted.
		map.PlayRewardParticles(false, true);
		Assert.True(Get<ParticleSystem>(map, "currencyExplosionParticleSystem").isPlaying);
		Assert.False(Get<ParticleSystem>(map, "softCurrencyParticleSystem").isPlaying);
		Assert.Equal(1, Get<ParticleSystem>(map, "collectCurrencyParticleSystem").emitted);

		var opponent = Make<OpponentController>();
		opponent.transform.localPosition = new Vector3(3f, 1f, 2f);
		// The opponent is moved under opponentPoint and its local position of (3, 1, 2) is cleared
		// to zero.
		map.SetOpponent(opponent);
		Assert.Same(Get<Transform>(map, "opponentPoint"), opponent.transform.parent);
		Assert.Equal(Vector3.zero, opponent.transform.localPosition);

		// The variant name is given without the "cube_" prefix that the mesh names carry.
		map.SetVariant("lava");
		Assert.Equal("cube_lava", Get<MeshFilter[]>(cubes, "meshFilters")[0].mesh.name);
	}

	/// <summary>
	/// The sun's rotation is looked up by car and by camera frame. Car 2 uses entry 1:
	/// rotationsBack[1] = (30, 60, 0) for frame 0 and rotationsFront[1] = (45, 120, 0) for frame 1.
	/// Car 3 would need entry 2, which neither two-entry list has, so the sun keeps its last
	/// rotation.
	/// </summary>
	[Fact]
	public void LightControllerTurnsTheSunForTheCurrentCarAndView()
	{
		var cameras = Make<CameraManager>();
		var light = Make<LightController>();
		light.rotationsBack = new System.Collections.Generic.List<Vector3> { new Vector3(10f, 20f, 0f), new Vector3(30f, 60f, 0f) };
		light.rotationsFront = new System.Collections.Generic.List<Vector3> { new Vector3(15f, 200f, 0f), new Vector3(45f, 120f, 0f) };
		var sun = Make<Transform>("Sun");
		PlayerPrefs.SetInt("CurrentCar", 2);

		light.Init(sun);
		Assert.True((sun.localEulerAngles - new Vector3(30f, 60f, 0f)).magnitude < 1e-3f);
		cameras.activeFrame = 1;
		light.setLightRotation();
		Assert.True((sun.localEulerAngles - new Vector3(45f, 120f, 0f)).magnitude < 1e-3f);
		PlayerPrefs.SetInt("CurrentCar", 3);
		cameras.activeFrame = 0;
		light.setLightRotation();
		Assert.True((sun.localEulerAngles - new Vector3(45f, 120f, 0f)).magnitude < 1e-3f);
	}

	/// <summary>
	/// Pressing the collider hides its trophy and counts it, so the Trophies key reads 1.
	/// </summary>
	[Fact]
	public void TrophyColliderCollectsTheTrophy()
	{
		var trophy = Make<Trophy>();
		var collider = Make<TrophyCollider>();
		Set(collider, "control", trophy);
		collider.Pressed();
		Assert.False(trophy.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefsController.GetInt("Trophies"));
	}

	/// <summary>
	/// Traced yaw: a rotationSpeed of 10 turns the camera 10° in 1 s of idle time. TouchDown stops
	/// the spin, so 1 s later the yaw is still 10. A 40 px drag along x at a sensitivity of 0.5
	/// adds 20, giving 30. After TouchUp the spin resumes, and 0.5 s adds 5 to make 35.
	/// </summary>
	[Fact]
	public void GarageSpinsUntilTouchedTurnsByDragAndShowsTheCar()
	{
		var garage = Make<Garage>();
		garage.garageCamera = new GameObject("GarageCamera");
		garage.carHolder = new GameObject("CarHolder");
		garage.rotationSpeed = 10f;
		garage.swipeSensitivity = 0.5f;
		float Yaw() => garage.garageCamera.transform.localRotation.eulerAngles.y;

		Engine.Run(1f, 0.1f);
		Assert.Equal(10f, Yaw(), 2);
		Engine.SetMousePosition(new Vector3(100f, 50f, 0f));
		garage.TouchDown();
		Engine.Run(1f, 0.1f);
		Engine.SetMousePosition(new Vector3(140f, 80f, 0f));
		garage.TouchDrag();
		Assert.Equal(30f, Yaw(), 2);
		garage.TouchUp();
		Engine.Run(0.5f, 0.1f);
		Assert.Equal(35f, Yaw(), 2);

		var car = new GameObject("Car1");
		new GameObject("Wheel").transform.SetParent(car.transform);
		Make<GamePrefabHolder>().cars = new[] { car };
		// Setting the same car twice leaves a single clone in the holder. The clone and all its
		// children go on GARAGE_LAYER, while the prefab stays on layer 0.
		garage.SetCar("Car1");
		garage.SetCar("Car1");
		Engine.Frame(0.1f);
		var shown = Assert.Single(garage.carHolder.GetComponentsInChildren<Transform>(), t => t.name == "Car1(Clone)");
		Assert.All(shown.GetComponentsInChildren<Transform>(), t => Assert.Equal(Garage.GARAGE_LAYER, t.gameObject.layer));
		Assert.Equal(0, car.layer);
	}

	/// <summary>
	/// A MusicVolume of 50 scales the source's 0.8 to 0.4. The clip is 88200 samples at 44100 Hz,
	/// which is 2 s. The component is still there at 1.9 s and has been destroyed by 2.2 s.
	/// </summary>
	[Fact]
	public void StartMusicPlaysAtTheUsersVolumeAndGoesWhenTheClipEnds()
	{
		PlayerPrefs.SetInt("MusicVolume", 50);
		var intro = Make<StartMusicController>();
		intro.music = intro.gameObject.AddComponent<AudioSource>();
		intro.music.clip = AudioClip.Create("intro", 88200, 1, 44100, false);
		intro.music.volume = 0.8f;
		Engine.Frame(0.1f);
		Assert.True(intro.music.isPlaying);
		Assert.Equal(0.4f, intro.music.volume, 4);
		Engine.Run(1.8f, 0.1f);
		Assert.True(intro);
		Engine.Run(0.3f, 0.1f);
		Assert.False(intro);
	}

	/// <summary>
	/// Upgrade and ascend icons are looked up by type position: SteeringWheel gives icons[1],
	/// Turbocharger icons[2], and BonusWhenIdle icons[0]. Map previews are looked up by sprite
	/// name, and an unknown name such as "lava" falls back to icons[0].
	/// </summary>
	[Fact]
	public void SpriteHolderGivesIconsAndTheLanguageSheet()
	{
		var icons = new[] { new Sprite { name = "tap" }, new Sprite { name = "wheel" }, new Sprite { name = "engine" } };
		var holder = Make<SpriteHolder>();
		holder.basicUpgradeIcons = icons;
		holder.ascendIcons = icons;
		holder.mapPreviewIcons = icons;
		Assert.Same(icons[1], holder.GetBasicUpgradeIcon(BasicUpgradeType.SteeringWheel));
		Assert.Same(icons[2], holder.GetBasicUpgradeIcon(BasicUpgradeType.Turbocharger));
		Assert.Same(icons[0], holder.GetAscendIcon(AscendType.BonusWhenIdle));
		Assert.Same(icons[1], holder.GetMapPreviewIcon("wheel"));
		Assert.Same(icons[0], holder.GetMapPreviewIcon("lava"));
		Assert.Equal("header_starterpack_ascend", holder.GetLocalizedSprite(LanguageSpriteType.StarterPackAscend).name);

		// The first holder is destroyed before the language switch, and a holder made afterwards
		// returns the "_ru" header.
		Object.DestroyImmediate(holder.gameObject);
		LocalizationManager.SetLanguage("ru");
		Assert.Equal("header_starterpack_ascend_ru", Make<SpriteHolder>().GetLocalizedSprite(LanguageSpriteType.StarterPackAscend).name);
	}
}
