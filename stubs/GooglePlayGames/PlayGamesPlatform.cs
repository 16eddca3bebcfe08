// Stand-in for Google Play Games (not Google's code; sign-in and leaderboards are a service that is not rebuilt here):
// a player is signed in only when the environment variable PLAY_GAMES_PLAYER names one; leaderboards keep each
// player's best score in memory while the program runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        readonly SortedDictionary<string, SortedDictionary<string, long>> leaderboards = new SortedDictionary<string, SortedDictionary<string, long>>();
        string player;

        public static void Activate() => Social.Active = Instance;

        public ILocalUser localUser => this;
        public string userName => player;
        // Set by a test: the avatar has not finished loading when it is read.
        public static bool ImageLoading;
        public Texture2D image => player == null || ImageLoading ? null : new Texture2D(96, 96) { name = "avatar of " + player };

        public void Authenticate(Action<bool> callback)
        {
            string name = Environment.GetEnvironmentVariable("PLAY_GAMES_PLAYER");
            player = string.IsNullOrEmpty(name) ? null : name;
            callback(player != null);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (player == null)
            {
                callback(false);
                return;
            }
            if (!leaderboards.TryGetValue(board, out var scores))
            {
                leaderboards[board] = scores = new SortedDictionary<string, long>();
            }
            scores[player] = Math.Max(score, scores.GetValueOrDefault(player, long.MinValue));
            callback(true);
        }

        /// <summary>
        /// Prints the boards as text here, where Google Play Games opens its own leaderboard screen
        /// instead.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboards:");
            foreach (var (board, scores) in leaderboards)
            {
                Console.WriteLine("Leaderboard " + board + ": " + string.Join(", ", scores));
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    // The scripts import this namespace and call nothing in it.
    internal static class Namespace
    {
    }
}

// Named only by the Java binding interfaces Result and Stats, which nothing calls.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
