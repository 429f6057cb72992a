// Stand-in for the backend's client SDK (PlayFab): the client calls the game's scripts make, with
// the SDK's signatures. Each call is answered at once by the in-process service stand-in
// (PlayFabService), and its result or error carries the request's CustomData as the real client's do.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public enum PlayFabErrorCode
    {
        Success = 0,
        InvalidReceipt = 1021,
        ReceiptAlreadyUsed = 1022,
        APIRequestLimitExceeded = 1199,
        APIConcurrentRequestLimitExceeded = 1287
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public object CustomData;
    }

    public static class PlayFabClientAPI
    {
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null) =>
            Answer(PlayFabService.Login(request.CustomId), request, resultCallback, errorCallback, customData);

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null) =>
            Answer(PlayFabService.ExecuteCloudScript(request), request, resultCallback, errorCallback, customData);

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null) =>
            Answer(new GetTimeResult { Time = PlayFabService.Clock() }, request, resultCallback, errorCallback, customData);

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null) =>
            Answer(PlayFabService.ValidateGooglePlayPurchase(request), request, resultCallback, errorCallback, customData);

        static void Answer<TResult>(object answer, object request, Action<TResult> resultCallback, Action<PlayFabError> errorCallback, object customData) where TResult : PlayFabResultCommon
        {
            if (answer is PlayFabError error)
            {
                error.CustomData = customData;
                errorCallback?.Invoke(error);
                return;
            }
            var result = (TResult)answer;
            result.Request = request;
            result.CustomData = customData;
            resultCallback?.Invoke(result);
        }
    }
}

// The SDK's transport lives here; the scripts only import the namespace, which other assemblies
// see only through a type in it.
namespace PlayFab.Internal
{
    static class NamespaceAnchor
    {
    }
}
