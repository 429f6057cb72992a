/*
 * Sets up the rate-the-game prompt with delegates for the session number, the win-stage count
 * (given twice), the constant 10, a show check and a show action. Once the ShowRater preference is
 * true, the prompt is never shown.
 */
using MIVEFEN.Rater.Standard;
using MIVEFEN.Localization;

public class StandardRater : StandardRaterBase<StandardRater>
{
    public int winStages;

    public override void Init()
    {
        winStages = 1;
        Init(() => { return AdRewardController.Instance.GetSessionNumber(); },
             () => { return winStages; },
             () => { return winStages; },
             () => { return 10; },
             () => { return CanShowRaterWindow(); },
             () => { ShowRaterWindow(); });
    }

    private bool CanShowRaterWindow()
    {
        if (PlayerPrefsController.GetBool("ShowRater", false))
        {
            return false;
        }

        return true;
    }

    private void ShowRaterWindow()
    {
        int showRaterCount = PlayerPrefsController.GetInt("ShowRaterCount", 0);
        showRaterCount++;
        PlayerPrefsController.SetInt("ShowRaterCount", showRaterCount);

        // Resets the win-stage count to 1, the same value Init starts from.
        winStages = 1;

        GUIController.instance.ShowRater(RaterWindowVariant);
    }
}
