// Stand-ins for the ad SDKs (admob, StartApp, Heyzap, UnityEngine.Advertisements): no ad network. Each ad shown
// prints one line; admob keeps the keys of the banners on screen.
using System.Collections.Generic;

namespace admob
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        readonly int width, height;
        public AdSize(int width, int height) { this.width = width; this.height = height; }
        public override string ToString() => width + "x" + height;
    }

    public enum AdPosition { TOP_LEFT, TOP_CENTER, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_RIGHT }

    public class Admob
    {
        static readonly Admob instance = new Admob();
        /// <summary>The keys of the banners on screen.</summary>
        public readonly List<string> Banners = new List<string>(), NativeBanners = new List<string>();
        bool interstitial;

        public static Admob Instance() => instance;
        public void initAdmob(string bannerId, string interstitialId) { }
        public void loadInterstitial() => interstitial = true;
        public bool isInterstitialReady() => interstitial;

        public void showInterstitial()
        {
            if (interstitial) System.Console.WriteLine("admob interstitial");
            interstitial = false;
        }

        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string key) => Put(Banners, "banner", key, size, position);
        public void showNativeBannerRelative(AdSize size, AdPosition position, int marginY, string unitId, string key) => Put(NativeBanners, "native banner", key, size, position);
        public void removeBanner(string key) => Banners.Remove(key);
        public void removeNativeBanner(string key) => NativeBanners.Remove(key);

        static void Put(List<string> shown, string kind, string key, AdSize size, AdPosition position)
        {
            if (!shown.Contains(key)) shown.Add(key);
            System.Console.WriteLine($"admob {kind} {key} {size} at {position}");
        }
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        static bool loaded;
        public static void init() { }
        public static void loadAd() => loaded = true;
        public static void showSplash() => System.Console.WriteLine("StartApp splash");

        public static void showAd()
        {
            if (loaded) System.Console.WriteLine("StartApp ad");
            loaded = false;
        }
    }
}

namespace Heyzap
{
    public static class HeyzapAds { public static void Start(string publisherId, int options) { } }

    public static class HZInterstitialAd
    {
        static bool available;
        public static void Fetch() => available = true;
        public static bool IsAvailable() => available;

        public static void Show()
        {
            if (available) System.Console.WriteLine("Heyzap interstitial");
            available = false;
        }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Ready once initialized.</summary>
    public static class Advertisement
    {
        static bool initialized;
        /// <summary>
        /// Here readiness comes at once. In the Unity Ads SDK, initializing starts an asynchronous
        /// load, and IsReady stays false until an ad has loaded.
        /// </summary>
        public static void Initialize(string gameId) => initialized = true;
        public static bool IsReady() => initialized;

        public static void Show()
        {
            if (initialized) System.Console.WriteLine("Unity Ads video");
        }
    }
}
