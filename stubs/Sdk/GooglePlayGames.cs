// Stand-in for the sign-in and leaderboard SDK (GooglePlayGames, .BasicApi): Activate makes it the Social
// platform, sign-in succeeds, reported scores are kept per leaderboard, ShowLeaderboardUI logs the board.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, LeaderboardScoreData> boards = new Dictionary<string, LeaderboardScoreData>();
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("PlayGames: signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.ContainsKey(board)) boards[board] = new LeaderboardScoreData { Id = board };
            boards[board].Scores.Add(score);
            Debug.Log("PlayGames: score " + score + " reported to " + board);
            callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            var scores = boards.TryGetValue(board, out var data) ? data.Scores.OrderByDescending(s => s) : Enumerable.Empty<long>();
            Debug.Log("PlayGames: leaderboard " + board + ": " + string.Join(", ", scores));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class LeaderboardScoreData
    {
        public string Id;
        public List<long> Scores = new List<long>();
    }
}
