/*
 * Tests for scene objects: the map cube meshes, the start's stage and sun setup, raycast blocking,
 * the loader splash, camera switching, and the pooling, hit throttling and outline fading of
 * opponent models. Each test wires private fields with Set, steps time with Engine.Frame or
 * Engine.Run, and checks the resulting meshes, enabled flags, parents and played animations.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneObjectsTests : EngineTest
{
	/// <summary>
	/// SetMesh takes a name without the "cube_" prefix, so "lava" finds "cube_lava". "desert"
	/// matches a mesh whose name is exactly that. A name that already carries the prefix, an empty
	/// name and null all fall back to meshes[0].
	/// </summary>
	[Fact]
	public void MapCubeMatrixFindsMeshesWithoutPrefixAndFallsBackToTheFirst()
	{
		var meshes = new[] { new Mesh { name = "cube_grass" }, new Mesh { name = "cube_lava" }, new Mesh { name = "desert" } };
		var filters = new[] { Make<MeshFilter>(), Make<MeshFilter>() };
		var map = Make<MapCubeMatrix>();
		Set(map, "meshes", meshes);
		Set(map, "meshFilters", filters);
		Engine.Frame(0.1f);

		map.SetMesh("lava");
		Assert.All(filters, f => Assert.Same(meshes[1], f.mesh));
		map.SetMesh("desert");
		Assert.All(filters, f => Assert.Same(meshes[2], f.mesh));
		foreach (var unknown in new[] { "cube_lava", "", null })
		{
			map.SetMesh(unknown);
			Assert.All(filters, f => Assert.Same(meshes[0], f.mesh));
		}
	}

	/// <summary>
	/// Opponent 2 starts on city cubes, with the sun at (40, 30, 0) for the first car's back view.
	/// A tap of 1000 moves the stage on to desert cubes.
	/// </summary>
	[Fact]
	public void TheStartSetsTheStagesCubesAndTurnsTheSunForCarOnesBackView()
	{
		PlayerPrefs.SetInt("CurrentOpponent", 2);
		StartGame();
		var filters = Get<MeshFilter[]>(Get<MapCubeMatrix>(MapController.instance, "map"), "meshFilters");
		Assert.All(filters, f => Assert.Equal("cube_city", f.mesh.name));
		Assert.True((CameraManager.instance.sun.localEulerAngles - new Vector3(40f, 30f, 0f)).magnitude < 1e-3f);
		GameController.Instance.Tap(1000);
		Assert.All(filters, f => Assert.Equal("cube_desert", f.mesh.name));
	}

	/// <summary>
	/// With time scale 0 the block still ends. It holds through 0.9 s of unscaled time and has
	/// lifted after 1.1 s.
	/// </summary>
	[Fact]
	public void BlockRaycasterBlocksForUnscaledSecondsEvenWhenTimeIsStopped()
	{
		var blocker = Make<BlockRaycaster>();
		blocker.raycaster = Make<GraphicRaycaster>();
		Time.timeScale = 0f;

		blocker.Block(1f);
		Assert.False(blocker.raycaster.enabled);
		Engine.Run(0.9f, 0.1f);
		Assert.False(blocker.raycaster.enabled);
		Engine.Run(0.2f, 0.1f);
		Assert.True(blocker.raycaster.enabled);
	}

	/// <summary>
	/// Loading a scene destroys the objects that were there before, but the splash stays alive and
	/// remains the instance. DestroyLoader removes the splash only at the end of the next frame.
	/// </summary>
	[Fact]
	public void MainLoaderSplashSurvivesSceneLoadsUntilDestroyed()
	{
		Engine.RegisterScene("GameScene", () => new GameObject("Game"));
		var other = new GameObject("Loader");
		var splash = Make<MainLoaderSplash>();

		SceneManager.LoadScene("GameScene");
		Engine.Frame(0.1f);
		Assert.False(other);
		Assert.True(splash);
		Assert.Same(splash, MainLoaderSplash.instance);

		splash.DestroyLoader();
		Assert.True(splash);
		Engine.Frame(0.1f);
		Assert.False(splash);
	}

	/// <summary>
	/// The menu camera becomes the active one while the main camera stays the normal one. The
	/// critical animation plays only while the normal camera is active. With the normal camera's
	/// object inactive and the menu camera off, no camera counts as active.
	/// </summary>
	[Fact]
	public void SceneCameraHolderSwitchesCamerasAndShakesOnlyTheNormalOne()
	{
		var holder = Make<SceneCameraHolder>();
		var normal = Make<Camera>("Normal");
		var menu = Make<Camera>("Menu");
		var crit = Make<Animation>();
		Set(holder, "normalCamera", normal);
		Set(holder, "menuCamera", menu);
		Set(holder, "critAnim", crit);
		Engine.Frame(0.1f);
		Assert.Same(holder, SceneCameraHolder.instance);

		holder.SwitchCamera(true);
		Assert.Same(menu, holder.GetActiveCamera());
		Assert.Same(normal, holder.GetMainCamera());
		holder.PlayCriticalAnimation();
		Assert.Empty(crit.played);

		holder.SwitchCamera(false);
		Assert.Same(normal, holder.GetActiveCamera());
		holder.PlayCriticalAnimation();
		Assert.Single(crit.played);

		normal.gameObject.SetActive(false);
		Assert.Null(holder.GetActiveCamera());
	}

	/// <summary>
	/// Builds a model with one Body renderer whose Outlined material starts white, so the test can
	/// see PrepareForShowing reset the outline. The animator and the color renderers are wired into
	/// the model's private fields.
	/// </summary>
	static OpponentModel MakeModelPrefab(string name)
	{
		var model = new GameObject(name).AddComponent<OpponentModel>();
		var body = new GameObject("Body").AddComponent<Renderer>();
		body.transform.SetParent(model.transform, false);
		body.sharedMaterial = new Material(Shader.Find("Outlined"));
		body.sharedMaterial.SetColor("_OutlineColor", Color.white);
		Set(model, "anim", model.gameObject.AddComponent<Animator>());
		Set(model, "colorRenderers", new[] { body });
		return model;
	}

	/// <summary>
	/// After preparation the outline is black. A second tap right after the first records no second
	/// TakeDamage. 0.25 s after the hit the outline is halfway from black to red, and another tap
	/// then plays. After 0.6 s more the outline is black again. Cleanup disables the animator.
	/// </summary>
	[Fact]
	public void OpponentModelThrottlesHitsAndFadesTheOutline()
	{
		var model = MakeModelPrefab("Car");
		var anim = Get<Animator>(model, "anim");
		var body = Get<Renderer[]>(model, "colorRenderers")[0];
		model.Init();
		model.PrepareForShowing();
		Assert.Equal(Color.black, body.material.GetColor("_OutlineColor"));

		model.PlayTappedAnim();
		model.PlayTappedAnim();
		Assert.Equal(new[] { "Idle", "TakeDamage@0" }, anim.played);
		Engine.Frame(0.25f);
		Assert.Equal(Color.Lerp(Color.black, Color.red, 0.5f), body.material.GetColor("_OutlineColor"));
		model.PlayTappedAnim();
		Assert.Equal(3, anim.played.Count);
		Engine.Run(0.6f, 0.1f);
		Assert.Equal(Color.black, body.material.GetColor("_OutlineColor"));

		model.Cleanup();
		Assert.False(anim.enabled);
	}

	/// <summary>
	/// Populate(prefabs, 3) cycles through the prefabs, giving A, B, A. Every copy is inactive,
	/// carries the pool's variant and points at its own Animator. Three takes empty the pool. A
	/// returned model is put back under the pool, hidden, and handed out next. One take past that
	/// builds a fresh copy from prefab 3 mod 2 = 1, which is B.
	/// </summary>
	[Fact]
	public void OpponentModelPoolCyclesPrefabsAndReusesReturnedModels()
	{
		var pool = Make<OpponentModelPool>();
		pool.variant = OpponentModelVariant.Boss;
		var prefabs = new List<GameObject> { MakeModelPrefab("A").gameObject, MakeModelPrefab("B").gameObject };
		pool.Populate(prefabs, 3);

		var spawned = pool.GetComponentsInChildren<OpponentModel>(true);
		Assert.Equal(new[] { "A(Clone)", "B(Clone)", "A(Clone)" }, spawned.Select(m => m.name));
		Assert.All(spawned, m => Assert.False(m.gameObject.activeSelf));
		Assert.All(spawned, m => Assert.Equal(OpponentModelVariant.Boss, m.variant));
		// The copy's animator is its own, not the prefab's.
		Assert.NotSame(Get<Animator>(prefabs[0].GetComponent<OpponentModel>(), "anim"), Get<Animator>(spawned[0], "anim"));
		Assert.Same(spawned[0].GetComponent<Animator>(), Get<Animator>(spawned[0], "anim"));

		var taken = Enumerable.Range(0, 3).Select(_ => pool.GetRandomModel()).ToList();
		Assert.Equal(spawned.ToHashSet(), taken.ToHashSet());
		taken[1].transform.SetParent(null);
		taken[1].SetActive(true);
		pool.ReturnModel(taken[1]);
		Assert.Same(pool.transform, taken[1].transform.parent);
		Assert.False(taken[1].gameObject.activeSelf);
		Assert.Same(taken[1], pool.GetRandomModel());

		var fresh = pool.GetRandomModel();
		Assert.DoesNotContain(fresh, spawned);
		Assert.Equal("B(Clone)", fresh.name);
	}
}
