/*
 * Shows a running tournament. Show resets the animations, switches to a loading text, passes the
 * tournament to the base popup and requests the leaderboard; the callback fills five player slots
 * and picks the reward for the player's place. FinishTournament sends the stored position to
 * TournamentManager.CollectReward. On success it closes and opens the finish popup with the stored
 * reward; on failure the connection popup appears, and its button closes this one.
 */
using MIVEFEN.Localization;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

public class ActiveTournamentPopup : TournamentPopup
{
	public FriendElement[] leaderboardPlayers;
	public TournamentRewardView reward;
	public GameObject finishTournament, timeTextObject;

	public GameObject userList;
	public GameObject loadingText;

	public MenuAnimPrefabTournamentRaceTunelScript tunelAnim;

	public LocalizedLabel competitionDesc;

	public MenuAnimTournamentRaceScript raceAnim;

	protected override string TimeTextId
	{
		get
		{
			return "tournament_active_timer";
		}
	}

	int currentPosition;
	Reward currentReward;

	/// <summary>
	/// rewarded swaps the timer for the finish button. The competition key picks the goal text, and
	/// an unknown key gives an empty text.
	/// </summary>
	public void Show(Tournament tournament, float timeToEnd)
	{
		gameObject.SetActive(true);

		tunelAnim.activateAnim(false);
		raceAnim.activateAnim(false);

		userList.SetActive(false);
		loadingText.SetActive(true);

		Init(tournament, timeToEnd, !tournament.rewarded);
		TournamentManager.GetTournament(GetTournamentResult);
		ShowFinishTournament(tournament.rewarded);

		if (tournament.competitionKey == TournamentManager.stageKey)
		{
			competitionDesc.Refresh("tournament_active_goal_1");
		}
		else if (tournament.competitionKey == TournamentManager.softKey)
		{
			competitionDesc.Refresh("tournament_active_goal_2");
		}
		else if (tournament.competitionKey == TournamentManager.cardKey)
		{
			competitionDesc.Refresh("tournament_active_goal_3");
		}
		else
		{
			competitionDesc.RefreshExplicit(string.Empty);
		}
	}

	/// <summary>
	/// A null list counts as a failed request.
	/// </summary>
	void GetTournamentResult(System.Collections.Generic.List<UserLeaderboardData> userList)
	{
		if (userList != null)
		{
			UpdateWindow(userList);
			this.userList.SetActive(true);
			loadingText.SetActive(false);
		}
		else
		{
			loadingText.SetActive(false);
			GUIController.instance.failPopup.Show(LocalizationManager.GetText("connection_toserver_fail"), "OK", Close);
		}
	}

	/// <summary>
	/// Slots 0 to 2 always show the top three rows. If the list has more than five rows and the
	/// player is past index 4, slot 3 shows a row above the player and slot 4 the player; a player
	/// at index 9 gives rows 8 and 9. Otherwise slots 3 and 4 show rows 3 and 4. If the player is
	/// not in the list, nothing is changed.
	/// </summary>
	void UpdateWindow(System.Collections.Generic.List<UserLeaderboardData> userList)
	{
		int userIndex = userList.FindIndex(x => x.playFabId == PlayFabAuthentication.PlayFabId);
		if (userIndex >= 0)
		{
			currentPosition = userList[userIndex].position;

			for (int i = 0; i < 3 && i < userList.Count; i++)
			{
				UpdateFriendElement(i, userList[i]);
			}

			if (userList.Count > 5 && userIndex > 4)
			{
				UpdateFriendElement(3, userList[userIndex - 1]);
				if (userList[userIndex - 1].position == userList[userIndex].position)
				{
					// When the player is tied with the previous row, this searches upward for a
					// row with a different position. It stops before the top three and keeps the
					// first match it finds, the nearest one above the player.
					for (int i = userIndex - 2; i > 2; i--)
					{
						if (userList[i].position != userList[userIndex].position)
						{
							UpdateFriendElement(3, userList[i]);
							break;
						}
					}
				}
				UpdateFriendElement(4, userList[userIndex]);
			}
			else
			{
				for (int i = 3; i < userList.Count && i < 5; i++)
				{
					UpdateFriendElement(i, userList[i]);
				}
			}

			// Shows the slots that have an entry and hides the rest.
			for (int i = 0; i < leaderboardPlayers.Length; i++)
			{
				leaderboardPlayers[i].gameObject.SetActive(i < userList.Count);
			}

			var rewards = GetRewards((int)tournament.rangeValue);
			// Place ranges include both ends. With no match, currentReward keeps its earlier
			// value.
			int rewardIndex = rewards.FindIndex(x => userList[userIndex].position >= x.placeFrom && userList[userIndex].position <= x.placeTo);
			if (rewardIndex >= 0)
			{
				currentReward = rewards[rewardIndex];
				reward.SetReward(currentReward);
			}
		}
	}

	void UpdateFriendElement(int index, UserLeaderboardData userData)
	{
		if (index >= 0 && index < leaderboardPlayers.Length)
		{
			// Stored positions are shown plus one, so position 0 appears as 1.
			leaderboardPlayers[index].Number = userData.position + 1;
			leaderboardPlayers[index].FriendName = userData.displayName;

			// Soft-currency tournaments format the score through BigNumber; the others print the
			// raw value.
			if (tournament.competitionKey == TournamentManager.softKey)
			{
				leaderboardPlayers[index].Score = new BigNumber(userData.value).GetAmount();
			}
			else
			{
				leaderboardPlayers[index].Score = userData.value.ToString();
			}
		}
	}

	protected override void EntTimeAction()
	{
		TournamentManager.FinishTournament();
		Close();
	}

	void ShowFinishTournament(bool show)
	{
		timeTextObject.SetActive(!show);
		finishTournament.SetActive(show);
	}

	public void ShowRewards()
	{
		GUIController.instance.rewardsPanePopup.Show(GetRewards((int)tournament.rangeValue));
	}

	public void FinishTournament()
	{
		finishTournament.SetActive(false);
		userList.SetActive(false);
		loadingText.SetActive(true);
		// currentPosition comes from the last UpdateWindow and stays 0 if the player was never
		// found.
		TournamentManager.CollectReward(currentPosition, CollectRewardResult);
	}

	void CollectRewardResult(bool collected)
	{
		if (collected)
		{
			Close();
			GUIController.instance.finishTournamentPopup.Show(currentPosition, currentReward);
		}
		else
		{
			GUIController.instance.failPopup.Show(LocalizationManager.GetText("connection_toserver_fail"), "OK", Close);
		}
	}

	public override void Close()
	{
		base.Close();
		raceAnim.deactivateAnim();
		tunelAnim.deactivateAnim();
		GUIController.instance.starterPackButton.ActiveParticles(true);
		GUIController.instance.tournamentButton.SetParticleActive(true);
	}
}
