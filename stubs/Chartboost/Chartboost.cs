// Stand-in for the Chartboost SDK (ChartboostSDK): no interstitial is ever cached unless a test caches one.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static event Action<CBLocation> didCloseInterstitial;

        public static void setAutoCacheAds(bool autoCacheAds) { }

        /// <summary>No network here: the request never fills.</summary>
        public static void cacheInterstitial(CBLocation location) { }
        public static bool hasInterstitial(CBLocation location) => cached.Contains(location);

        /// <summary>A cached interstitial is shown and closed at once (used up), raising didCloseInterstitial.</summary>
        public static void showInterstitial(CBLocation location)
        {
            if (cached.Remove(location)) didCloseInterstitial?.Invoke(location);
        }

        /// <summary>Test hook: caches one interstitial at the location.</summary>
        public static void CacheForTest(CBLocation location) { cached.Add(location); }

        internal static void ResetForNewWorld() { cached.Clear(); didCloseInterstitial = null; }
    }
}
