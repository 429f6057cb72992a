// Stand-in for the backend's client SDK (PlayFab): the request and result models of the calls the
// game's scripts make, with the SDK's names, only the members they use.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class PlayFabResultCommon
    {
        public object Request;
        public object CustomData;
    }

    public class LoginWithCustomIDRequest
    {
        public string CustomId;
    }

    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId;
        public string SessionTicket;
    }

    public enum CloudScriptRevisionOption
    {
        Live,
        Latest,
        Specific
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
        public CloudScriptRevisionOption? RevisionSelection;
        public int? SpecificRevision;
    }

    public class ExecuteCloudScriptResult : PlayFabResultCommon
    {
        public object FunctionResult;
        public List<LogStatement> Logs;
        public ScriptExecutionError Error;
    }

    public class LogStatement
    {
        public string Level;
        public string Message;
        public object Data;
    }

    public class ScriptExecutionError
    {
        public string Error;
        public string Message;
    }

    public class GetTimeRequest
    {
    }

    public class GetTimeResult : PlayFabResultCommon
    {
        public DateTime Time;
    }

    public class ValidateGooglePlayPurchaseRequest
    {
        public string ReceiptJson;
        public string Signature;
    }

    public class ValidateGooglePlayPurchaseResult : PlayFabResultCommon
    {
    }

    [Serializable]
    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int Position;
        public int StatValue;
    }
}
