// Stand-in for the game engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): it
// answers through the active platform, which a sign-in plug-in sets; until one is active the user
// is not signed in and nothing is reported.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool, string> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}

namespace UnityEngine
{
    using SocialPlatforms;

    public static class Social
    {
        sealed class NoPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;

            public void Authenticate(Action<bool, string> callback) => callback(false, "No social platform is active");

            public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
        }

        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new NoPlatform()); }
            set { active = value; }
        }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
    }
}
