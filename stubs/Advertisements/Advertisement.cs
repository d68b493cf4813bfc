// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network is reachable, so no video is ready unless a test loads one.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static ShowResult? loadedVideo;

        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) { isInitialized = true; }

        /// <summary>True once initialized and a video is loaded (only LoadVideo loads one).</summary>
        public static bool IsReady(string placementId) => isInitialized && loadedVideo.HasValue;

        /// <summary>Plays the loaded video (used up) and reports its result; with none loaded the result is Failed.</summary>
        public static void Show(string placementId = null, ShowOptions options = null)
        {
            ShowResult result = isInitialized && loadedVideo.HasValue ? loadedVideo.Value : ShowResult.Failed;
            loadedVideo = null;
            options?.resultCallback?.Invoke(result);
        }

        /// <summary>Test hook: loads one video whose showing ends with the given result.</summary>
        public static void LoadVideo(ShowResult result) { loadedVideo = result; }

        internal static void ResetForNewWorld() { loadedVideo = null; isInitialized = false; }
    }
}
