/*
 * Tests the active tournament popup against scripted backend calls. Board registers a fake
 * leaderboard reply, Show fills the popup from that reply and a remaining time, and Rows and Prize
 * read back the visible text. Each test registers only the calls it needs, so a call left
 * unregistered stands for a failed request. Dispose clears the registered replies and the static
 * tournament so that neither carries into the next test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIVEFEN.Localization;
using MIVEFEN.PlayFabPhotonPlugin;
using PlayFab;
using UnityEngine;
using Xunit;
using Range = MIVEFEN.PlayFabPhotonPlugin.Range;

public class TournamentTests : EngineTest, IDisposable
{
	static readonly Type[] Views = { typeof(LocalizedLabel), typeof(FriendElement), typeof(TournamentRewardView), typeof(MenuAnimTournamentRaceScript),
		typeof(MenuAnimPrefabTournamentRaceTunelScript), typeof(FailPopup), typeof(RewardsPanePopup), typeof(FinishTournamentPopup), typeof(StarterPackButton), typeof(TournamentButton) };
	readonly GUIController gui;
	readonly ActiveTournamentPopup popup;
	bool loading;
	/// <summary>
	/// One range with three rewards whose places are zero-based: the first leaves both places at 0
	/// and is listed as "1", and the last covers places 3 to 9, shown as "4-10".
	/// </summary>
	readonly Tournament tournament = new Tournament { competitionKey = TournamentManager.softKey, rangeValue = 5, ranges = new List<Range> { new Range { valueTo = 9,
		rewards = new List<Reward> { new Reward { type = 1, amount = 50 }, new Reward { placeFrom = 1, placeTo = 2, type = 2, amount = 9 }, new Reward { placeFrom = 3, placeTo = 9, amount = 1000 } } } } };

	public TournamentTests()
	{
		// Logging in gives PlayFabAuthentication.PlayFabId the value that Board puts on the
		// player's row.
		PlayFabHelper.SendEnable = true;
		PlayFabAuthentication.Initialize("T", "1", "key", 30);
		PlayFabAuthentication.LogIn("me", null, null, null);
		Make<SpriteHolder>();
		gui = Scene.Add<GUIController>("GUI", null, Views);
		gui.enabled = false;
		popup = Scene.Add<ActiveTournamentPopup>("Popup", null, Views);
		// Five leaderboard rows, so any row past the fifth has nowhere to show.
		popup.leaderboardPlayers = Enumerable.Range(0, 5).Select(i => Scene.Add<FriendElement>("Row" + i, popup)).ToArray();
	}

	public new void Dispose()
	{
		PlayFabService.Reset();
		TournamentManager.tournament = null;
		base.Dispose();
	}

	static string Text(Component c) => c.GetComponentInChildren<UnityEngine.UI.Text>().text;

	static string Prize(TournamentRewardView v) => Text(v.places) + " " + Text(v.amount);

	// A row at each position; the player's at index me.
	void Board(int me, params int[] positions) => PlayFabService.Register("GetTournamentLeaderboard", r =>
	{
		// Records whether the popup showed its loading text, not the user list, while the request
		// was being served.
		loading = popup.loadingText.activeSelf && !popup.userList.activeSelf;
		// Positions are zero-based and StatValue is 1500 plus the index. Rows expects every score
		// to read "1.5K".
		return new { ResultType = 0, Value = positions.Select((p, i) => new { PlayFabId = i == me ? PlayFabAuthentication.PlayFabId : "p" + i, DisplayName = "N" + i, Position = p, StatValue = 1500 + i }) };
	});

	/// <summary>
	/// A hidden row reads "-", so a short board shows up as trailing dashes.
	/// </summary>
	string[] Rows() => popup.leaderboardPlayers.Select(r => r.gameObject.activeSelf ? Text(r.number) + " " + Text(r.friendName) + " " + Text(r.score) : "-").ToArray();

	[Fact]
	public void ShowListsTheTopThreeTheNearestRowAboveThePlayerAndThePrize()
	{
		// The player is at index 7 with position 5, and the board has ties at 5. The expected rows
		// are the top three, then N4 as the nearest row above the player, then the player as "6
		// N7". Position 5 lies in places 3 to 9, so the prize reads "4-10 1000". A time of 3605
		// seconds reads 01:00:05.
		Board(7, 0, 1, 2, 3, 4, 5, 5, 5);
		popup.Show(tournament, 3605);
		Assert.Equal("Earn as many coins as you can.", Text(popup.competitionDesc));
		Assert.Equal("Ends in 01:00:05", Text(popup.timeText));
		Assert.True(loading && popup.userList.activeSelf && !popup.loadingText.activeSelf);
		Assert.Equal(new[] { "1 N0 1.5K", "2 N1 1.5K", "3 N2 1.5K", "5 N4 1.5K", "6 N7 1.5K" }, Rows());
		Assert.Equal("4-10 1000", Prize(popup.reward));

		// Only four rows come back, so the fifth stays hidden. The player's position 1 falls in
		// places 1 to 2, shown as "2-3 9".
		Board(1, 0, 1, 2, 3);
		popup.Show(tournament, 60);
		Assert.Equal(new[] { "1 N0 1.5K", "2 N1 1.5K", "3 N2 1.5K", "4 N3 1.5K", "-" }, Rows());
		Assert.Equal("2-3 9", Prize(popup.reward));

		// A two-row board followed by a nine-row board checks that rows hidden by the smaller
		// board come back. The player, at position 8, shows as "9 N8" below N7.
		Board(1, 0, 1);
		popup.Show(tournament, 60);
		Board(8, 0, 1, 2, 3, 4, 5, 6, 7, 8);
		popup.Show(tournament, 60);
		Assert.Equal(new[] { "1 N0 1.5K", "2 N1 1.5K", "3 N2 1.5K", "8 N7 1.5K", "9 N8 1.5K" }, Rows());
	}

	[Fact]
	public void TheButtonOpensTheRunningTournamentFromTheBackendOrTheFailPopup()
	{
		gui.activeTournamentPopup = popup;
		// With GetActiveTournament unregistered, the request fails. The fail popup opens and the
		// tournament popup stays closed.
		popup.gameObject.SetActive(false);
		gui.tournamentButton.OpenTournament();
		Assert.True(gui.failPopup.gameObject.activeSelf && !popup.gameObject.activeSelf);

		Board(0, 0);
		// The range uses places 0 to 4 and reward type 1, expected as "1-5 5". After collecting,
		// the premium amount is expected to rise by 5. A timeToEnd of 90 reads 00:01:30.
		PlayFabService.Register("GetActiveTournament", r => new { ResultType = 0, Value = new { competitionKey = "stage", rangeValue = 3.5, timeToEnd = 90.0,
			ranges = new[] { new { valueFrom = 0, valueTo = 3, rewards = new[] { new { placeFrom = 0, placeTo = 4, type = 1, amount = 5 } } } } } });
		gui.tournamentButton.OpenTournament();
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("Pass as many stages as you can.", Text(popup.competitionDesc));
		Assert.Equal("Ends in 00:01:30", Text(popup.timeText));
		Assert.Equal("1-5 5", Prize(popup.reward));

		PlayFabService.Register("CollectTournamentReward", r => new { ResultType = 0 });
		popup.FinishTournament();
		Assert.Equal(5, PlayerAmountController.Instance.PremiumAmount);
	}

	[Fact]
	public void AFailedLeaderboardShowsTheFailPopupWhoseOkCloses()
	{
		// No leaderboard reply is registered, so Show fails.
		popup.Show(tournament, 60);
		Assert.Equal("Could not connect to the server.", Text(gui.failPopup.text));
		gui.failPopup.Close();
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void FinishingCollectsThePrizeOrShowsTheFailPopup()
	{
		object sent = null;
		Board(5, 0, 1, 2, 3, 4, 5);
		// With rewarded set and no time left, the finish button replaces the countdown.
		tournament.rewarded = true;
		popup.Show(tournament, 0);
		Assert.True(popup.finishTournament.activeSelf && !popup.timeTextObject.activeSelf);
		popup.FinishTournament();
		Assert.True(gui.failPopup.gameObject.activeSelf);

		// The zero-based position 5 is sent as it is. The reward has the default type and is
		// credited as 1000 soft, while the finish popup shows place "6".
		PlayFabService.Register("CollectTournamentReward", r => { sent = ((Dictionary<string, object>)r.FunctionParameter)["Position"]; return new { ResultType = 0 }; });
		popup.FinishTournament();
		Assert.Equal(5, sent);
		Assert.Equal((BigNumber)1000, PlayerAmountController.Instance.SoftAmount);
		Assert.Equal("6 4-10 1000", Text(gui.finishTournamentPopup.place) + " " + Prize(gui.finishTournamentPopup.reward));
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void CountdownEndFinishesAndClosesWithParticlesOnAndShowRewardsListsThem()
	{
		var finished = 0;
		Board(0, 0);
		PlayFabService.Register("FinishTournament", r => { finished++; return new { ResultType = 0 }; });
		// The particles are switched off first, so their final state shows that finishing turns
		// them back on.
		gui.starterPackButton.particles.SetActive(false);
		gui.tournamentButton.particles.SetActive(false);
		popup.Show(tournament, 2);
		popup.ShowRewards();
		Assert.Equal(new[] { "1", "2-3", "4-10" }, gui.rewardsPanePopup.rows.Select(r => Text(r.places)));
		// At 1.9 of 2 seconds the countdown has not ended and FinishTournament has not been
		// called. Another 0.2 seconds crosses the end, which sends one call and closes the popup.
		Engine.Run(1.9f);
		Assert.Equal("Ends in 00:00:01", Text(popup.timeText));
		Assert.Equal(0, finished);
		Engine.Run(0.2f);
		Assert.Equal(1, finished);
		Assert.False(popup.gameObject.activeSelf);
		Assert.True(gui.starterPackButton.particles.activeSelf && gui.tournamentButton.particles.activeSelf);
	}
}
