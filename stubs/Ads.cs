// Stand-ins for the ad networks the scripts call (Unity Ads, AdMob, Heyzap, AppLovin, StartApp):
// not the networks. Each call prints one line saying what the network was asked; no ad is ever
// loaded here, so the readiness checks answer false.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Initialize(string gameId)
        {
            Console.WriteLine("Unity Ads: initialize " + gameId);
        }

        public static bool IsReady()
        {
            Console.WriteLine("Unity Ads: is an ad ready? no");
            return false;
        }

        public static void Show()
        {
            Console.WriteLine("Unity Ads: show");
        }
    }
}

namespace admob
{
    public enum AdPosition { TOP_LEFT, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_RIGHT }

    public class AdSize
    {
        public readonly int width, height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Admob
    {
        static readonly Admob instance = new Admob();

        public static Admob Instance()
        {
            return instance;
        }

        static void Say(string what)
        {
            Console.WriteLine("AdMob: " + what);
        }

        public void initAdmob(string bannerId, string interstitialId)
        {
            Say($"init {bannerId} {interstitialId}");
        }

        public void loadInterstitial()
        {
            Say("load interstitial");
        }

        public void showInterstitial()
        {
            Say("show interstitial");
        }

        public bool isInterstitialReady()
        {
            Say("is the interstitial ready? no");
            return false;
        }

        public void showNativeBannerRelative(AdSize size, AdPosition position, int marginY, string unitId, string name)
        {
            Say($"show banner {name} {size.width}x{size.height} at {position}");
        }

        public void removeNativeBanner(string name)
        {
            Say("remove banner " + name);
        }
    }
}

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void Start(string publisherId, int options)
        {
            Console.WriteLine("Heyzap: start " + publisherId);
        }
    }

    public static class HZInterstitialAd
    {
        public static void Fetch()
        {
            Console.WriteLine("Heyzap: fetch interstitial");
        }

        public static bool IsAvailable()
        {
            Console.WriteLine("Heyzap: is an interstitial available? no");
            return false;
        }

        public static void Show()
        {
            Console.WriteLine("Heyzap: show interstitial");
        }
    }
}

public static class AppLovin
{
    public static void SetSdkKey(string key)
    {
        Console.WriteLine("AppLovin: SDK key " + key);
    }

    public static void InitializeSdk()
    {
        Console.WriteLine("AppLovin: initialize");
    }

    public static void PreloadInterstitial()
    {
        Console.WriteLine("AppLovin: preload interstitial");
    }

    public static void ShowInterstitial()
    {
        Console.WriteLine("AppLovin: show interstitial");
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void init()
        {
            Console.WriteLine("StartApp: init");
        }

        public static void loadAd()
        {
            Console.WriteLine("StartApp: load ad");
        }

        public static void showAd()
        {
            Console.WriteLine("StartApp: show ad");
        }

        public static void showSplash()
        {
            Console.WriteLine("StartApp: show splash");
        }
    }
}
