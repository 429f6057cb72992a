public enum TutorialStep
{
	Start,
	Finish
}

/// <summary>
/// Tutorial progress as saved; this project has no tutorial screens, so a new save counts as done.
/// </summary>
public static class TutorialController
{
	public static TutorialStep GetStep() => (TutorialStep)PlayerPrefsController.GetInt("TutorialStep", (int)TutorialStep.Finish);

	public static bool GetCardTutorialFinish() => PlayerPrefsController.GetBool("CardTutorialFinish", true);
}
