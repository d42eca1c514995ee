/*
 * Checks the sharing window and the leaderboard. The sharing window shares to Facebook, signs in
 * to Twitter by PIN and tweets. The leaderboard window opens once, comes to the front and shares
 * the score, and its daily table is tested with a low and a high player score. Reminders scheduled
 * at start-up are checked on Android and on the default platform.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
    [Fact]
    public void SharingWindowSharesToFacebookAndSignsInAndTweetsOnTwitter()
    {
        using (var play = new Play())
        {
            bool? tweeted = null;
            // The texts fill the message and the two buttons, "Look at my car" is the shared text,
            // and the callback receives whether the tweet succeeded.
            SharingUI.Instance.Show("Hi", "On Facebook", "On Twitter", "Look at my car", null, ok => tweeted = ok);
            Assert.Equal(new[] { "Hi", "On Facebook", "On Twitter" }, new[] { "Message", "FB/Text", "Twitter/Text" }.Select(Play.Text));
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("[Facebook] shared: Look at my car", play.Run("click FB"));
            // After the Facebook share the complete mark shows and the FB button turns grey.
            Assert.True(Play.Get<Image>("FBComplete").enabled);
            Assert.Equal(Color.grey, Play.Get<Image>("MainPanel/FB").color);

            Assert.Contains("Open https://", play.Run("click Twitter", "click Login"));
            Assert.Contains("sign-in failed", play.Run("type Pin", "click PinOK"));
            Assert.Equal("Touch to login", Play.Text("Login/Text"));
            play.Run("type Pin 4321", "click PinOK");
            Assert.Equal("player4321", Play.Text("Login/Text"));
            Assert.Contains("@player4321 tweeted: Look at my car", play.Run("click Post"));
            Assert.True(tweeted);
            Assert.True(Play.Active("MainPanel") && Play.Get<Image>("TwitterComplete").enabled);
            // After the tweet, clicking Twitter again does not open the Twitter panel.
            play.Run("click Twitter");
            Assert.False(Play.Active("TwitterPanel"));
            // Escape closes the window without printing an error and ends the pause.
            Assert.DoesNotContain("Error", play.Run("key Escape"));
            Assert.False(Play.Active("SharingPanel"));
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void SharingWindowBacksOutOfTwitterThenCloses()
    {
        using (var play = new Play())
        {
            // Back returns from the Twitter panel to the main panel, and Close shuts only the
            // sharing window, leaving the leaderboard below it.
            play.Run("call MultiplayerPanel.ShowLeaderboard", "click Share", "click Twitter", "click Back");
            Assert.True(Play.Active("MainPanel") && !Play.Active("TwitterPanel"));
            play.Run("click MainPanel/Close");
            Assert.False(Play.Active("SharingPanel"));
            Assert.True(Play.Active("MultiplayerPanel(Clone)"));
        }
    }

    [Fact]
    public void LeaderboardOpensOnceComesToTheFrontSharesTheScoreAndCloses()
    {
        using (var play = new Play())
        {
            PlayerPrefs.SetInt("Score", 77);
            // Clicking Leaderboard while it is open but under the shop brings the same window to
            // the front instead of making a second one.
            play.Run("click Leaderboard", "call ShopUI.Show", "click Leaderboard");
            Assert.Single(EngineHost.LiveObjects(), g => g.name == "MultiplayerPanel(Clone)");
            Assert.True(UIManager.isTopWindow(MultiplayerPanel.Instance.GetComponent<Canvas>()));
            play.Run("click Share");
            Assert.Equal("Your score 77", Play.Text("SharingPanel/MainPanel/Message"));
            // The first Escape closes the sharing window and the second the leaderboard.
            play.Run("key Escape", "key Escape");
            Assert.False(Play.Active("MultiplayerPanel(Clone)"));
            play.Run("click Leaderboard", "click MultiplayerPanel(Clone)/Close");
            Assert.False(Play.Active("MultiplayerPanel(Clone)"));
        }
    }

    static string[] Rows()
    {
        // Gives the Nick texts of the table's rows in order.
        return Play.Get<RectTransform>("MultiplayerPanel(Clone)/Table").GetComponentsInChildren<Text>().Where(t => t.name == "Nick").Select(t => t.text).ToArray();
    }

    [Fact]
    public void DailyTableShowsTheTopThreeAndThePlayerBetweenTwoAboveAndTwoBelow()
    {
        using (var play = new Play())
        {
            play.Run("click Leaderboard");
            string[] rows = Rows();
            // Nine rows: the top three, a "..." row, then two users above the player, the player
            // and two below. With no stored score the player ranks 100th, so the two rows below
            // are empty. Lime marks first place and red the player.
            Assert.Equal(9, rows.Length);
            Assert.StartsWith("<color=\"lime\">1.", rows[0]);
            Assert.StartsWith("3.", rows[2]);
            Assert.Equal("...", rows[3]);
            Assert.Equal(new[] { "98.", "99.", "<color=\"red\">100.Player</color>", "", "" }, rows.Skip(4).Select(r => r.StartsWith("98.") || r.StartsWith("99.") ? r.Substring(0, 3) : r));
            int[] scores = Multiplayer.Users.Instance.currentUsers.Where(u => u.name != "Player").Select(u => u.score).ToArray();
            // The other users are kept in ascending score order, and calling ChangeTop for DAY
            // again keeps the same scores.
            Assert.Equal(scores.OrderBy(s => s), scores);
            Assert.Equal(0, Multiplayer.Users.Instance.GetCurrentPositionRealPlayer());
            Multiplayer.Users.Instance.ChangeTop(Multiplayer.Users.Period.DAY);
            Assert.Equal(scores, Multiplayer.Users.Instance.currentUsers.Where(u => u.name != "Player").Select(u => u.score));
            play.Run("key Escape");
            // With a score of 1000000 the player Ace ranks first. The top row and the player's row
            // both show 1.Ace, and the two rows above the player stay empty.
            PlayerPrefs.SetInt("Score", 1000000);
            PlayerPrefs.SetString("NickName", "Ace");
            play.Run("click Leaderboard");
            Assert.Equal(new[] { "<color=\"lime\">1.Ace</color>", "", "", "<color=\"red\">1.Ace</color>" }, Rows().Where((r, i) => i == 0 || i == 4 || i == 5 || i == 6));
        }
    }

    [Fact]
    public void RemindersAreScheduledOnAndroidOnlyWithTextsFromAppInfo()
    {
        using (var play = new Play(platform: RuntimePlatform.Android))
        {
            string[] lines = play.Output.Split('\n').Where(l => l.StartsWith("[LocalNotification]")).ToArray();
            // The prefix "[LocalNotification]" and a space take 20 characters, so the next 14 hold
            // the number and delay. There are three reminders, at one, two and three hours, and
            // each text must come from AppInfo's list.
            Assert.Equal(new[] { "#1 in 01:00:00", "#2 in 02:00:00", "#3 in 03:00:00" }, lines.Select(l => l.Substring(20, 14)));
            Assert.All(lines, l => Assert.Contains(l.Substring(l.IndexOf(" - ") + 3).Trim(), AppInfo.Instance.notifications));
        }
        using (var play = new Play())
        {
            // On the default Linux platform no reminders are scheduled.
            Assert.DoesNotContain("[LocalNotification]", play.Output);
        }
    }
}
