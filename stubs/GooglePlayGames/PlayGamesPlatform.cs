// Stand-in for the Google Play Games plug-in (GooglePlayGames), a sign-in stand-in: Activate makes
// the platform the engine's social platform; its local user signs in when the device is online and
// stays signed in until SignOut.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(Social.Active = Instance);

        public ILocalUser localUser => this;

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = Application.internetReachability != NetworkReachability.NotReachable;
            callback(authenticated, authenticated ? null : "No connection");
        }

        public void SignOut() => authenticated = false;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(authenticated);
    }
}
