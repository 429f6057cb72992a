using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public static class PlayFabPluginSettings
    {
        /// <summary>The longest wait, in seconds, before a throttled call is resent.</summary>
        public static float MaxRequestTime = 10f;
        /// <summary>Replaces the UTC clock when set.</summary>
        public static Func<DateTime> GetDate;
        /// <summary>Replaces the engine's reachability check when set.</summary>
        public static Func<bool> CheckInternetConnection;
        public static bool LogEnable;
        public static Action<string> LogAction;
    }
}
