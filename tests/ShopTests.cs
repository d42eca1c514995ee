/*
 * Checks the shop. Shop.BuyItem is tried with gold, sharing and real-money purchases. The shop
 * window is checked for its pause, its item list, its sounds and its bought notification, and
 * Escape must close windows from the top down. The notification buttons must place and size their
 * panels. Restoring purchases must work on Apple platforms only.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Gives "none" when neither callback has run by the time BuyItem returns, as when an item
    /// waits for a share.
    /// </summary>
    static string Buy(string id)
    {
        string result = "none";
        Shop.Instance.BuyItem(Shop.Instance.GetItemByID(id), item => result = "bought " + item.id, () => result = "refused");
        return result;
    }

    [Fact]
    public void BuyingPaysWithGoldVideoOrSharingAndRefusesWithoutGoldOrAtTheMax()
    {
        using (var play = new Play())
        {
            Assert.Null(Shop.Instance.GetItemByID("Nothing"));
            // RemoveADS costs 300 gold: refused with 0 and bought with 350, leaving 50. Once
            // bought it is at its max count, so with 350 gold again it is refused and the gold is
            // untouched.
            Assert.Equal("refused", Buy("RemoveADS"));
            AchievementsManager.AddGold(350);
            Assert.Equal("bought RemoveADS", Buy("RemoveADS"));
            Assert.Equal(50, AchievementsManager.CurrentGold);
            AchievementsManager.AddGold(300);
            Assert.Equal("refused", Buy("RemoveADS"));
            Assert.Equal(350, AchievementsManager.CurrentGold);

            // Gold1 needs no gold and adds 10: 350 + 10 = 360.
            Assert.Equal("bought Gold1", Buy("Gold1"));
            Assert.Equal(360, AchievementsManager.CurrentGold);

            // Gold2 opens the sharing panel instead of finishing. Sharing to Facebook adds 25 (360
            // + 25 = 385) and closes the panel.
            Assert.Equal("none", Buy("Gold2"));
            Assert.Equal("Share to get this goods!", Play.Text("SharingPanel/MainPanel/Message"));
            play.Run("click FB");
            Assert.Equal(385, AchievementsManager.CurrentGold);
            Assert.False(Play.Active("SharingPanel"));
        }
    }

    [Fact]
    public void ShopWindowOpensOnTopPausedListsTheItemsInUseBuysWithSoundAndClosesOnEscape()
    {
        using (var play = new Play())
        {
            // With useAds off while the window is built, the list has no item priced "10 gold",
            // and five items are shown.
            Shop.Instance.useAds = false;
            play.Run("call ShopUI.Show");
            Shop.Instance.useAds = true;
            // The shop pauses the game while it is open, and Escape restores a time scale of 1.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(5, Play.Get<RectTransform>("MainWindow/Items").childCount);
            Assert.DoesNotContain(ShopUI.Instance.GetComponentsInChildren<Text>(), t => t.text == "10 gold");
            // With no gold the purchase fails and plays the error clip. After 300 gold is added it
            // succeeds with the success clip and leaves 0 gold, so that item costs 300.
            play.Run("click Buy#5");
            AudioSource sound = SoundPlayer.Instance.GetComponent<AudioSource>();
            Assert.Equal(ShopUI.Instance.error, sound.clip);
            play.Run("call AchievementsManager.AddGold 300", "click Buy#5");
            Assert.True(sound.isPlaying && sound.clip == ShopUI.Instance.success);
            Assert.Equal("0", Play.Text("MainWindow/Gold"));
            Assert.Equal("The item was bought\nNo ads", Play.Text("UINotification(Clone)/Panel/Text"));
            // Listed again with the ads item, and the item at its max count has no Buy button.
            Assert.Equal(5, ShopUI.Instance.GetComponentsInChildren<Button>().Count(b => b.name == "Buy"));

            play.Run("key Escape");
            Assert.False(Play.Active("MainWindow"));
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void EscapeClosesOnlyTheTopWindowAndThePauseEndsWithTheLast()
    {
        using (var play = new Play())
        {
            // Each Escape closes only the window on top: first the sharing panel, then the
            // leaderboard. The game stays paused while the shop is still open and resumes only
            // when the last window closes.
            play.Run("call ShopUI.Show", "call MultiplayerPanel.ShowLeaderboard", "click Share", "key Escape");
            Assert.False(Play.Active("SharingPanel"));
            Assert.True(Play.Active("MultiplayerPanel(Clone)") && Play.Active("MainWindow"));
            play.Run("key Escape");
            Assert.False(Play.Active("MultiplayerPanel(Clone)"));
            Assert.Equal(0f, Time.timeScale);
            play.Run("key Escape");
            Assert.False(Play.Active("MainWindow"));
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void GoldPacksAddTheirGoldAndRemoveAdsTurnsTheAdsOff()
    {
        using (var play = new Play())
        {
            // With test payments on, real-money purchases succeed. Gold4 adds 500. RemoveADS turns
            // ads off by storing a banner opt-out time more than 700 days ahead, so an
            // interstitial prints nothing.
            UnityPurchasing.testPays = true;
            Buy("Gold4");
            Assert.Equal(500, AchievementsManager.CurrentGold);
            Buy("RemoveADS");
            Assert.False(AdsManager.Instance.showAds);
            Assert.True(DateTime.Parse(PlayerPrefs.GetString("AdsManager_DisableAd_Time_Banner")) > DateTime.Now.AddDays(700));
            Assert.Equal("", play.Run("call AdsManager.ShowInterstitial"));
        }
    }

    [Fact]
    public void InAppPurchaseFailsUnpaidSucceedsWhenATestPaysAndRestoresOnAppleOnly()
    {
        using (var play = new Play())
        {
            // The start-up output already holds the line printed when the 100 gold product is set
            // up.
            Assert.Contains("Item 100 gold has been added to builder", play.Output);
            // Unpaid, Gold3 is refused and the gold stays 0. Paid, it succeeds and adds 100.
            Assert.Equal("refused", Buy("Gold3"));
            Assert.Equal(0, AchievementsManager.CurrentGold);
            UnityPurchasing.testPays = true;
            Assert.Equal("bought Gold3", Buy("Gold3"));
            Assert.Equal(100, AchievementsManager.CurrentGold);
            // Restoring purchases on the default Linux platform prints "Not supported", while on
            // iPhone it goes ahead.
            Assert.Contains("Not supported", play.Run("call Purchaser.RestorePurchases"));
        }
        using (var play = new Play(platform: RuntimePlatform.IPhonePlayer))
        {
            Assert.Contains("RestorePurchases continuing: True", play.Run("call Purchaser.RestorePurchases"));
        }
    }

    [Theory]
    [InlineData("TopSmall", 0, 250, 400, 100)]
    [InlineData("TopBig", 0, 200, 600, 200)]
    [InlineData("MiddleSmall", 0, 0, 400, 100)]
    [InlineData("MiddleBig", 0, 0, 600, 200)]
    [InlineData("BottomSmall", 0, -250, 400, 100)]
    [InlineData("BottomBig", 0, -200, 600, 200)]
    public void EachNotificationButtonShowsItAtItsPlaceAndSizeUntilItsTime(string button, float x, float y, float width, float height)
    {
        // At 0.1 seconds the panel is not yet at its place. By 0.6 seconds it must be at the given
        // position and size, and after another 3 seconds the notification is gone.
        using (var play = new Play())
        {
            play.Run("click " + button, "wait 0.1");
            RectTransform panel = Play.Get<RectTransform>("UINotification(Clone)/Panel");
            Assert.NotEqual(new Vector3(x, y, 0), panel.position);
            play.Run("wait 0.5");
            Assert.Equal(new Vector3(x, y, 0), panel.position);
            Assert.Equal(new Vector3(width, height, 0), (Vector3)panel.sizeDelta);
            Assert.Equal("Test notification", Play.Text("UINotification(Clone)/Panel/Text"));
            play.Run("wait 3");
            Assert.False(Play.Active("UINotification(Clone)"));
        }
    }

    [Fact]
    public void OpenShopButtonOpensTheShop()
    {
        using (var play = new Play())
        {
            // The OpenShop button must bring up the shop's main window.
            play.Run("click OpenShop");
            Assert.True(Play.Active("ShopUI/MainWindow"));
        }
    }
}
