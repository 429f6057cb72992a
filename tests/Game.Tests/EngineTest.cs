using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world on the engine stand-in, with its own PlayerPrefs file.
/// Tests that use GUIController only to hold windows disable it, so the game's start (its Start)
/// does not run.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected EngineTest()
	{
		var prefs = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.json");
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
		File.Delete(prefs);
		Engine.Reset();
		// The currencies are a plain singleton that outlives the world: the listeners go with it.
		Set(PlayerAmountController.Instance, "SoftAction", null);
	}

	public void Dispose() => Engine.Reset();

	/// <summary>The game's start: the game scene loaded as the loader loads it, and its first frame.</summary>
	protected static void StartGame()
	{
		Engine.RegisterScene("GameScene", GameScenes.Game);
		UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
		Engine.Frame(0.1f);
	}

	protected static T Make<T>(string name = null, Component parent = null) where T : Component
	{
		var go = new GameObject(name ?? typeof(T).Name);
		if (parent)
			go.transform.SetParent(parent.transform, false);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>Wires a field as the scene would, private [SerializeField] ones included.</summary>
	protected static void Set(object target, string field, object value) => Field(target.GetType(), field).SetValue(target, value);

	protected static T Get<T>(object target, string field) => (T)Field(target.GetType(), field).GetValue(target);

	static FieldInfo Field(Type type, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		for (var t = type; t != null; t = t.BaseType)
			if (t.GetField(name, flags) is FieldInfo f)
				return f;
		throw new MissingFieldException(type.Name, name);
	}
}
