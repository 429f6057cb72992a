// Stand-in for the backend service behind the client SDK (PlayFab), plain and in-process: a login
// makes or finds the player of a custom id and opens a session; GetTime answers the clock; cloud
// script runs the handler that a run or a test registered under the function's name (the server
// scripts are not part of this project), and an unknown function answers the platform's
// CloudScriptNotFound script error; Google Play receipts are refused, since nothing was paid,
// unless a test switched acceptance on.
using System;
using System.Collections.Generic;
using System.Text.Json;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace PlayFab
{
    public static class PlayFabService
    {
        static readonly Dictionary<string, Func<ExecuteCloudScriptRequest, object>> handlers = new Dictionary<string, Func<ExecuteCloudScriptRequest, object>>();
        static readonly Dictionary<string, string> players = new Dictionary<string, string>();
        static readonly HashSet<string> usedReceipts = new HashSet<string>();

        /// <summary>The service's clock (UTC).</summary>
        public static Func<DateTime> Clock = () => DateTime.UtcNow;

        /// <summary>Off: every Google Play receipt is refused as invalid.</summary>
        public static bool AcceptPurchases;

        /// <summary>
        /// The handler answers the FunctionResult (sent as JSON, so it arrives parsed), a
        /// PlayFabError to fail the call, or an ExecuteCloudScriptResult with a script Error and Logs.
        /// </summary>
        public static void Register(string functionName, Func<ExecuteCloudScriptRequest, object> handler) => handlers[functionName] = handler;

        public static void Reset()
        {
            handlers.Clear();
            players.Clear();
            usedReceipts.Clear();
            Clock = () => DateTime.UtcNow;
            AcceptPurchases = false;
        }

        internal static LoginResult Login(string customId)
        {
            if (!players.TryGetValue(customId, out var id))
                players[customId] = id = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
            return new LoginResult { PlayFabId = id, SessionTicket = id + "-" + Guid.NewGuid().ToString("N").ToUpperInvariant() };
        }

        internal static object ExecuteCloudScript(ExecuteCloudScriptRequest request)
        {
            if (!handlers.TryGetValue(request.FunctionName, out var handler))
                return new ExecuteCloudScriptResult { Error = new ScriptExecutionError { Error = "CloudScriptNotFound", Message = "No function named " + request.FunctionName + " was found to execute" } };
            var answer = handler(request);
            if (answer is PlayFabError)
                return answer;
            var result = answer as ExecuteCloudScriptResult ?? new ExecuteCloudScriptResult { FunctionResult = answer };
            result.FunctionResult = Parsed(result.FunctionResult);
            result.Logs?.ForEach(log => log.Data = Parsed(log.Data));
            return result;
        }

        static object Parsed(object value) => value == null ? null : PlayFabSimpleJson.DeserializeObject(JsonSerializer.Serialize(value));

        internal static object ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request)
        {
            if (!AcceptPurchases)
                return new PlayFabError { Error = PlayFabErrorCode.InvalidReceipt, ErrorMessage = "Invalid receipt" };
            if (!usedReceipts.Add(request.ReceiptJson))
                return new PlayFabError { Error = PlayFabErrorCode.ReceiptAlreadyUsed, ErrorMessage = "Receipt already used" };
            return new ValidateGooglePlayPurchaseResult();
        }
    }
}
