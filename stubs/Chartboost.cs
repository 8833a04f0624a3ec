// Plain stand-in for the Chartboost ad service: caching marks content as cached, showing prints it
// and opens its view, and the back key closes an open view.
using UnityEngine;

namespace Chartboost
{
    public static class CBBinding
    {
        static bool s_interstitialCached, s_moreAppsCached, s_viewOpen;

        public static void init() { }

        public static void cacheInterstitial(string location) { s_interstitialCached = true; }
        public static void cacheMoreApps() { s_moreAppsCached = true; }
        public static bool hasCachedInterstitial(string location) { return s_interstitialCached; }
        public static bool hasCachedMoreApps() { return s_moreAppsCached; }

        public static void showInterstitial(string location) { Show("interstitial"); }
        public static void showMoreApps() { Show("more-apps view"); }

        static void Show(string what)
        {
            Engine.Print("Chartboost " + what + " shown");
            s_viewOpen = true;
        }

        /// <summary>True when an open view took the back key and closed.</summary>
        public static bool onBackPressed()
        {
            if (!s_viewOpen)
                return false;
            s_viewOpen = false;
            Engine.Print("Chartboost view closed");
            return true;
        }
    }
}
