/*
 * Declares the plug-in's callback delegates, the enums for script answers and errors, and plain
 * data types for web-script results, statistic versions and leaderboards. ScriptResultType and
 * ErrorType share most names but not numbers: WrongLeaderboardID is 1 in one and 8 in the other. A
 * plain cast between them would therefore pair different meanings. Some pairs also differ in name,
 * such as TournamentConfigurationError and TournamentConfiguration.
 */
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void CustomDataResult(object customData);
    /// <summary>
    /// Error callbacks get the type and a message, which LogIn leaves empty for errors found before
    /// any request.
    /// </summary>
    public delegate void CustomDataError(ErrorType errorType, string message, object customData);
    public delegate void CloudScriptResult(object value, object customData);
    public delegate void Error(ErrorType errorType, string message);
    public delegate void RunPhpScriptResult(PhpResult result, object customData);

    /// <summary>Which part of the plug-in a cloud-script call belongs to.</summary>
    public enum ScriptType
    {
        /// <summary>
        /// With a single value, every script call reports this type.
        /// </summary>
        PlayFabAuthentication
    }

    /// <summary>
    /// The ResultType a cloud script answers. OK must stay the lowest value and InvalidToken the
    /// highest: PlayFabHelper range-checks the answer against them.
    /// </summary>
    public enum ScriptResultType
    {
        OK,
        WrongLeaderboardID,
        ServerScript,
        ValueNotHigher,
        PreviousIterationDoesntExist,
        UserNotInLeaderboard,
        RateLimit,
        WrongSessionTicket,
        TournamentConfigurationError,
        PlayerAlreadyInTournament,
        TournamentNotOpened,
        PlayerFinishTournament,
        PlayerNotInTournament,
        TournamentNotExist,
        TournamentJoinClosed,
        GuildNameOwned,
        PlayerAlreadyInGuild,
        InvalidGuildConfiguration,
        GuildNotExist,
        GuildMaxMemberCount,
        PlayerNotInGuild,
        PlayerNotLeader,
        PlayerNotRequested,
        LeaderCantLeave,
        MultiplayerConfigurationError,
        UserDoesntFinishTournament,
        PlayersAlreadySaved,
        PlayerBanned,
        InvalidToken
    }

    public enum ErrorType
    {
        /// <summary>
        /// Zero, the enum's default, means no error; LogIn treats it as access granted.
        /// </summary>
        None,
        PlayFab,
        InternetNotReachable,
        PluginNotInitialized,
        UserNotLoggedIn,
        RequestRateLimitExceeded,
        ReceiptAlreadyUsed,
        InvalidParams,
        WrongLeaderboardID,
        ServerScript,
        ValueNotHigher,
        PreviousIterationDoesntExist,
        UserNotInLeaderboard,
        WrongSessionTicket,
        TournamentConfiguration,
        PlayerAlreadyInTournament,
        TournamentNotOpened,
        PlayerFinishTournament,
        PlayerNotInTournament,
        TournamentNotExist,
        TournamentJoinClosed,
        GuildNameOwned,
        PlayerAlreadyInGuild,
        InvalidGuildConfiguration,
        GuildNotExist,
        GuildMaxMemberCount,
        PlayerNotInGuild,
        PlayerNotLeader,
        PlayerNotRequested,
        LeaderCantLeave,
        InvalidMultiplayerConfiguration,
        UserDoesntFinishTournament,
        PlayersAlreadySaved,
        PlayerBanned,
        InvalidToken
    }

    /// <summary>The action the web script runs.</summary>
    public enum PhpActionType
    {
        None
    }

    public enum PhpResultType
    {
        OK,
        ConnectionFailed
    }

    [Serializable]
    public class PhpResult
    {
        /// <summary>
        /// JsonUtility reads and writes this as its integer, so OK is 0 and ConnectionFailed is 1.
        /// </summary>
        public PhpResultType resultType;
        public string data;
    }

    public class PlayerStatisticVersion
    {
        public string StatisticName;
        public uint Version;
        public DateTime ActivationTime;
        public DateTime? ScheduledActivationTime;
        public DateTime? ScheduledDeactivationTime;
        public DateTime? DeactivationTime;
    }

    public class UserLeaderboardData
    {
        public string playFabId;
        public string displayName;
        /// <summary>Zero-based place.</summary>
        public int position;
        public int value;
    }

    /// <summary>A leaderboard's JSON array wrapped under "players" for JsonUtility.</summary>
    [Serializable]
    public class PlayerLeaderboardEntries
    {
        /// <summary>
        /// The field name must match the key the array is wrapped under, or JsonUtility leaves the
        /// list null.
        /// </summary>
        public List<PlayerLeaderboardEntry> players;
    }
}
