using MIVEFEN.Localization;
using UnityEngine;

public interface IClose
{
	void Close();
}

/// <summary>
/// The menu button that opens the starter packs; its particles draw the eye to it.
/// </summary>
public class StarterPackButton : MonoBehaviour
{
	public GameObject particles;

	public void ActiveParticles(bool active)
	{
		particles.SetActive(active);
	}
}

/// <summary>
/// The menu button that opens the tournament; its particles draw the eye to it.
/// </summary>
public class TournamentButton : MonoBehaviour
{
	public GameObject particles;

	public void SetParticleActive(bool active)
	{
		particles.SetActive(active);
	}

	/// <summary>The button's press: opens the running tournament, or tells that the server could not be reached.</summary>
	public void OpenTournament()
	{
		TournamentManager.GetActiveTournament(tournament =>
		{
			if (tournament != null)
				GUIController.instance.activeTournamentPopup.Show(tournament, tournament.timeToEnd ?? 0f);
			else
				GUIController.instance.failPopup.Show(LocalizationManager.GetText("connection_toserver_fail"), "OK", null);
		});
	}
}
