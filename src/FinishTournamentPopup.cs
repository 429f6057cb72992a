using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown once the prize is collected: the player's place (shown from 1) and the prize.
/// </summary>
public class FinishTournamentPopup : MonoBehaviour, IClose
{
	public Text place;
	public TournamentRewardView reward;

	public void Show(int position, Reward reward)
	{
		place.text = (position + 1).ToString();
		this.reward.SetReward(reward);
		gameObject.SetActive(true);
	}

	public void Close() => gameObject.SetActive(false);
}
