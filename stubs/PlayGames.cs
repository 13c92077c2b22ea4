// Stand-in for the Google Play Games plug-in and UnityEngine.Social: sign-in always succeeds, the
// best score of each leaderboard is kept in memory, and each call prints one line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { Console.WriteLine("Play Games: initialized"); }

        public static void Activate() { Console.WriteLine("Play Games: activated as the social platform"); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        /// <summary>
        /// As in ReportScore, the callback runs before the call returns, where the real platform
        /// answers later.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("Play Games: signed in");
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static readonly SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long kept;
            best[board] = best.TryGetValue(board, out kept) ? Math.Max(kept, score) : score;
            Console.WriteLine("Play Games: score " + score + " posted to " + board);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Play Games leaderboards: " + (best.Count == 0 ? "no scores yet" : string.Join(", ", best.Select(p => p.Key + " best " + p.Value))));
        }

        public static void ShowAchievementsUI() { Console.WriteLine("Play Games achievements: there are none"); }
    }
}
