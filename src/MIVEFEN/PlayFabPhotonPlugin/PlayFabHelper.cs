/*
 * Wraps PlayFab client calls for the plugin: cloud script execution with retries, measuring the
 * server clock offset, a PHP form post and JSON conversion. ExecuteCloudScript adds session,
 * version and signed token parameters. It packs the caller's callbacks, custom data, the request
 * and a retry exponent into a six-element array that travels as PlayFab CustomData. The success
 * and failure handlers unpack that array, map script result codes or PlayFab errors onto
 * ErrorType, and either call back or schedule a retry coroutine on the lazily created
 * PlayFabController. SetTimeDiffernce fills static offset fields, and CheckAccess gates requests
 * on connectivity, initialization and login.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Internal;
using PlayFab.Json;
using UnityEngine.Networking;
using UnityEngine.Purchasing;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    /// <summary>
    /// The static fields below (global callbacks, revision pins, time offsets) are shared by every
    /// caller in the app.
    /// </summary>
    internal static class PlayFabHelper
    {
        /// <summary>
        /// Prepended to PlayerPrefs keys; PlayFabPurchase uses it for the saved receipt, signature
        /// and product id.
        /// </summary>
        public static readonly string prefixPlayerPref = "PF_";
        public static readonly string dataSeparator = "_";

        /// <summary>
        /// When false, ExecuteCloudScript sends nothing and reports InvalidToken to the caller at
        /// once.
        /// </summary>
        static bool sendEnable = true;
        public static bool SendEnable
        {
            get { return sendEnable; }
            set { sendEnable = value; }
        }

        /// <summary>
        /// Maps a script type to a cloud script revision; requests for a type with an entry are
        /// pinned to that revision, and requests for a type without one leave revision selection
        /// unset.
        /// </summary>
        public static Dictionary<ScriptType, int> cloudScriptVersions = new Dictionary<ScriptType, int>();

        #region public callbacks
        /// <summary>
        /// Raised after the per-call OnFail when a cloud script reports WrongSessionTicket; null
        /// means no global handler.
        /// </summary>
        public static Action WrongSessionTicket = null;
        /// <summary>
        /// Raised after the per-call OnFail when a cloud script reports InvalidToken.
        /// </summary>
        public static Action InvalidToken = null;
        #endregion

        #region private functions
        static PlayFabController playFabController = null;
        public static PlayFabController PlayFabController
        {
            // Created on first use as a new GameObject carrying the component, which hosts the
            // coroutines this static class cannot run itself. Unity's overloaded == treats a
            // destroyed component as null, so a destroyed controller is replaced on the next
            // access.
            get
            {
                if (playFabController == null)
                {
                    GameObject go = new GameObject("PlayFabPlugin");
                    playFabController = go.AddComponent<PlayFabController>();
                }
                return playFabController;
                
            }
        }
        #endregion

        #region Time API
        /// <summary>
        /// Local clock minus server time, set by GetTimeSuccess; null until SetTimeDiffernce has
        /// succeeded once.
        /// </summary>
        static TimeSpan? timeDiffernce = null;
        public static TimeSpan? TimeDiffernce
        {
            get { return timeDiffernce; }
        }

        /// <summary>
        /// TimeDiffernce rounded to a half-hour step; null until the first successful time request.
        /// </summary>
        static TimeSpan? fullHourTimeDiffernce = null;
        public static TimeSpan? FullHourTimeDiffernce
        {
            get { return fullHourTimeDiffernce; }
        }

        /// <summary>
        /// Runs the CheckSessionTicket script, with a three-element array that keeps the caller's
        /// callbacks and data so the private handlers can route the outcome. On success the
        /// script's returned value is dropped and OnSuccess receives only customData.
        /// </summary>
        public static void CheckSessionTicket(CustomDataResult OnSuccess, CustomDataError OnFail, object customData)
        {
            ExecuteCloudScript("CheckSessionTicket", new Dictionary<string, object>(), CheckSessionTicketSuccess, CheckSessionTicketFail, new object[] { OnSuccess, OnFail, customData }, ScriptType.PlayFabAuthentication);
        }
        private static void CheckSessionTicketSuccess(object value, object customData)
        {
            // If the array is missing or has a different length, no callback runs at all.
            object[] data = customData as object[];
            if (data != null && data.Length == 3)
            {
                CustomDataResult OnSuccess = data[0] as CustomDataResult;
                if (OnSuccess != null)
                    OnSuccess(data[2]);
            }
        }
        private static void CheckSessionTicketFail(ErrorType errorType, string msg, object customData)
        {
            object[] data = customData as object[];
            if (data != null && data.Length == 3)
            {
                CustomDataError OnFail = data[1] as CustomDataError;
                if (OnFail != null)
                    OnFail(errorType, msg, data[2]);
            }
        }
        #endregion

        #region Playfab Client API

        /// <summary>
        /// PlayFab error codes that ExecuteCloudScriptFail treats as throttling and retries with
        /// backoff instead of failing.
        /// </summary>
        private const int requestRateLimitErrorCode = 1199;
        private const int concurrentRequestLimitErrorCode = 1287;

        /// <summary>
        /// The caller's parameters dictionary is changed in place. Dictionary.Add throws if
        /// SessionTicket, Version or Token is already present, so the same dictionary cannot be
        /// passed to a second call. The CustomData layout is [OnSuccess, OnFail, customData,
        /// request, retry exponent, functionName]; the handlers require exactly six elements, and
        /// the exponent starts at 0.
        /// </summary>
        public static void ExecuteCloudScript(string functionName, Dictionary<string, object> parameters, CloudScriptResult OnSuccess, CustomDataError OnFail, object customData, ScriptType type)
        {
            if (sendEnable)
            {
                parameters.Add("SessionTicket", PlayFabAuthentication.SessionTicket);
                parameters.Add("Version", Application.version);
                // The token is signed from the plugin version, secret key, session ticket and
                // CurrentDate, so an overridden GetDate clock changes the signature.
                parameters.Add("Token", MIVEFEN.F260.Cryptography.TOTPSigner.SignAppVersion(PlayFabAuthentication.Version, PlayFabAuthentication.TokenSecretKey, PlayFabAuthentication.SessionTicket, PlayFabHelper.CurrentDate, PlayFabAuthentication.TokenValidTime));

                var request = new ExecuteCloudScriptRequest() { FunctionName = functionName, FunctionParameter = parameters };

                if (cloudScriptVersions.ContainsKey(type))
                {
                    request.RevisionSelection = CloudScriptRevisionOption.Specific;
                    request.SpecificRevision = cloudScriptVersions[type];
                }

                PlayFabClientAPI.ExecuteCloudScript(request, ExecuteCloudScriptSuccess, ExecuteCloudScriptFail, new object[] { OnSuccess, OnFail, customData, request, 0.0f, functionName });
            }
            else
            {
                // Disabled sending is reported as InvalidToken with an empty message.
                if (OnFail != null)
                    OnFail(ErrorType.InvalidToken, string.Empty, customData);
            }
        }

        /// <summary>
        /// Backoff for throttled requests: the wait is 10 raised to the stored exponent, and the
        /// exponent grows by 0.2 per attempt, giving about 1, 1.58, 2.51 and 3.98 seconds. Once the
        /// next wait would exceed MaxRequestTime, the caller gets RequestRateLimitExceeded instead
        /// of another attempt.
        /// </summary>
        static IEnumerator<WaitForSeconds> ExecuteCloudScriptAgain(ExecuteCloudScriptRequest request, object customData)
        {
            object[] data = customData as object[];
            float power = (float)data[4];
            float waitTime = Mathf.Pow(10, power);
            power += 0.2f;
            // Written back into the shared array, which is sent again as CustomData, so the next
            // failure of this request reads the larger exponent.
            data[4] = power;
            
            if (waitTime > PlayFabPluginSettings.MaxRequestTime)
            {
                CustomDataError OnFail = data[1] as CustomDataError;
                if (OnFail != null)
                    OnFail(ErrorType.RequestRateLimitExceeded, string.Empty, data[2]);
                
            } 
            else 
            {
                yield return new WaitForSeconds(waitTime);
                // The same request object is resent; it already holds the added session
                // parameters.
                PlayFabClientAPI.ExecuteCloudScript(request, ExecuteCloudScriptSuccess, ExecuteCloudScriptFail, data);
            }
        }

        /// <summary>
        /// Fixed-delay retry used for the script's own RateLimit result; it leaves the exponent in
        /// the array unchanged.
        /// </summary>
        static IEnumerator<WaitForSeconds> ExecuteCloudScriptAgain(ExecuteCloudScriptRequest request, object customData, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            PlayFabClientAPI.ExecuteCloudScript(request, ExecuteCloudScriptSuccess, ExecuteCloudScriptFail, customData);
        }

        /// <summary>
        /// A successful call can still carry a script error (result.Error) or a script-level result
        /// code, and both become OnFail calls. The function result must be a JSON object whose
        /// ResultType is an unsigned integer between OK and InvalidToken. Anything else is reported
        /// as a ServerScript error.
        /// </summary>
        static void ExecuteCloudScriptSuccess(ExecuteCloudScriptResult result)
        {
            object[] data = result.CustomData as object[];
            if (data != null && data.Length == 6)
            {
                CloudScriptResult OnSuccess = data[0] as CloudScriptResult;
                CustomDataError OnFail = data[1] as CustomDataError;
                object customData = data[2];
                if (result.Error != null)
                {
					ServerScriptFail(result, OnFail, customData);
                }
                else
                {
					var jsonObject = result.FunctionResult as JsonObject;

					if (jsonObject.Keys.Contains("ResultType") && jsonObject["ResultType"].GetType() == typeof(ulong))
					{
						var resultType = (ulong)jsonObject["ResultType"];
						// The bounds come from the enum's numeric values, so a result code is
						// handled only if its value falls between those of OK and InvalidToken.
						if (resultType >= (ulong)ScriptResultType.OK && resultType <= (ulong)ScriptResultType.InvalidToken)
						{
							switch ((ScriptResultType)resultType)
							{
								case ScriptResultType.OK:
									if (OnSuccess != null)
									{
										// Value is optional; without it OnSuccess receives null.
										OnSuccess(jsonObject.Keys.Contains("Value") ? jsonObject["Value"] : null, customData);
									}
									break;
								case ScriptResultType.WrongLeaderboardID:
									if (OnFail != null)
									{
										OnFail(ErrorType.WrongLeaderboardID, string.Empty, customData);
									}
									break;
								case ScriptResultType.ServerScript:
									if (OnFail != null)
									{
										// For ServerScript, the script's Value, if present,
										// becomes the error message text.
										OnFail(ErrorType.ServerScript, jsonObject.Keys.Contains("Value") ? jsonObject["Value"].ToString() : string.Empty, customData);
									}
									break;
								case ScriptResultType.ValueNotHigher:
									if (OnFail != null)
									{
										OnFail(ErrorType.ValueNotHigher, string.Empty, customData);
									}
									break;
								case ScriptResultType.PreviousIterationDoesntExist:
									if (OnFail != null)
									{
										OnFail(ErrorType.PreviousIterationDoesntExist, string.Empty, customData);
									}
									break;
								case ScriptResultType.UserNotInLeaderboard:
									if (OnFail != null)
									{
										OnFail(ErrorType.UserNotInLeaderboard, string.Empty, customData);
									}
									break;
								case ScriptResultType.RateLimit:
									// No callback runs now; the original CustomData array is
									// resent after a random 0.5 to 1.5 second delay, so the caller
									// hears only the final outcome.
									PlayFabController.StartCoroutine(ExecuteCloudScriptAgain(result.Request as ExecuteCloudScriptRequest, result.CustomData, UnityEngine.Random.Range(0.5f, 1.5f)));
									break;
								// Both the per-call OnFail and the global WrongSessionTicket
								// action run, in that order.
								case ScriptResultType.WrongSessionTicket:
									if (OnFail != null)
									{
										OnFail(ErrorType.WrongSessionTicket, string.Empty, customData);
									}
									if (WrongSessionTicket != null)
									{
										WrongSessionTicket();
									}
									break;
								case ScriptResultType.TournamentConfigurationError:
									if (OnFail != null)
									{
										OnFail(ErrorType.TournamentConfiguration, string.Empty, customData);
									}
									break;
								case ScriptResultType.PlayerAlreadyInTournament:
									if (OnFail != null)
									{
										OnFail(ErrorType.PlayerAlreadyInTournament, string.Empty, customData);
									}
									break;
								case ScriptResultType.TournamentNotOpened:
									if (OnFail != null)
									{
										OnFail(ErrorType.TournamentNotOpened, string.Empty, customData);
									}
									break;
								case ScriptResultType.PlayerFinishTournament:
									if (OnFail != null)
									{
										OnFail(ErrorType.PlayerFinishTournament, string.Empty, customData);
									}
									break;
								case ScriptResultType.PlayerNotInTournament:
									if (OnFail != null)
									{
										OnFail(ErrorType.PlayerNotInTournament, string.Empty, customData);
									}
									break;
								case ScriptResultType.TournamentNotExist:
									if (OnFail != null)
									{
										OnFail(ErrorType.TournamentNotExist, string.Empty, customData);
									}
									break;
								case ScriptResultType.TournamentJoinClosed:
									if (OnFail != null)
									{
										OnFail(ErrorType.TournamentJoinClosed, string.Empty, customData);
									}
									break;
								case ScriptResultType.GuildNameOwned:
									if (OnFail != null)
									{
										OnFail(ErrorType.GuildNameOwned, string.Empty, customData);
									}
									break;
								case ScriptResultType.PlayerAlreadyInGuild:
									if (OnFail != null)
									{
										OnFail(ErrorType.PlayerAlreadyInGuild, string.Empty, customData);
									}
									break;
								case ScriptResultType.InvalidGuildConfiguration:
									if (OnFail != null)
									{
										OnFail(ErrorType.InvalidGuildConfiguration, string.Empty, customData);
									}
									break;
								case ScriptResultType.GuildNotExist:
									if (OnFail != null)
									{
										OnFail(ErrorType.GuildNotExist, string.Empty, customData);
									}
									break;
								case ScriptResultType.GuildMaxMemberCount:
									if (OnFail != null)
									{
										OnFail(ErrorType.GuildMaxMemberCount, string.Empty, customData);
									}
									break;
								case ScriptResultType.PlayerNotInGuild:
									if (OnFail != null)
									{
										OnFail(ErrorType.PlayerNotInGuild, string.Empty, customData);
									}
									break;
								case ScriptResultType.PlayerNotLeader:
									if (OnFail != null)
									{
										OnFail(ErrorType.PlayerNotLeader, string.Empty, customData);
									}
									break;
								case ScriptResultType.PlayerNotRequested:
									if (OnFail != null)
									{
										OnFail(ErrorType.PlayerNotRequested, string.Empty, customData);
									}
									break;
								case ScriptResultType.LeaderCantLeave:
									if (OnFail != null)
									{
										OnFail(ErrorType.LeaderCantLeave, string.Empty, customData);
									}
									break;
								case ScriptResultType.MultiplayerConfigurationError:
									if (OnFail != null)
									{
										OnFail(ErrorType.InvalidMultiplayerConfiguration, string.Empty, customData);
									}
									break;
								case ScriptResultType.UserDoesntFinishTournament:
									if (OnFail != null)
									{
										OnFail(ErrorType.UserDoesntFinishTournament, string.Empty, customData);
									}
									break;
								case ScriptResultType.PlayersAlreadySaved:
									if (OnFail != null)
									{
										OnFail(ErrorType.PlayersAlreadySaved, string.Empty, customData);
									}
									break;
								case ScriptResultType.PlayerBanned:
									if (OnFail != null)
									{
										OnFail(ErrorType.PlayerBanned, string.Empty, customData);
									}
									break;
								case ScriptResultType.InvalidToken:
									if (OnFail != null)
									{
										OnFail(ErrorType.InvalidToken, string.Empty, customData);
									}
									if (InvalidToken != null)
									{
										InvalidToken();
									}
									break;
							}
						}
						else
						{
							if (OnFail != null)
							{
								OnFail(ErrorType.ServerScript, "Wromg result type", customData);
							}
						}
					}
					else
					{
						if (OnFail != null)
						{
							OnFail(ErrorType.ServerScript, "Wromg result type", customData);
						}
	                }
				}
            }
        }

        /// <summary>
        /// Handles a transport or PlayFab API failure. Throttling codes are retried through the
        /// backoff coroutine when a request is stored in data[3]. Every other error, and throttling
        /// without a stored request, becomes ErrorType.PlayFab with PlayFab's message.
        /// </summary>
        static void ExecuteCloudScriptFail(PlayFabError error)
        {
			object[] data = error.CustomData as object[];
			if (data != null && data.Length == 6)
			{
				if ((int)error.Error == requestRateLimitErrorCode || (int)error.Error == concurrentRequestLimitErrorCode)
				{
					if(data[3] != null)
					{
                        PlayFabController.StartCoroutine(ExecuteCloudScriptAgain(data[3] as ExecuteCloudScriptRequest, error.CustomData));
                        return;
                    }
				}
				CustomDataError OnFail = data[1] as CustomDataError;
				object customData = data[2];
				if (OnFail != null)
				{
					OnFail(ErrorType.PlayFab, error.ErrorMessage, customData);
				}
			}
        }

        /// <summary>
        /// Reads the script logs newest first and uses the first Error entry whose data holds an
        /// apiError object with an unsigned errorCode. Code 1195 maps to WrongLeaderboardID, 1000
        /// to InvalidParams with errorDetails, 1001 to InvalidParams with a fixed text, and any
        /// other code to PlayFab with errorMessage. Without such an entry, the script error's own
        /// message is reported. Nothing runs when OnFail is null.
        /// </summary>
        static void ServerScriptFail(ExecuteCloudScriptResult result, CustomDataError OnFail, object customData)
        {
            if (OnFail != null)
            {
                if (result.Logs != null)
                {
                    for (int i = result.Logs.Count - 1; i >= 0; i--)
                    {
                        LogStatement log = result.Logs[i];
                        if (log.Level == "Error" && log.Data?.GetType() == typeof(JsonObject))
                        {
                            var logData = (JsonObject)log.Data;
                            if (logData.Keys.Contains("apiError") && logData["apiError"].GetType() == typeof(JsonObject))
                            {
                                var errorData = (JsonObject)logData["apiError"];
                                if (errorData.Keys.Contains("errorCode") && errorData["errorCode"].GetType() == typeof(ulong))
                                {
                                    ulong errorCode = (ulong)errorData["errorCode"];
                                    if (errorCode == 1195ul)
                                    {
                                        OnFail(ErrorType.WrongLeaderboardID, string.Empty, customData);
                                        return;
                                    }
                                    else if (errorCode == 1000ul)
                                    {
                                        OnFail(ErrorType.InvalidParams, errorData.Keys.Contains("errorDetails") ? errorData["errorDetails"].ToString() : result.Error.Message, customData);
                                        return;
                                    }
                                    else if (errorCode == 1001ul)
                                    {
                                        OnFail(ErrorType.InvalidParams, "user not found", customData);
                                        return;
                                    }
                                    else
                                    {
                                        OnFail(ErrorType.PlayFab, errorData.Keys.Contains("errorMessage") ? errorData["errorMessage"].ToString() : result.Error.Message, customData);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                OnFail(ErrorType.PlayFab, result.Error.Message, customData);
            }
        }

		/// <summary>
		/// Requests server time only after CheckAccess passes. The local send time is captured
		/// before the request, so request latency becomes part of the measured offset. Storage
		/// layout: [send time, customData, OnSuccess, OnFail].
		/// </summary>
		public static void SetTimeDiffernce(CustomDataResult OnSuccess, CustomDataError OnFail, object customData)
		{
		    var error = CheckAccess();
			if (error == ErrorType.None)
			{
				GetTimeRequest request = new GetTimeRequest();
				PlayFabClientAPI.GetTime(request,
				GetTimeSuccess,
				GetTimeFail, new object[] { DateTime.Now, customData, OnSuccess, OnFail });
			}
			else
			{
				if (OnFail != null)
				{
					OnFail(error, string.Empty, customData);
				}
			}
		}

		static void GetTimeSuccess(GetTimeResult result)
        {
            object[] storage = result.CustomData as object[];
            if (storage.Length == 4)
            {
                DateTime myCurrentDate = (DateTime)storage[0];
                object customData = storage[1];
                CustomDataResult OnSuccess = storage[2] as CustomDataResult;
                DateTime serverDate = result.Time;
                // Positive when the local clock, read with DateTime.Now at send time, is ahead of
                // server time; for example, 14:05 local against 12:00 server gives 2:05, which the
                // step below rounds to 2:00.
                timeDiffernce = myCurrentDate.Subtract(serverDate);
                var sub = timeDiffernce.Value.Duration();
                // Rounds to the nearest half hour using only the Hours and Minutes parts: an
                // offset of 2:50 gives 3:00, 2:20 gives 2:30 and 2:10 gives 2:00. Days are
                // dropped, and a negative offset is rounded by its size and keeps its sign.
                if (sub.Minutes >= 45)
                {
                    fullHourTimeDiffernce = new TimeSpan(sub.Hours + 1, 0, 0);
                }
                else if (sub.Minutes >= 15)
                {
                    fullHourTimeDiffernce = new TimeSpan(sub.Hours, 30, 0);
                }
                else if (sub.Minutes < 15)
                {
                    fullHourTimeDiffernce = new TimeSpan(sub.Hours, 0, 0);
                }
                if (timeDiffernce.Value < TimeSpan.Zero)
                {
                    fullHourTimeDiffernce = fullHourTimeDiffernce.Value.Negate();
                }

                if (OnSuccess != null)
                {
                    OnSuccess(customData);
                }
            }
        }

        /// <summary>
        /// Reads OnFail from storage[3]; the offset fields keep their previous values on failure.
        /// </summary>
        static void GetTimeFail(PlayFabError error)
        {
            object[] storage = error.CustomData as object[];
            if (storage.Length == 4)
            {
                object customData = storage[1];
                CustomDataError OnFail = storage[3] as CustomDataError;
                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, error.ErrorMessage, customData);
                }
            }
        }

        #endregion Playfab Client API

        /// <summary>
        /// PlayFabPluginSettings.GetDate overrides the clock when set; otherwise the value is UTC
        /// now. ExecuteCloudScript signs its token with this value.
        /// </summary>
        public static DateTime CurrentDate
        {
            get
            {
                return PlayFabPluginSettings.GetDate != null ? PlayFabPluginSettings.GetDate() : DateTime.UtcNow;
            }
        }

        /// <summary>
        /// A custom check set in PlayFabPluginSettings takes precedence over Unity's reachability
        /// flag.
        /// </summary>
        public static bool InternetReachability
        {
            get
            {
                return PlayFabPluginSettings.CheckInternetConnection != null ? PlayFabPluginSettings.CheckInternetConnection() : Application.internetReachability != NetworkReachability.NotReachable;
            }
        }
        /// <summary>
        /// Calls are compiled out unless DEBUG_LOGS is defined; when kept, output goes only to
        /// LogAction, with a [Playfab][type] prefix.
        /// </summary>
        [Conditional("DEBUG_LOGS")]
        public static void Log(string text, ScriptType type)
        {
            if (PlayFabPluginSettings.LogEnable)
            {
                string str = "[Playfab][" + type.ToString() + "] ";
                if (PlayFabPluginSettings.LogAction != null)
                {
                    PlayFabPluginSettings.LogAction(str + text);
                }
            }
        }

        /// <summary>
        /// Empty overload; without DEBUG_LOGS its calls are removed as well.
        /// </summary>
        [Conditional("DEBUG_LOGS")]
        private static void Log(string text)
        { 
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned, so with no connection the
        /// result is InternetNotReachable even if the user is also logged out.
        /// </summary>
        public static ErrorType CheckAccess()
        {
            if (!InternetReachability)
                return ErrorType.InternetNotReachable;
            if (!PlayFabAuthentication.Initialized)
                return ErrorType.PluginNotInitialized;
            if (!PlayFabAuthentication.LoggedIn)
                return ErrorType.UserNotLoggedIn;
            return ErrorType.None;
        }

        /// <summary>
        /// Form field names sent to the PHP endpoint.
        /// </summary>
        private static readonly string textType = "type";
        private static readonly string textTitleID = "titleID";
        private static readonly string textArg1 = "arg1";
        private static readonly string textArg2 = "arg2";
        private static readonly string phpLink = "https://php.example/PlayFab.php";

        /// <summary>
        /// Posts type as the enum's integer value, the PlayFab title id and both arguments as form
        /// fields. The result arrives later through onResult, from a coroutine on
        /// PlayFabController.
        /// </summary>
        public static void RunPhpScript(PhpActionType actionType, string arg1, string arg2, RunPhpScriptResult onResult, object customData = null)
        {
            WWWForm www_form = new WWWForm();
            www_form.AddField(textType, (int)actionType);
            www_form.AddField(textTitleID, PlayFabSettings.TitleId);
            www_form.AddField(textArg1, arg1);
            www_form.AddField(textArg2, arg2);
            PlayFabController.StartCoroutine(PhpScript(new WWW(phpLink, www_form), onResult, customData));
        }


        /// <summary>
        /// Yields once per frame until the request finishes or reports an error. A completed
        /// response is parsed as PhpResult JSON; an error yields ConnectionFailed with empty data.
        /// </summary>
        static IEnumerator<WWW> PhpScript(WWW www, RunPhpScriptResult onResult, object customData)        
        {
            //wait for request to complete
            while (!www.isDone && string.IsNullOrEmpty(www.error))
                yield return null;
            PhpResult res;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                res = JsonUtility.FromJson<PhpResult>(www.text);
            }
            else
            {
                res = new PhpResult() { resultType = PhpResultType.ConnectionFailed, data = string.Empty };
            }
            if (onResult != null)
            {
                onResult(res, customData);
            }
        }

        /// <summary>
        /// Builds one PlayerStatisticVersion per element of StatisticVersions, in order; an object
        /// without that key gives an empty array. Each field is filled only when present with the
        /// expected JSON type, and a date string that fails DateTime.TryParse leaves its field at
        /// the default. Parsed dates are converted with ToUniversalTime.
        /// </summary>
        static internal PlayerStatisticVersion[] JsonObjectToPlayerStatisticVersion(JsonObject playerStatisticVersionJson)
        {
            PlayerStatisticVersion[] playerStatisticVersions = new PlayerStatisticVersion[0];

            if (playerStatisticVersionJson.Keys.Contains("StatisticVersions"))
            {
                JsonArray versions = (JsonArray)playerStatisticVersionJson["StatisticVersions"];
                playerStatisticVersions = new PlayerStatisticVersion[versions.Count];
                for (int i = 0; i < versions.Count; i++)
                {
                    PlayerStatisticVersion playerStatisticVersion = new PlayerStatisticVersion();
                    JsonObject version = (JsonObject)versions[i];
                    if (version.Keys.Contains("StatisticName") && version["StatisticName"].GetType() == typeof(string))
                    {
                        playerStatisticVersion.StatisticName = (string)version["StatisticName"];
                    }
                    if (version.Keys.Contains("Version") && version["Version"].GetType() == typeof(ulong))
                    {
                        // The unsigned value is narrowed to uint; in the default unchecked
                        // context, values above uint.MaxValue lose their high bits.
                        playerStatisticVersion.Version = (uint)((ulong)version["Version"]);
                    }
                    DateTime temp;
                    if (version.Keys.Contains("ActivationTime") && version["ActivationTime"].GetType() == typeof(string) && DateTime.TryParse((string)version["ActivationTime"], out temp))
                    {
                        playerStatisticVersion.ActivationTime = temp.ToUniversalTime();
                    }
                    if (version.Keys.Contains("ScheduledActivationTime") && version["ScheduledActivationTime"].GetType() == typeof(string) && DateTime.TryParse((string)version["ScheduledActivationTime"], out temp))
                    {
                        playerStatisticVersion.ScheduledActivationTime = temp.ToUniversalTime();
                    }
                    if (version.Keys.Contains("ScheduledDeactivationTime") && version["ScheduledDeactivationTime"].GetType() == typeof(string) && DateTime.TryParse((string)version["ScheduledDeactivationTime"], out temp))
                    {
                        playerStatisticVersion.ScheduledDeactivationTime = temp.ToUniversalTime();
                    }
                    if (version.Keys.Contains("DeactivationTime") && version["DeactivationTime"].GetType() == typeof(string) && DateTime.TryParse((string)version["DeactivationTime"], out temp))
                    {
                        playerStatisticVersion.DeactivationTime = temp.ToUniversalTime();
                    }
                    playerStatisticVersions[i] = playerStatisticVersion;
                }
            }
            return playerStatisticVersions;
        }

		/// <summary>
		/// JsonUtility cannot parse a top-level JSON array, so the array text in data is wrapped as
		/// the players field of an object before parsing.
		/// </summary>
		public static List<UserLeaderboardData> PlayerLeaderboardEntryJsonToUserLeaderboardDataList(string data)
		{
			var wrappedData = "{\"players\":" + data + "}";
			return ToPlayerLeaderboardDataList(JsonUtility.FromJson<PlayerLeaderboardEntries>(wrappedData).players);
		}

		/// <summary>
		/// Copies the id, display name, position and statistic value of each entry, keeping their
		/// order.
		/// </summary>
		static List<UserLeaderboardData> ToPlayerLeaderboardDataList(List<PlayerLeaderboardEntry> entryList)
        {
            List<UserLeaderboardData> data = new List<UserLeaderboardData>();
            for (int i = 0; i < entryList.Count; i++)
            {
                data.Add(new UserLeaderboardData()
                {
                    playFabId = entryList[i].PlayFabId,
                    displayName = entryList[i].DisplayName,
                    position = entryList[i].Position,
                    value = entryList[i].StatValue
                });
            }
            return data;
        }
	}
}
