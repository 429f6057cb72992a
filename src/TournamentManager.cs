using System;
using System.Collections.Generic;
using MIVEFEN.LitJson;
using MIVEFEN.PlayFabPhotonPlugin;

/// <summary>
/// The game's side of the backend's tournament: the running one, its leaderboard, its end and the
/// prize, each a cloud-script call. A Reward's type grants 0 soft, 1 premium or 2 collect currency.
/// </summary>
public static class TournamentManager
{
	public const string stageKey = "stage", softKey = "soft", cardKey = "card";

	/// <summary>The shown tournament, whose ranges price the prize.</summary>
	public static Tournament tournament;

	/// <summary>Gives the running tournament, or null when the request fails.</summary>
	public static void GetActiveTournament(Action<Tournament> callback) =>
		Call("GetActiveTournament", null, v => callback(JsonMapper.ToObject<Tournament>(v.ToString())), () => callback(null));

	/// <summary>Gives the leaderboard, or null when the request fails.</summary>
	public static void GetTournament(Action<List<UserLeaderboardData>> callback) =>
		Call("GetTournamentLeaderboard", null, v => callback(PlayFabHelper.PlayerLeaderboardEntryJsonToUserLeaderboardDataList(v.ToString())), () => callback(null));

	public static void FinishTournament() => Call("FinishTournament", null, v => { }, () => { });

	/// <summary>Collects the prize of the zero-based position and, on success, grants it.</summary>
	public static void CollectReward(int position, Action<bool> callback) => Call("CollectTournamentReward", position, v =>
	{
		if (tournament.GetReward((int)tournament.rangeValue, position) is Reward reward)
			Grant(reward);
		callback(true);
	}, () => callback(false));

	static void Grant(Reward reward)
	{
		var amounts = PlayerAmountController.Instance;
		if (reward.type == 0)
			amounts.SoftAmount += reward.amount;
		else if (reward.type == 1)
			amounts.PremiumAmount += reward.amount;
		else
			amounts.CollectAmount += reward.amount;
	}

	static void Call(string function, int? position, Action<object> onSuccess, Action onFail)
	{
		var parameters = new Dictionary<string, object>();
		if (position != null)
			parameters["Position"] = position.Value;
		PlayFabHelper.ExecuteCloudScript(function, parameters, (v, d) => onSuccess(v), (e, m, d) => onFail(), null, ScriptType.PlayFabAuthentication);
	}
}
