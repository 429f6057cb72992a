using System.Collections.Generic;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

/// <summary>
/// Lists a tournament's prizes, a row each; rows without a prize are hidden.
/// </summary>
public class RewardsPanePopup : MonoBehaviour, IClose
{
	public TournamentRewardView[] rows;

	public void Show(List<Reward> rewards)
	{
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i].gameObject.SetActive(i < rewards.Count);
			if (i < rewards.Count)
				rows[i].SetReward(rewards[i]);
		}
		gameObject.SetActive(true);
	}

	public void Close() => gameObject.SetActive(false);
}
