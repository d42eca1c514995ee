/*
 * Checks the ad manager through what the game prints. The tests cover the banner at start-up,
 * interstitials that take turns among the ad networks with a pause between them, the
 * rewarded-video callback, and quitting after an ad when asked. They also cover opt-out periods,
 * which are kept in prefs and read again at later starts.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void InterstitialsGoRoundTheNetworksTwoSecondsApart()
    {
        using (var play = new Play())
        {
            Assert.Contains("[AdMob] banner", play.Output);
            Assert.Contains("[AppLovin] interstitial shown", play.Run("call AdsManager.ShowInterstitial"));
            // The first interstitial went to AppLovin. 1.5 seconds later is too soon, so nothing
            // prints. After two more seconds the next network in turn is used: Unity Ads, then
            // AdMob, StartApp and AdBuddiz, and after those five it returns to AppLovin.
            Assert.Equal("", play.Run("wait 1.5", "call AdsManager.ShowInterstitial"));
            Assert.Contains("[Unity Ads]", play.Run("wait 2", "call AdsManager.ShowInterstitial"));
            Assert.Contains("[AdMob] interstitial", play.Run("wait 2", "call AdsManager.ShowInterstitial"));
            Assert.Contains("[StartApp]", play.Run("wait 2", "call AdsManager.ShowInterstitial"));
            Assert.Contains("[AdBuddiz] interstitial shown", play.Run("wait 2", "call AdsManager.ShowInterstitial"));
            Assert.Contains("[AppLovin] interstitial shown", play.Run("wait 2", "call AdsManager.ShowInterstitial"));
            Assert.False(EngineHost.QuitRequested);
        }
    }

    [Fact]
    public void RewardedVideoCallsBackOnce()
    {
        using (var play = new Play())
        {
            int rewards = 0;
            AdsManager.Instance.ShowRewardedVideo(() => rewards++);
            // The reward arrives as an AppLovin event message sent to the Main Camera object, and
            // the callback must run exactly once.
            GameObject.Find("Main Camera").SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO");
            Assert.Equal(1, rewards);
        }
    }

    [Fact]
    public void OptOutPeriodsAreKeptAndHonouredAtTheNextStartUnderAnyCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture writes numbers with a decimal comma and dates as day.month.year, so a
        // stored opt-out time that is written and read with the current culture would not read
        // back the same. The original culture is restored in finally, so later tests are
        // unaffected.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using (var play = new Play())
            {
                // Interstitials are turned off for a day and the banner for five seconds; hiding
                // the banner prints a line containing "hidden".
                Assert.Contains("hidden", play.Run("call AdsManager.DisableAds Interstitial Day", "call AdsManager.DisableAds Banner Custom 00:00:05"));
                Assert.Equal("", play.Run("wait 3", "call AdsManager.ShowInterstitial"));
            }
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        // Second start with the same prefs: the five-second banner opt-out is expected to be over,
        // so the banner shows. The day-long interstitial opt-out still holds, so showAds is false
        // until EnabledAds turns interstitials back on. The banner is then turned off for a week.
        using (var play = new Play(keepPrefs: true))
        {
            Assert.Contains("[AdMob] banner", play.Output);
            Assert.False(AdsManager.Instance.showAds);
            Assert.Contains("[AppLovin]", play.Run("call AdsManager.DisableAds Banner Week", "call AdsManager.EnabledAds Interstitial", "call AdsManager.ShowInterstitial"));
        }
        // Third start: the week-long banner opt-out holds, so no banner is shown at start-up,
        // while interstitials stay enabled. The fourth start checks that EnabledAds Banner was
        // kept.
        using (var play = new Play(keepPrefs: true))
        {
            Assert.DoesNotContain("[AdMob] banner", play.Output);
            Assert.True(AdsManager.Instance.showAds);
            Assert.Contains("[AdMob] banner", play.Run("call AdsManager.EnabledAds Banner"));
        }
        using (var play = new Play(keepPrefs: true))
        {
            Assert.Contains("[AdMob] banner", play.Output);
        }
    }

    [Fact]
    public void QuitsAfterAnAdWhenAsked()
    {
        using (var play = new Play())
        {
            // With exitAds set, showing an interstitial also asks the engine to quit. In the first
            // test no quit is asked for.
            Assert.Contains("[AppLovin]", play.Run("call AdsManager.exitAds true", "call AdsManager.ShowInterstitial"));
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
