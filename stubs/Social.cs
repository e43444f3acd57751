// Stand-in for the Unity engine's Social API and the platform's game service behind it: a local user who
// always signs in, leaderboards with no scores, and achievements whose reported progress is kept here.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
    }

    public interface ILocalUser
    {
        string userName { get; }
        string id { get; }
        bool underage { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        string id { get; set; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public string userName { get; private set; }
            public string id { get; private set; }
            public bool underage { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                userName = "Player";
                id = "local-player";
                callback(true);
            }
        }

        private class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
        }

        public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

        public static ILocalUser localUser { get; } = new LocalUser();

        /// <summary>
        /// The ID is ignored, and the callback runs at once with an empty array, where a real
        /// platform loads the board's scores.
        /// </summary>
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { callback(new IScore[0]); }

        public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

        public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard shown"); }

        public static void ShowAchievementsUI() { Debug.Log("Social: achievements shown"); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            ReportedProgress[achievementID] = progress;
            callback(true);
        }
    }
}
