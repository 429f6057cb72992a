using System;

/// <summary>
/// The achievements' levels.
/// </summary>
public class AchievmentManager
{
	public static event Action onAchievementsChanged;
}
