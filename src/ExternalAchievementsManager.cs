using UnityEngine;

/// <summary>
/// Reports achievements to the platform through the engine's Social API, each once: a report that
/// went through is remembered in PlayerPrefs.
/// </summary>
public class ExternalAchievementsManager
{
	public static ExternalAchievementsManager Instance { get; } = new ExternalAchievementsManager();

	public void UnlockAchievement(AchievmentType type)
	{
		string key = "ExternalAchievement_" + (int)type;
		if (!PlayerPrefsController.GetBool(key, false))
			Social.ReportProgress(AchievmentsContainer.Instance.Get((int)type).externalId, 100, ok =>
			{
				if (ok)
					PlayerPrefsController.SetInt(key, 1);
			});
	}
}
