using UnityEngine;

/// <summary>
/// The game's saved state, kept in the engine's PlayerPrefs.
/// </summary>
public static class PlayerPrefsController
{
	const string SessionKey = "SessionNumber";

	/// <summary>Runs once a game start, before the saved state is read, and counts the start.</summary>
	public static void Init()
	{
		SetInt(SessionKey, GetInt(SessionKey, 0) + 1);
	}

	public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);

	public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);

	public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);

	public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);

	public static bool GetBool(string key, bool defaultValue) => GetInt(key, defaultValue ? 1 : 0) == 1;

	public static void SaveAll() => PlayerPrefs.Save();
}
