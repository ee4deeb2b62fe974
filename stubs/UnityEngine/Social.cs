// Stand-in for the Unity engine (not a rebuild): Social, the sign-in and leaderboard front.
// Authenticate succeeds as a local player; reported scores and opened screens are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static readonly List<(string board, long score)> ReportedScores = new List<(string board, long score)>();
        public static int LeaderboardUIShown, AchievementsUIShown;

        public static void ShowLeaderboardUI() { LeaderboardUIShown++; }
        public static void ShowAchievementsUI() { AchievementsUIShown++; }

        // Fails unless signed in, like the service.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated) ReportedScores.Add((board, score));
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
