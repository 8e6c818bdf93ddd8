// Stand-in for Google Play Games' PlayGamesPlatform and BasicApi configuration: sign-in succeeds, each leaderboard
// keeps its best score, each achievement its furthest progress, the UIs print.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// Builder offers only Build here, and the configuration it returns carries no
            /// settings; the plugin's builder also has options such as EnableSavedGames.
            /// </summary>
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Play Games: signed in");
            callback?.Invoke(true);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        readonly Dictionary<string, long> best = new Dictionary<string, long>();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public ILocalUser localUser { get; } = new PlayGamesLocalUser();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.TryGetValue(board, out long b) || score > b)
                best[board] = score;
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (!achievements.TryGetValue(achievementId, out double p) || progress > p)
                achievements[achievementId] = progress;
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI() =>
            Debug.Log("Play Games leaderboard:" + (best.Count == 0 ? " no scores" : string.Concat(best.Select(kv => " " + kv.Key + " " + kv.Value))));

        public void ShowAchievementsUI() =>
            Debug.Log("Play Games achievements:" + (achievements.Count == 0 ? " no progress" : string.Concat(achievements.Select(kv => " " + kv.Key + " " + kv.Value))));
    }
}
