// Stand-ins for Unity's services: Analytics (prints each event), Advertisement (an ad always plays
// to its end here; the banner keeps a shown flag) and the Social API (a local player; best score kept
// per board). No real service is reached.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var parts = new List<string>();
            foreach (var pair in eventData) parts.Add(pair.Key + "=" + pair.Value);
            Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", parts));
            return AnalyticsResult.Ok;
        }
    }
}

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

        public static bool isSupported { get { return true; } }

        /// <summary>
        /// gameId is ignored, and IsReady turns true at once with no service contacted.
        /// </summary>
        public static void Initialize(string gameId) { initialized = true; }

        public static bool IsReady() { return initialized; }

        public static void Show(ShowOptions options)
        {
            Debug.Log("Advertisement: video shown");
            // Reports Finished at once without playing anything, so every ad counts as watched to
            // its end.
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }

        public static class Banner
        {
            static readonly HashSet<string> loadedIds = new HashSet<string>();
            public static bool isShown { get; private set; }

            public static void Load(string placementId) { loadedIds.Add(placementId); }
            public static void Show(string placementId) { isShown = loadedIds.Contains(placementId); }
            public static void Hide(bool destroy = false) { isShown = false; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public string userName { get { return Environment.UserName; } }

            public void Authenticate(Action<bool> callback)
            {
                // Always reports success.
                callback(true);
            }
        }

        static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            // Keeps only the best score per board in memory; nothing is sent anywhere.
            if (!best.TryGetValue(board, out long old) || score > old) best[board] = score;
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboard:");
            foreach (var pair in best) Debug.Log("  " + pair.Key + ": " + localUser.userName + " " + pair.Value);
        }
    }
}
