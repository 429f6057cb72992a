/// <summary>The tournament's windows.</summary>
public partial class GUIController
{
	public ActiveTournamentPopup activeTournamentPopup;
	/// <summary>
	/// TournamentButton shows this when the tournament lookup returns nothing.
	/// </summary>
	public FailPopup failPopup;
	public RewardsPanePopup rewardsPanePopup;
	public FinishTournamentPopup finishTournamentPopup;
}
