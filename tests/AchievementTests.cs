/*
 * Checks the achievements and the profile window that shows them. The first test covers each
 * achievement's level targets, gold rewards, description and unlocked state as progress grows. The
 * second covers how a claim pays gold and moves a levelled achievement on, and the third opens the
 * window from the leaderboard. Each test starts a fresh Play run, so progress and gold saved in
 * prefs by another test do not carry over.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievementTests
{
    /// <summary>
    /// Single throws when no achievement, or more than one, has the id, so a renamed id fails here
    /// rather than later.
    /// </summary>
    static Achievement Get(string id)
    {
        return AchievementsManager.Achievements.Single(a => a.id == id);
    }

    [Fact]
    public void LevelsTargetsRewardsAndTheDescriptionFollowTheProgress()
    {
        using (new Play())
        {
            // builder needs 5 at level one and pays 10. Once it reaches 5 it is unlocked, and
            // NextLevel moves it to a target of 20 paying 30, locked again. One more NextLevel
            // passes its last level, which gives a target and reward of 0 and leaves it unlocked.
            Achievement builder = Get("builder"), racer = Get("racer"), car = Get("first_car");
            Assert.Equal(("Place 5 blocks", 10, false), (builder.Description, builder.RewardedGold, builder.Unlocked));
            builder.AddProgress(5);
            Assert.True(builder.Unlocked);
            builder.NextLevel();
            Assert.Equal(("Place 20 blocks", 30, false), (builder.Description, builder.RewardedGold, builder.Unlocked));
            builder.NextLevel();
            Assert.Equal((0, 0, true), (builder.MaxProgress, builder.RewardedGold, builder.Unlocked));

            // racer goes from 3 wins paying 10 to 8 wins paying 20.
            Assert.Equal(("Win 3 races", 10), (racer.Description, racer.RewardedGold));
            racer.NextLevel();
            Assert.Equal((8, 20), (racer.MaxProgress, racer.RewardedGold));

            // first_car has a single level, so after it is completed NextLevel keeps its target of
            // 1 and reward of 50 and leaves it unlocked.
            Assert.Equal((1, 50, false), (car.MaxProgress, car.RewardedGold, car.Unlocked));
            car.AddProgress(1);
            car.NextLevel();
            Assert.Equal((1, 50, true), (car.MaxProgress, car.RewardedGold, car.Unlocked));
        }
    }

    [Fact]
    public void ClaimingAddsTheGoldOnceMovesALevelledOneOnAndRebuildsTheWindow()
    {
        using (var play = new Play())
        {
            // Progress is written to prefs before the window opens, so the panels show the stored
            // values: builder 5 of 5, first_car 1 of 1 and racer 1 of 3.
            PlayerPrefs.SetInt("AchProgress_builder", 5);
            PlayerPrefs.SetInt("AchProgress_first_car", 1);
            PlayerPrefs.SetInt("AchProgress_racer", 1);
            play.Run("call AchievementsUI.ShowProfileWindow");
            Assert.Equal(("Builder", "Place 5 blocks"), (Play.Text("builder/Name"), Play.Text("builder/Description")));
            Assert.Equal(Play.Get<AchievementPanel>("builder").unlockedColor, Play.Get<Image>("builder").color);
            Assert.Equal(Play.Get<AchievementPanel>("racer").lockedColor, Play.Get<Image>("racer").color);
            // racer's bar is its progress over its target: 1 / 3.
            Assert.Equal(1f / 3, Play.Get<Image>("racer/Progress").fillAmount, 3);
            Assert.False(Play.Active("racer/RewardButton"));
            Assert.Equal("+10", Play.Text("builder/RewardButton/Text"));

            play.Run("click builder/RewardButton");
            // The claim adds builder's 10 gold and moves it to level two. Its bar becomes 5 / 20 =
            // 0.25 and its button hides because it is no longer unlocked. The rebuilt list still
            // holds three panels, not duplicates.
            Assert.Equal(("10", "Place 20 blocks"), (Play.Text("ProfileWindow/Gold"), Play.Text("builder/Description")));
            Assert.Equal(0.25f, Play.Get<Image>("builder/Progress").fillAmount, 3);
            Assert.False(Play.Active("builder/RewardButton"));
            Assert.Equal(3, Play.Get<RectTransform>("ProfileWindow/Achievements").childCount);

            play.Run("click first_car/RewardButton");
            // 10 from builder plus 50 from first_car. first_car stays complete, but its button
            // hides, so it cannot be claimed twice.
            Assert.Equal(60, AchievementsManager.CurrentGold);
            Assert.False(Play.Active("first_car/RewardButton"));

            play.Run("click racer");
            Assert.Equal("Share with friends", Play.Text("SharingPanel/MainPanel/Message"));
        }
    }

    [Fact]
    public void LeaderboardAchievementsButtonShowsTheProfileOnTopWithEveryAchievementAndTheGold()
    {
        using (var play = new Play())
        {
            AchievementsManager.AddGold(42);
            // The window opened from the leaderboard must sit above it, show the gold added
            // before, and list the panels in the order builder, racer, first_car. Escape then
            // closes only the profile.
            play.Run("call MultiplayerPanel.ShowLeaderboard", "click Achievements");
            Assert.True(UIManager.isTopWindow(AchievementsUI.Instance.GetComponent<Canvas>()));
            Assert.Equal("42", Play.Text("ProfileWindow/Gold"));
            Assert.Equal(new[] { "builder", "racer", "first_car" }, Play.Get<RectTransform>("ProfileWindow/Achievements").GetComponentsInChildren<AchievementPanel>().Select(p => p.name));
            play.Run("key Escape");
            Assert.False(Play.Active("ProfileWindow"));
            Assert.True(Play.Active("MultiplayerPanel(Clone)"));
        }
    }
}
