// Stand-in for the sign-in and leaderboard services: Unity's Social API with its local platform and
// Game Center (UnityEngine.SocialPlatforms), and Google Play Games (GooglePlayGames). A local player
// signs in; reported scores are kept for this run and the leaderboard UI prints them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();

        internal static void Forget()
        {
            Active = new Local();
            Local.scores.Clear();
            GooglePlayGames.PlayGamesPlatform.instance = null;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }

    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    /// <summary>The platform on this device: it is also its own local player.</summary>
    public class Local : ISocialPlatform, ILocalUser
    {
        internal static readonly List<(string board, long score)> scores = new();
        protected string defaultBoard;
        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }
        public string userName => "Local Player";

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine($"{GetType().Name}: {userName} signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores.Add((board, score));
            callback(true);
        }

        public void ShowLeaderboardUI() => Print(defaultBoard);

        protected static void Print(string board) =>
            Console.WriteLine($"Leaderboard {board}: " + string.Join(", ", scores.Where(s => board == null || s.board == board).Select(s => s.score)));
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : Local
    {
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) => Print(leaderboardID);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        internal static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public static bool DebugLogEnabled;
        public static void Activate() => UnityEngine.Social.Active = Instance;
        public void SetDefaultLeaderboardForUI(string leaderboardId) => defaultBoard = leaderboardId;
        public string GetToken() => authenticated ? "token:" + userName : null;
    }
}

namespace GooglePlayGames.BasicApi
{
    // The scripts import this namespace but call nothing in it; a namespace needs a type to exist.
    public enum SignInStatus { Success, NotAuthenticated }
}
