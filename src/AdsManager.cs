using GoogleMobileAds.Api;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Persistent ad singleton: banners, interstitials across several networks in turn, rewarded video
/// and timed opt-out stored in PlayerPrefs.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance { get; set; }

    public string AdbuddizIdANDROID;
    public string AdbuddizIdIOS;

    public string AdMobBannerIdANDROID;
    public string AdMobInterstitialIdANDROID;
    public string AdMobBannerIdIOS;
    public string AdMobInterstitialIdIOS;

    public string UnityAdsIdANDROID;
    public string UnityAdsIdIOS;

    BannerView bannerView;
    InterstitialAd interstitial;

    bool admobInterShown;
    bool unityadsInterShown;
    bool adbuddizInterShown;
    bool appLovinInterShown;
    bool startappShown;

    public bool showAds = true;

    /// <summary>
    /// Interstitials need at least 2 seconds of enabled time between calls; delay starts full so
    /// the first call may show.
    /// </summary>
    float delay = 2f;
    float maxDelay = 2f;

    /// <summary>
    /// When set, closing an ad quits the application.
    /// </summary>
    [HideInInspector]
    public bool exitAds;

    public enum PeriodType
    {
        Session,
        Day,
        Week,
        Forever,
        Custom
    }

    public enum AdType
    {
        Banner,
        Interstitial,
        ALL
    }

    /// <summary>
    /// Reward callback; it is cleared after one call or on failure so it fires at most once.
    /// </summary>
    public delegate void RewardedVideoDelegate();
    AdsManager.RewardedVideoDelegate rewardedVideoComplete;

    void Awake()
    {
        if (Instance == null)
        {
            // The first instance survives scene loads; later ones remove only this component, not
            // their GameObject.
            DontDestroyOnLoad(gameObject);
            Instance = this;
            if (Application.isEditor)
            {
                // Ads are off in the editor, but Start sets them on again.
                showAds = false;
                this.enabled = false;
            }
        }
        else
        {
            Destroy(this);
        }
    }


    string keyDisableTimeBanner = "AdsManager_DisableAd_Time_Banner";
    string keyDisableTimeInter = "AdsManager_DisableAd_Time_Inter";
    //=============================================================================================================================================
    // INIT =======================================================================================================================================
    //=============================================================================================================================================
    void Start()
    {
        AdbuddizIdANDROID = "ADBUDDIZ_ANDROID_PUBLISHER_KEY";
        UnityAdsIdANDROID = "UNITY_ADS_ANDROID_GAME_ID";
        AdMobBannerIdANDROID = "ADMOB_ANDROID_BANNER_UNIT_ID";
        AdMobInterstitialIdANDROID = "ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";


        AdbuddizIdIOS = "ADBUDDIZ_IOS_PUBLISHER_KEY";
        UnityAdsIdIOS = "UNITY_ADS_IOS_GAME_ID";
        AdMobBannerIdIOS = "ADMOB_IOS_BANNER_UNIT_ID";
        AdMobInterstitialIdIOS = "ADMOB_IOS_INTERSTITIAL_UNIT_ID";


        showAds = true;
        this.enabled = true;


        //AppLovin ---------------------------------------------
        AppLovin.InitializeSdk();
        // The listener is the object named Main Camera, which receives onAppLovinEventReceived
        // messages.
        AppLovin.SetUnityAdListener("Main Camera");
        AppLovin.PreloadInterstitial();
        AppLovin.LoadRewardedInterstitial();//----------------

        //Start App --------------------------------------------
        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();//-------------------

        //AdMob -----
        TimeSpan timeLeftBanner = (LoadTimeDisableAds(keyDisableTimeBanner) - DateTime.Now);
        // The banner is requested only when its opt-out ends within 10 seconds, or has passed or
        // was never saved.
        if (timeLeftBanner.TotalSeconds < 10)
        {
            RequestAdMobBanner();
        }
        TimeSpan timeLeftInter = LoadTimeDisableAds(keyDisableTimeInter) - DateTime.Now;
        // A saved interstitial opt-out more than 10 seconds ahead keeps interstitials off.
        if (timeLeftInter.TotalSeconds >= 10)
        {
            showAds = false;
        }

        // An interstitial is loaded anyway so it is ready if ads are enabled again.
        RequestAdmobInter();//------------

        //adbuddiz -----
        AdBuddizBinding.SetAndroidPublisherKey(AdbuddizIdANDROID);
        AdBuddizBinding.SetIOSPublisherKey(AdbuddizIdIOS);

        // OnEnable subscribed already; taking that off first keeps one subscription, which
        // OnDisable removes.
        AdBuddizManager.didHideAd -= DidHideAd;
        AdBuddizManager.didHideAd += DidHideAd;
        AdBuddizBinding.RewardedVideo.Fetch();

        AdBuddizBinding.CacheAds();//--------

        // UnityAds -----
        // The Android id is used on every platform.
        Advertisement.Initialize(UnityAdsIdANDROID, false);
    }

    /// <summary>
    /// Enabled Ad
    /// </summary>
    /// <param name="adTypes">message = AdTypes.Interstitial</param>
    public void EnabledAds(AdType adTypes = AdType.Banner)
    {
        switch (adTypes)
        {
            case AdType.Banner:
                SetEnableBanner();
                break;
            case AdType.Interstitial:
                SetEnableInterstitial();
                break;
            case AdType.ALL:
                SetEnableBanner();
                SetEnableInterstitial();
                break;
        }
    }

    /// <summary>
    /// Disable Ads
    /// </summary>
    /// <param name="adTypes">message = AdsManager.AdTypes.Interstitial</param>
    /// <param name="periodType">message = AdsManager.PeriodType.Week</param>
    public void DisableAds(AdType adTypes = AdType.Banner, PeriodType periodType = PeriodType.Session, TimeSpan customPeriod = default(TimeSpan))
    {
        TimeSpan disableTimeSpan = new TimeSpan();
        switch (periodType)
        {
            case PeriodType.Custom:
                // Only whole seconds of the custom period are kept; for example 90.7 s becomes 90
                // s.
                disableTimeSpan = new TimeSpan(0, 0, (int)customPeriod.TotalSeconds);
                break;
            case PeriodType.Session:
                // Session stores an end time of now, so the opt-out has no effect after a restart.
                disableTimeSpan = new TimeSpan(0);
                break;
            case PeriodType.Day:
                disableTimeSpan = new TimeSpan(1, 0, 0, 0);
                break;
            case PeriodType.Week:
                disableTimeSpan = new TimeSpan(7, 0, 0, 0);
                break;
            case PeriodType.Forever:
                // Forever means 730 days.
                disableTimeSpan = new TimeSpan(730, 0, 0, 0, 0);
                break;
        }

        switch (adTypes)
        {
            case AdType.Banner:
                SetDisableBanner(disableTimeSpan);
                break;
            case AdType.Interstitial:
                SetDisableInterstitial(disableTimeSpan);
                break;
            case AdType.ALL:
                SetDisableBanner(disableTimeSpan);
                SetDisableInterstitial(disableTimeSpan);
                break;
        }
    }

    void SetEnableBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
        else
        {
            // No banner was requested at Start while the banner was opted out.
            RequestAdMobBanner();
        }
        SaveTimeDisableAds(keyDisableTimeBanner, DateTime.Now);
    }
    void SetEnableInterstitial()
    {
        showAds = true;
        SaveTimeDisableAds(keyDisableTimeInter, DateTime.Now);
    }
    void SetDisableBanner(TimeSpan customPeriod = default(TimeSpan))
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
        SaveTimeDisableAds(keyDisableTimeBanner, DateTime.Now.Add(customPeriod));
    }
    void SetDisableInterstitial(TimeSpan customPeriod = default(TimeSpan))
    {
        showAds = false;
        SaveTimeDisableAds(keyDisableTimeInter, DateTime.Now.Add(customPeriod));
    }
    void SaveTimeDisableAds(string key, DateTime endTime)
    {
        // Stored in the round-trip format, which reads back the same under any culture.
        PlayerPrefs.SetString(key, endTime.ToString("o"));
        PlayerPrefs.Save();
    }
    DateTime LoadTimeDisableAds(string key)
    {
        // A missing key defaults to now, meaning no opt-out. A time saved by an earlier version in
        // the culture's format is read in that format.
        string saved = PlayerPrefs.GetString(key, DateTime.Now.ToString("o"));
        DateTime loadTimeDisable;
        if (!DateTime.TryParse(saved, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out loadTimeDisable))
        {
            loadTimeDisable = DateTime.Parse(saved);
        }
        return loadTimeDisable;
    }


    public void ShowInterstitial()
    {
        if (!showAds)
        {
            return;
        }
        // Too early calls are dropped, not queued; a passing call resets the timer.
        if (delay < maxDelay)
        {
            return;
        }
        else
        {
            delay = 0;
        }

        // Each network is tried once per round in order AppLovin, Unity Ads, AdMob, StartApp,
        // AdBuddiz; its flag is set even when it has nothing ready, so the next call goes on to
        // the next network.
        if (!appLovinInterShown)
        {
            appLovinInterShown = true;
            if (AppLovin.HasPreloadedInterstitial())
            {
                AppLovin.ShowInterstitial();//APPLOVING INTER-----------------------------
                return;
            }
        }

        // UnityAds -----
        if (!unityadsInterShown)
        {
            unityadsInterShown = true;//UNITYADDS INTER-----------------------------
            if (Advertisement.IsReady())
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = UnityAdsComplete;//UnityAdsComplete
                Advertisement.Show(null, options);
                return;
            }
        }

        if (!admobInterShown)
        {
            admobInterShown = true;
            // A new AdMob interstitial is requested after showing or after a failed check, since
            // one interstitial shows once; the old one is released on close or before the new request.
            if (interstitial.IsLoaded())
            {
                interstitial.Show();//ADMOB INTER-----------------------------
                RequestAdmobInter();
                return;
            }
            else
            {
                interstitial.Destroy();
                RequestAdmobInter();
            }
        }

        if (!startappShown)
        {
            startappShown = true;
            // StartApp is shown without a ready check and ends the call.
            StartApp.StartAppWrapper.showAd();//STARTAPP-----------------------------
            StartApp.StartAppWrapper.loadAd();
            return;
        }


        if (!adbuddizInterShown)
        {
            adbuddizInterShown = true;
            if (AdBuddizBinding.IsReadyToShowAd())
            {
                AdBuddizBinding.ShowAd();//ADBUDDIZ INTER-----------------------------
            }
        }

        // Reaching here ends a round; all flags reset so the next call starts again with AppLovin.
        admobInterShown = false;
        unityadsInterShown = false;
        adbuddizInterShown = false;
        appLovinInterShown = false;
        startappShown = false;
    }

    /// <summary>
    /// Tries AppLovin, then Unity Ads, then AdBuddiz; with none ready nothing plays and the
    /// callback stays stored.
    /// </summary>
    public void ShowRewardedVideo(RewardedVideoDelegate complete)
    {
        rewardedVideoComplete = complete;

        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        }
        else if (Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = UnityAdsRewardedComplete;
            Advertisement.Show("rewardedVideoZone", options);
        }
        else if (AdBuddizBinding.RewardedVideo.IsReadyToShow())
        {
            AdBuddizBinding.RewardedVideo.Show();
        }
    }

    void Update()
    {
        if (!showAds)
        {
            return;
        }
        // The timer only runs while interstitials are enabled.
        delay += Time.deltaTime;
    }

    //ADMOB---------------------
    void RequestAdMobBanner()
    {
        bannerView = new BannerView(AdMobBannerIdANDROID, AdSize.Banner, AdPosition.Bottom);
        // Create an empty ad request.
        bannerView.LoadAd(createAdRequest());
    }
    //ADMOB---------------------
    void RequestAdmobInter()
    {
        // A new object with its own close handler replaces the old one on each request.
        interstitial = new InterstitialAd(AdMobInterstitialIdANDROID);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(createAdRequest());
    }

    AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    /// <summary>
    /// Handlers are added on enable and removed on disable so a disabled manager gets no AdBuddiz
    /// events.
    /// </summary>
    void OnEnable()
    {
        AdBuddizManager.didHideAd += DidHideAd;

        AdBuddizRewardedVideoManager.didComplete += DidComplete;
        AdBuddizRewardedVideoManager.didFetch += DidFetch;
        AdBuddizRewardedVideoManager.didFail += DidFail;
        AdBuddizRewardedVideoManager.didNotComplete += DidNotComplete;
    }

    void OnDisable()
    {
        AdBuddizManager.didHideAd -= DidHideAd;

        AdBuddizRewardedVideoManager.didComplete -= DidComplete;
        AdBuddizRewardedVideoManager.didFetch -= DidFetch;
        AdBuddizRewardedVideoManager.didFail -= DidFail;
        AdBuddizRewardedVideoManager.didNotComplete -= DidNotComplete;
    }

    void onAppLovinEventReceived(string ev)
    {
        // Use this delegate to carry out some actions based on the event description which can be one of the following:
        //
        // LOADEDINTER            - Interstitial ads has finished loading
        // LOADINTERFAILED        - Interstitial ads has failed to load
        // DISPLAYEDINTER         - Interstitial ad has been successfully shown
        // HIDDENINTER            - Interstitial ad's close button was clicked and it has gone off-screen
        //
        // LOADEDREWARDED         - Rewarded interstitial ads have finished loading
        // LOADREWARDEDFAILED     - Rewarded interstitial ads have failed to load
        // VIDEOSTARTED           - Rewarded video has begun playing. Triggered even if the ad is cancelled before the video is complete
        // REWARDAPPROVEDINFO     - The user successfully watched the ad and your callback specified in showAndNotify or showMultiAdAndNotify should be called to award the user their reward
        // REWARDAPPROVED         - Consider user's reward as having been sent as a result of a 5XX response
        // REWARDAPPROVALPENDING  - Pay out of the reward failed as a result of a 4XX response
        // QUOTAEXCEEDED          - Pay out of the reward failed because the maximum number of coins per day, per user has been exceeded
        // AUTHENTICATIONREQUIRED - Pay out of the reward failed because the publisher's user authentication credentials are required and invalid
        // INVALIDRESPONSE        - Pay out of the reward failed because a response whose format was incomprehensible was received from the publisher's server
        // NETWORKTIMEOUT         - Pay out of the reward timed out
        //
        // VIDEOCLOSED            - Rewarded video playback has been terminated, either because the user has watched the whole video or they clicked the close button
        // VIDEOPLAYBACKBEGAN     - Video ad began playing
        // VIDEOFINISHED          - Video ad finished playing
        //
        // BANNERLOADED           - A banner has been loaded
        // BANNERLOADFAILED       - A banner failed to load
        // CLOSEDBANNER           - User closed/dismissed a banner interstitial
        
        if (ev.Contains("DISPLAYEDINTER"))
        {
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            // A new AppLovin interstitial is preloaded after each one closes.
            AppLovin.PreloadInterstitial();
            if (exitAds)
            {
                Application.Quit();
            }
        }
        else if (ev.Contains("LOADEDINTER") || String.Equals(ev, "LOADINTERFAILED"))
        {
        }
        else if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            // AppLovin signals an earned reward with this event.
            DidComplete();
        }
        else if (ev.Contains("LOADEDREWARDED") || ev.Contains("LOADREWARDEDFAILED"))
        {
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial();
        }
    }

    void onAdStartedEvent() { Debug.Log("onAdStartedEvent"); }

    void onAdEndedEvent()
    {
        Debug.Log("onAdEndedEvent");
        if (exitAds)
        {
            Application.Quit();
        }
    }

    void onAdViewedEvent(double watched, double length)
    {
        Debug.Log("onAdViewedEvent. watched: " + watched + ", length: " + length);
    }

    void onCachedAdAvailableEvent() { Debug.Log("onCachedAdAvailableEvent"); }

    //ADMOB---------------------
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // The closed interstitial is released here, since a new one has replaced it.
        ((InterstitialAd)sender).Destroy();
        if (exitAds)
        {
            Application.Quit();
        }
    }

    //ADBUDDIZ---------------------
    void DidHideAd()
    {
        if (exitAds)
        {
            Application.Quit();
        }
    }

    void DidFetch()
    {
    }

    void DidFail(String adBuddizRewardedVideo)
    {
        rewardedVideoComplete = null;
    }

    void DidNotComplete()
    {
        rewardedVideoComplete = null;
    }

    void DidComplete()
    {
        if (rewardedVideoComplete != null)
        {
            // The field is cleared before calling, so a callback that starts another rewarded
            // video keeps its new callback.
            RewardedVideoDelegate temp = rewardedVideoComplete;
            rewardedVideoComplete = null;
            temp();
        }
    }

    void UnityAdsRewardedComplete(ShowResult result)
    {
        // Only a finished Unity Ads video grants the reward; skipped or failed results leave the
        // callback stored.
        if (result == ShowResult.Finished)
        {

            DidComplete();
        }
    }

    void UnityAdsComplete(ShowResult result)
    {
        if (exitAds)
        {
            Application.Quit();
        }
    }


}
