// Stand-ins for the outside services: Unity Ads (UnityEngine.Advertisements), Google Play Games
// (GooglePlayGames, GooglePlayGames.BasicApi) and Unity's Social API (UnityEngine.SocialPlatforms).
// Nothing is sent anywhere: sign-in answers with the host's setting (signed out unless set), an ad
// ends with the result the host set (Skipped unless set), reports are kept in memory and answered.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        /// <summary>Stand-in only: how the next ad ends; only a host or test sets it.</summary>
        public static ShowResult nextResult = ShowResult.Skipped;
        /// <summary>Stand-in only: the placements shown.</summary>
        public static readonly List<string> shown = new List<string>();

        public static void Initialize(string gameId) => initialized = true;
        public static bool IsReady(string placementId) => initialized;
        public static void Show(string placementId, ShowOptions options)
        {
            shown.Add(placementId);
            options?.resultCallback?.Invoke(nextResult);
        }

        internal static void Reset() { initialized = false; nextResult = ShowResult.Skipped; shown.Clear(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The active platform; PlayGamesPlatform.Activate puts itself here.</summary>
        public static ISocialPlatform Active { get; set; } = new GooglePlayGames.PlayGamesPlatform();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool savedGames { get; private set; }

        public class Builder
        {
            bool savedGames;
            public Builder EnableSavedGames() { savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { savedGames = savedGames };
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using UnityEngine;

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        public static bool DebugLogEnabled;
        /// <summary>Stand-in only: whether sign-in succeeds; only a host or test sets it.</summary>
        public static bool signInSucceeds;
        /// <summary>Stand-in only: what was reported, in memory.</summary>
        public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public PlayGamesClientConfiguration configuration { get; private set; }
        public bool authenticated { get; private set; }

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public static void InitializeInstance(PlayGamesClientConfiguration config) => Instance.configuration = config;
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

        public ILocalUser localUser => this;
        public void Authenticate(Action<bool> callback)
        {
            authenticated = signInSucceeds;
            callback?.Invoke(authenticated);
        }
        public void SignOut() => authenticated = false;
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) achievements[achievementID] = progress;
            callback?.Invoke(authenticated);
        }
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated) scores[board] = score;
            callback?.Invoke(authenticated);
        }
        public void ShowAchievementsUI() => Debug.Log("[Play Games] achievements UI");
        /// <summary>Stand-in only: how many times the leaderboard was shown; never to a signed-out player.</summary>
        public static int leaderboardsShown;
        public void ShowLeaderboardUI()
        {
            if (!authenticated) { Debug.LogError("[Play Games] leaderboard UI not shown: nobody is signed in"); return; }
            leaderboardsShown++;
            Debug.Log("[Play Games] leaderboard UI");
        }

        internal static void Reset()
        {
            instance = null; DebugLogEnabled = false; signInSucceeds = false; leaderboardsShown = 0;
            achievements.Clear(); scores.Clear();
            Social.Active = new PlayGamesPlatform();
        }
    }
}
