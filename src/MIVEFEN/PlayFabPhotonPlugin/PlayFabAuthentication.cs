/*
 * Keeps the plug-in's title settings and the signed-in player's session in static properties.
 * Initialize stores the title id, version and token settings. LogIn then signs in by custom id and
 * records the PlayFab id and session ticket before calling OnSuccess. Everything stays in memory
 * for the rest of the run.
 */
using PlayFab;
using PlayFab.ClientModels;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    /// <summary>
    /// The plug-in's title settings and the signed-in player's session.
    /// </summary>
    public static class PlayFabAuthentication
    {
        public static bool Initialized { get; private set; }
        public static bool LoggedIn { get; private set; }
        public static string SessionTicket { get; private set; }
        public static string PlayFabId { get; private set; }
        /// <summary>The version signed into each cloud-script call's token.</summary>
        public static string Version { get; private set; }
        public static string TokenSecretKey { get; private set; }
        /// <summary>Seconds a token stays valid.</summary>
        public static int TokenValidTime { get; private set; }

        public static void Initialize(string titleId, string version, string tokenSecretKey, int tokenValidTime)
        {
            PlayFabSettings.TitleId = titleId;
            Version = version;
            TokenSecretKey = tokenSecretKey;
            TokenValidTime = tokenValidTime;
            Initialized = true;
        }

        /// <summary>
        /// Signs in with the device's custom id, making the account on first use.
        /// </summary>
        public static void LogIn(string customId, CustomDataResult OnSuccess, CustomDataError OnFail, object customData)
        {
            var error = PlayFabHelper.CheckAccess();
            // UserNotLoggedIn is let through because this call is the sign-in. Any other access
            // error fails at once with an empty message and no request.
            if (error != ErrorType.None && error != ErrorType.UserNotLoggedIn)
            {
                // Both callbacks may be null, and customData is handed back unchanged.
                if (OnFail != null)
                    OnFail(error, string.Empty, customData);
                return;
            }
            var request = new LoginWithCustomIDRequest() { CustomId = customId };
            // The session fields and LoggedIn are set before OnSuccess runs, so the callback can
            // already use them.
            PlayFabClientAPI.LoginWithCustomID(request, result =>
            {
                PlayFabId = result.PlayFabId;
                SessionTicket = result.SessionTicket;
                LoggedIn = true;
                if (OnSuccess != null)
                    OnSuccess(customData);
            }, fail =>
            {
                // Service failures are reported as ErrorType.PlayFab with the service's own
                // message.
                if (OnFail != null)
                    OnFail(ErrorType.PlayFab, fail.ErrorMessage, customData);
            });
        }
    }
}
