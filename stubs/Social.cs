// Stand-in for the engine's Social API with a sign-in service that is not rebuilt: it never
// signs in, so authentication and every achievement report answer false, and the achievements
// screen does not open.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public void Authenticate(Action<bool> callback) => callback(false);
            public bool authenticated => false;
        }

        static readonly LocalUser user = new LocalUser();
        public static SocialPlatforms.ILocalUser localUser => user;
        internal static readonly System.Collections.Generic.List<string> reported = new System.Collections.Generic.List<string>();

        /// <summary>Records what was reported; nobody is signed in, so the report fails.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reported.Add(achievementID);
            callback?.Invoke(false);
        }
        public static void ShowAchievementsUI() { }
    }
}
