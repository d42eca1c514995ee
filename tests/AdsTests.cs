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
            Assert.Equal("", play.Run("wait 1.5", "call AdsManager.ShowInterstitial"));
            Assert.Contains("[Unity Ads]", play.Run("wait 2", "call AdsManager.ShowInterstitial"));
            Assert.Contains("[AdMob] interstitial", play.Run("wait 2", "call AdsManager.ShowInterstitial"));
            Assert.Contains("[StartApp]", play.Run("wait 2", "call AdsManager.ShowInterstitial"));
            Assert.Contains("[AdBuddiz] interstitial shown", play.Run("wait 2", "call AdsManager.ShowInterstitial"));
            Assert.Contains("[AppLovin] interstitial shown", play.Run("wait 2", "call AdsManager.ShowInterstitial"));
        }
    }

    [Fact]
    public void RewardedVideoCallsBackOnce()
    {
        using (var play = new Play())
        {
            int rewards = 0;
            AdsManager.Instance.ShowRewardedVideo(() => rewards++);
            GameObject.Find("Main Camera").SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO");
            Assert.Equal(1, rewards);
        }
    }

    [Fact]
    public void OptOutPeriodsAreKeptAndHonouredAtTheNextStart()
    {
        using (var play = new Play())
        {
            AdsManager.Instance.DisableAds(AdsManager.AdType.Interstitial, AdsManager.PeriodType.Day);
            AdsManager.Instance.DisableAds(AdsManager.AdType.Banner, AdsManager.PeriodType.Session);
            Assert.Equal("", play.Run("wait 3", "call AdsManager.ShowInterstitial"));
        }
        using (var play = new Play(keepPrefs: true))
        {
            Assert.Contains("[AdMob] banner", play.Output);
            Assert.False(AdsManager.Instance.showAds);
            AdsManager.Instance.DisableAds(AdsManager.AdType.Banner, AdsManager.PeriodType.Week);
            AdsManager.Instance.EnabledAds(AdsManager.AdType.Interstitial);
            Assert.Contains("[AppLovin]", play.Run("call AdsManager.ShowInterstitial"));
        }
        using (var play = new Play(keepPrefs: true))
        {
            Assert.DoesNotContain("[AdMob] banner", play.Output);
        }
    }

    [Fact]
    public void QuitsAfterAnAdWhenAsked()
    {
        using (var play = new Play())
        {
            AdsManager.Instance.exitAds = true;
            play.Run("call AdsManager.ShowInterstitial", "wait 2");
            Assert.False(EngineHost.QuitRequested);
            play.Run("call AdsManager.ShowInterstitial");
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
