// Stand-in for the Unity engine (not a rebuild): Social, the sign-in and leaderboard front.
// Authenticate succeeds as a local player; opened screens are counted.
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static int LeaderboardUIShown, AchievementsUIShown;

        public static void ShowLeaderboardUI() { LeaderboardUIShown++; }
        public static void ShowAchievementsUI() { AchievementsUIShown++; }

        // Fails unless signed in, like the service.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null) callback(localUser.authenticated);
        }

        public class LocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null) callback(true);
            }
        }
    }
}
