/*
 * Tests the cloud-script helper, purchases and tournament rewards against a fake service. The
 * constructor resets the service and turns sending on. It also clears the global failure
 * callbacks, fixes the plug-in's date and a 3 s maximum request time, and logs in a device.
 * Function F records each request and its Time.time and answers from a queue whose last entry
 * repeats. Call runs a cloud script, keeps the value it returns in value and adds each failure to
 * failures as "ErrorType:message".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using MIVEFEN.F260.Cryptography;
using MIVEFEN.PlayFabPhotonPlugin;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Range = MIVEFEN.PlayFabPhotonPlugin.Range;

public class BackendTests : EngineTest
{
	readonly List<string> failures = new List<string>();
	readonly Queue<object> answers = new Queue<object>();
	readonly List<float> times = new List<float>();
	ExecuteCloudScriptRequest sent;
	object value;

	public BackendTests()
	{
		PlayFabService.Reset();
		PlayFabHelper.SendEnable = true;
		PlayFabHelper.WrongSessionTicket = PlayFabHelper.InvalidToken = null;
		PlayFabPluginSettings.MaxRequestTime = 3f;
		PlayFabPluginSettings.GetDate = () => new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
		// The second to fourth arguments are used again in the first test to compute the expected
		// token.
		PlayFabAuthentication.Initialize("T", "7", "secret", 30);
		PlayFabAuthentication.LogIn("device", null, null, null);
		// The last queued answer repeats.
		PlayFabService.Register("F", r => { sent = r; times.Add(Time.time); return answers.Count > 1 ? answers.Dequeue() : answers.Peek(); });
	}

	/// <summary>
	/// Builds a queued answer with an integer ResultType and an optional Value.
	/// </summary>
	static object Result(ScriptResultType type, object value = null) => new { ResultType = (int)type, Value = value };

	/// <summary>
	/// Sets the static LoggedIn property through reflection, so tests can reach the not-logged-in
	/// paths.
	/// </summary>
	static void LoggedIn(bool on) => typeof(PlayFabAuthentication).GetProperty("LoggedIn").SetValue(null, on);

	void Call(string function = "F") => PlayFabHelper.ExecuteCloudScript(function, new Dictionary<string, object>(), (v, d) => value = v,
		(e, m, d) => failures.Add(e + ":" + m), null, ScriptType.PlayFabAuthentication);

	[Fact]
	public void CloudScriptOkGivesTheValueToACallSignedWithTheSessionToken()
	{
		answers.Enqueue(Result(ScriptResultType.OK, 5));
		Call();
		// 5ul: the callback receives the number as a ulong, because the object comparison fails
		// for a boxed int.
		Assert.Equal(5ul, value);
		var token = TOTPSigner.SignAppVersion("7", "secret", PlayFabAuthentication.SessionTicket, PlayFabHelper.CurrentDate, 30);
		// The token in the sent parameters must match one signed from the session ticket and the
		// helper's current date.
		Assert.Equal(token, ((Dictionary<string, object>)sent.FunctionParameter)["Token"]);
	}

	[Fact]
	public void ScriptResultTypesReachTheCallerAsErrorTypes()
	{
		answers.Enqueue(Result(ScriptResultType.ServerScript, "why"));
		Call();
		// InvalidToken + 1 lies beyond the known result types and ends as ServerScript with the
		// message shown.
		foreach (var type in new[] { ScriptResultType.ValueNotHigher, ScriptResultType.TournamentConfigurationError, ScriptResultType.MultiplayerConfigurationError, ScriptResultType.InvalidToken + 1 })
		{
			answers.Clear();
			answers.Enqueue(Result(type));
			Call();
		}
		// ServerScript passes its Value on as the message. Two names change on the way:
		// TournamentConfigurationError becomes TournamentConfiguration, and
		// MultiplayerConfigurationError becomes InvalidMultiplayerConfiguration.
		Assert.Equal(new[] { "ServerScript:why", "ValueNotHigher:", "TournamentConfiguration:", "InvalidMultiplayerConfiguration:", "ServerScript:Wromg result type" }, failures);
	}

	[Fact]
	public void ScriptErrorsMapTheLoggedApiErrorCode()
	{
		// The errorCode in the logged apiError chooses the outcome. Per the assert, 1000 carries
		// errorDetails as JSON, 1001 a fixed message, and 1071 the API's errorMessage.
		foreach (var code in new[] { 1195, 1000, 1001, 1071 })
		{
			answers.Clear();
			answers.Enqueue(new ExecuteCloudScriptResult
			{
				Error = new ScriptExecutionError { Message = "failed" },
				Logs = new List<LogStatement> { new LogStatement { Level = "Error", Data = new { apiError = new { errorCode = code, errorMessage = "denied", errorDetails = new { Name = new[] { "bad" } } } } }, new LogStatement { Level = "Error" } }
			});
			Call();
		}
		// An unregistered function name fails as PlayFab with a "No function named" message.
		Call("Missing");
		Assert.Equal(new[] { "WrongLeaderboardID:", "InvalidParams:{\"Name\":[\"bad\"]}", "InvalidParams:user not found", "PlayFab:denied", "PlayFab:No function named Missing was found to execute" }, failures);
	}

	[Fact]
	public void SessionAndTokenFailuresAlsoFireTheGlobalCallbacksAndSendingOffSendsNothing()
	{
		var globals = new List<string>();
		PlayFabHelper.WrongSessionTicket = () => globals.Add("ticket");
		PlayFabHelper.InvalidToken = () => globals.Add("token");
		answers.Enqueue(Result(ScriptResultType.WrongSessionTicket));
		answers.Enqueue(Result(ScriptResultType.InvalidToken));
		Call();
		Call();
		PlayFabHelper.SendEnable = false;
		// With sending off, the call fails as InvalidToken without reaching F and without firing
		// the global token callback. That leaves two recorded times and two globals.
		Call();
		Assert.Equal(new[] { "WrongSessionTicket:", "InvalidToken:", "InvalidToken:" }, failures);
		Assert.Equal(new[] { "ticket", "token" }, globals);
		Assert.Equal(2, times.Count);
	}

	[Fact]
	public void ThrottlingErrorsAreResentWithGrowingWaitsUntilMaxRequestTime()
	{
		// The one queued throttling error repeats on every resend, so the resends continue until
		// the wait limit.
		answers.Enqueue(new PlayFabError { Error = PlayFabErrorCode.APIRequestLimitExceeded });
		Call();
		Engine.Run(8f);
		// Waits of 10^0, 10^0.2, 10^0.4 s; the next, 10^0.6 s, is past MaxRequestTime.
		var waits = times.Skip(1).Select((t, i) => t - times[i]).ToArray();
		Assert.Equal(3, waits.Length);
		foreach (var (wait, expected) in waits.Zip(new[] { 1f, 1.585f, 2.512f }))
			Assert.InRange(wait, expected - 0.01f, expected + 0.05f);
		// When the next wait would pass MaxRequestTime, the caller gets a single
		// RequestRateLimitExceeded failure.
		Assert.Equal("RequestRateLimitExceeded:", failures.Single());
	}

	[Fact]
	public void ConcurrencyErrorsAndTheRateLimitResultAreResentUntilAnswered()
	{
		answers.Enqueue(new PlayFabError { Error = PlayFabErrorCode.APIConcurrentRequestLimitExceeded });
		answers.Enqueue(Result(ScriptResultType.RateLimit));
		answers.Enqueue(Result(ScriptResultType.OK, "done"));
		Call();
		// The concurrency error is resent after about 1 s and the RateLimit result within 0.5 to
		// 1.55 s. The third answer's value then reaches the caller with no failure.
		Engine.Run(3f);
		Assert.Equal("done", value);
		Assert.InRange(times[1] - times[0], 1f, 1.05f);
		Assert.InRange(times[2] - times[1], 0.5f, 1.55f);
		Assert.Empty(failures);
	}

	[Fact]
	public void CheckSessionTicketReachesTheCallersCallbacksWithItsData()
	{
		object passed = null;
		// Each call takes the next answer. OK calls the success callback with the data, and
		// WrongSessionTicket calls the failure callback with it.
		PlayFabService.Register("CheckSessionTicket", r => answers.Dequeue());
		answers.Enqueue(Result(ScriptResultType.OK));
		answers.Enqueue(Result(ScriptResultType.WrongSessionTicket));
		PlayFabHelper.CheckSessionTicket(d => passed = d, null, "ok");
		PlayFabHelper.CheckSessionTicket(null, (e, m, d) => passed = e + ":" + d, "data");
		Assert.Equal("WrongSessionTicket:data", passed);
		// With sending off, the failure arrives as InvalidToken, still carrying the caller's data.
		PlayFabHelper.SendEnable = false;
		PlayFabHelper.CheckSessionTicket(null, (e, m, d) => passed = e + ":" + d, "off");
		Assert.Equal("InvalidToken:off", passed);
	}

	[Fact]
	public void SetTimeDiffernceRoundsTheOffsetToTheServerClockToHalfHours()
	{
		// The server clock is set the given minutes behind local time. TimeDiffernce is local
		// minus server, so 170 gives +170. FullHourTimeDiffernce rounds that to the nearest 30
		// minutes: 170 to 180, 140 to 150, 130 to 120.
		foreach (var (minutes, rounded) in new[] { (170, 180), (140, 150), (130, 120), (-170, -180) })
		{
			PlayFabService.Clock = () => DateTime.Now.AddMinutes(-minutes);
			PlayFabHelper.SetTimeDiffernce(null, null, null);
			Assert.InRange(PlayFabHelper.TimeDiffernce.Value.TotalMinutes, minutes - 0.1, minutes);
			Assert.Equal(TimeSpan.FromMinutes(rounded), PlayFabHelper.FullHourTimeDiffernce);
		}
		LoggedIn(false);
		// When logged out, the failure callback gets UserNotLoggedIn.
		PlayFabHelper.SetTimeDiffernce(null, (e, m, d) => failures.Add(e + ":"), null);
		Assert.Equal("UserNotLoggedIn:", failures.Single());
	}

	[Fact]
	public void RunPhpScriptReportsTheClosedNetworkAsConnectionFailed()
	{
		PhpResult result = null;
		PlayFabHelper.RunPhpScript(PhpActionType.None, "a", "b", (r, d) => { result = r; value = d; }, "data");
		// After one frame, the callback has run with ConnectionFailed and the data passed in.
		Engine.Frame(0.1f);
		Assert.Equal(PhpResultType.ConnectionFailed, result.resultType);
		Assert.Equal("data", value);
	}

	[Fact]
	public void StatisticVersionsAndLeaderboardsAreReadFromJson()
	{
		var json = (JsonObject)PlayFabSimpleJson.DeserializeObject("{\"StatisticVersions\":[{\"StatisticName\":\"Soft\",\"Version\":3,\"ActivationTime\":\"2024-05-01T10:00:00Z\"}]}");
		var version = PlayFabHelper.JsonObjectToPlayerStatisticVersion(json).Single();
		// The parsed time matches 10:00 because DateTime equality compares ticks and ignores Kind.
		// DeactivationTime is null when the JSON leaves it out.
		Assert.Equal(("Soft", 3u, new DateTime(2024, 5, 1, 10, 0, 0), null), (version.StatisticName, version.Version, version.ActivationTime, version.DeactivationTime));
		var players = PlayFabHelper.PlayerLeaderboardEntryJsonToUserLeaderboardDataList("[{\"PlayFabId\":\"A1\",\"DisplayName\":\"Ann\",\"Position\":2,\"StatValue\":40}]");
		Assert.Equal(("A1", "Ann", 2, 40), (players[0].playFabId, players[0].displayName, players[0].position, players[0].value));
	}

	/// <summary>
	/// A Google Play receipt: a Store name and a Payload that is itself JSON holding the given json
	/// and a signature.
	/// </summary>
	static string Receipt(string json) => JsonSerializer.Serialize(new { Store = "GooglePlay", Payload = JsonSerializer.Serialize(new { json, signature = "sig" }) });

	[Fact]
	public void PurchaseReceiptsAreSavedValidatedAndTheSavedCopyCleared()
	{
		var errors = new List<ErrorType>();
		Error onFail = (e, m) => errors.Add(e);
		// Before AcceptPurchases, the receipt fails as PlayFab and nothing stays saved.
		// Afterwards, a saved receipt is resent and cleared.
		PlayFabPurchase.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("gems"), Receipt("r1"))), null, onFail);
		Assert.Equal("", PlayerPrefs.GetString("PF_gpJson"));
		PlayFabService.AcceptPurchases = true;
		PlayerPrefs.SetString("PF_gpJson", "r2");
		PlayFabPurchase.ResendPurchase();
		Assert.Equal("", PlayerPrefs.GetString("PF_gpJson"));
		// r2 was just accepted, so sending it again fails as ReceiptAlreadyUsed. A logged-out
		// purchase fails and keeps r3 saved under PF_gpJson.
		PlayFabPurchase.ProcessPurchase(Receipt("r2"), "gems", null, onFail);
		LoggedIn(false);
		PlayFabPurchase.ProcessPurchase(Receipt("r3"), "gems", null, onFail);
		Assert.Equal(new[] { ErrorType.PlayFab, ErrorType.ReceiptAlreadyUsed, ErrorType.UserNotLoggedIn }, errors);
		Assert.Equal("r3", PlayerPrefs.GetString("PF_gpJson"));

		// The next login resends it.
		PlayfabManager.Instance.LogIn();
		Assert.Equal("", PlayerPrefs.GetString("PF_gpJson"));
		// r3 was accepted when it was resent at login, so it now counts as used.
		PlayFabPurchase.ProcessPurchase(Receipt("r3"), "gems", null, onFail);
		Assert.Equal(ErrorType.ReceiptAlreadyUsed, errors.Last());
	}

	[Fact]
	public void TournamentRewardsComeFromTheFirstMatchingRangeAndPlace()
	{
		// Each amount encodes its place range as from*10+to, so the amount returned shows which
		// reward was chosen.
		Reward Places(int from, int to) => new Reward { placeFrom = from, placeTo = to, amount = from * 10 + to };
		var tournament = new Tournament { ranges = new List<Range>
		{
			new Range { valueFrom = 0, valueTo = 10, rewards = new List<Reward> { Places(0, 0), Places(0, 2) } },
			new Range { valueFrom = 5, valueTo = 20, rewards = new List<Reward> { Places(0, 9) } }
		} };
		// 7 falls inside both ranges, but only the first one counts, giving its two rewards. Place
		// 0 gets amount 0 and place 1 gets 2.
		Assert.Equal(2, tournament.GetRewards(7).Count);
		Assert.Equal(0, tournament.GetReward(7, 0).Value.amount);
		Assert.Equal(2, tournament.GetReward(7, 1).Value.amount);
		// 15 falls only in the second range, whose places run from 0 to 9, so place 10 gets
		// nothing. 30 falls in no range.
		Assert.Null(tournament.GetReward(15, 10));
		Assert.Empty(tournament.GetRewards(30));
	}
}
