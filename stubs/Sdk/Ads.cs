// Stand-ins for the ad SDKs that AdsManager calls: Unity Ads, AdMob, AppLovin, StartApp and
// AdBuddiz. Each loads when asked, is ready once loaded, prints the ad it shows and then raises
// what that SDK raises after an ad.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool loaded;

        public static void Initialize(string appId, bool testMode)
        {
            loaded = true;
        }

        public static bool IsReady()
        {
            return loaded;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[Unity Ads] shows " + (placementId ?? "an interstitial"));
            // Unity Ads calls the result callback only after the player closes the ad. This stub
            // calls it at once, always with Finished, and IsReady is true straight after
            // Initialize.
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdSize
    {
        Banner
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        readonly string id;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            id = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Show();
        }

        public void Show()
        {
            Debug.Log("[AdMob] banner " + id + " shown");
        }

        public void Hide()
        {
            Debug.Log("[AdMob] banner " + id + " hidden");
        }
    }

    public class InterstitialAd
    {
        readonly string id;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            id = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Debug.Log("[AdMob] interstitial " + id + " shown");
            // The AdMob SDK raises OnAdClosed when the player closes the ad. This stub raises it
            // inside Show, before Show returns.
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            Debug.Log("[AdMob] interstitial " + id + " destroyed");
        }
    }
}

public static class AppLovin
{
    static string listener;
    static bool interstitial;
    static bool rewarded;

    public static void InitializeSdk()
    {
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listener = gameObjectName;
    }

    public static void PreloadInterstitial()
    {
        interstitial = true;
    }

    public static void LoadRewardedInterstitial()
    {
        rewarded = true;
    }

    public static bool HasPreloadedInterstitial()
    {
        return interstitial;
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewarded;
    }

    public static void ShowInterstitial()
    {
        interstitial = false;
        Debug.Log("[AppLovin] interstitial shown");
        // AppLovin delivers these events later, as the ad is displayed and hidden. This stub sends
        // both through SendMessage during the Show call itself.
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    public static void ShowRewardedInterstitial()
    {
        rewarded = false;
        Debug.Log("[AppLovin] rewarded video shown");
        Send("REWARDAPPROVEDINFO");
        Send("HIDDENREWARDED");
    }

    static void Send(string ev)
    {
        GameObject go = GameObject.Find(listener);
        if (go != null) go.SendMessage("onAppLovinEventReceived", ev);
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        static bool loaded;

        public static void init()
        {
        }

        public static void loadAd()
        {
            loaded = true;
        }

        public static void showAd()
        {
            Debug.Log(loaded ? "[StartApp] ad shown" : "[StartApp] no ad loaded");
            loaded = false;
        }
    }
}

public static class AdBuddizManager
{
    public static event Action didHideAd;

    internal static void HideAd()
    {
        if (didHideAd != null) didHideAd();
    }
}

public static class AdBuddizRewardedVideoManager
{
    public static event Action didFetch;
    public static event Action didComplete;
    public static event Action<string> didFail;
    public static event Action didNotComplete;

    internal static void Fetched()
    {
        if (didFetch != null) didFetch();
    }

    internal static void Completed()
    {
        if (didComplete != null) didComplete();
    }
}

public static class AdBuddizBinding
{
    static bool cached;

    public static void SetAndroidPublisherKey(string key)
    {
    }

    public static void SetIOSPublisherKey(string key)
    {
    }

    public static void CacheAds()
    {
        cached = true;
    }

    public static bool IsReadyToShowAd()
    {
        return cached;
    }

    public static void ShowAd()
    {
        Debug.Log("[AdBuddiz] interstitial shown");
        AdBuddizManager.HideAd();
    }

    public static class RewardedVideo
    {
        static bool fetched;

        public static void Fetch()
        {
            fetched = true;
            AdBuddizRewardedVideoManager.Fetched();
        }

        public static bool IsReadyToShow()
        {
            return fetched;
        }

        public static void Show()
        {
            fetched = false;
            Debug.Log("[AdBuddiz] rewarded video shown");
            AdBuddizRewardedVideoManager.Completed();
            Fetch();
        }
    }
}
