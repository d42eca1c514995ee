/*
 * Groups small checks. They cover an object that removes itself after a fixed time, and the voice
 * player's choice and pacing of clips. They also cover music tracks registered by name, the User
 * record's input checks and dictionary round trip, the static rewarded-video flag, and XML node
 * paths with the list's push and pop.
 */
using System;
using System.Collections.Generic;
using Multiplayer;
using UnityEngine;
using Xunit;

public class MiscTests
{
    [Fact]
    public void AutoDestructionRemovesItsObjectAfterItsTime()
    {
        using (var play = new Play())
        {
            // Still there at 4.9 seconds and gone by 5.1, which places its lifetime between the
            // two.
            play.Run("wait 4.9");
            Assert.True(Play.Active("AutoDestruction"));
            play.Run("wait 0.2");
            Assert.False(Play.Active("AutoDestruction"));
        }
    }

    [Fact]
    public void VoicePlaysStartThenClearAndEnemyOneTimeInTenNeverOverAClipOrTwiceInARow()
    {
        using (var play = new Play())
        {
            VoiceController voice = VoiceController.inst;
            AudioSource source = voice.GetComponent<AudioSource>();
            Assert.True(source.isPlaying && source.clip == voice.start);
            // A fixed seed makes the random Enemy choices the same on every run, so the ratio
            // checked below is repeatable.
            UnityEngine.Random.InitState(7);
            // The start clip plays from scene start, and 50 Enemy calls made meanwhile must not
            // replace it.
            for (int i = 0; i < 50; i++) voice.Enemy();
            Assert.Equal(voice.start, source.clip);
            play.Run("wait 2.1");
            var played = new List<AudioClip>();
            int calls = 0;
            // calls counts only requests for a clip other than the current one, since the test
            // name says a clip never plays twice in a row. After a clip starts, further Clear and
            // Enemy calls must not change it. Stop then frees the source for the next round.
            for (int i = 0; i < 2000; i++)
            {
                if (source.clip != voice.clear) calls++;
                voice.Clear();
                if (source.clip != voice.enemy) calls++;
                voice.Enemy();
                if (source.isPlaying)
                {
                    played.Add(source.clip);
                    voice.Clear();
                    voice.Enemy();
                    Assert.Equal(played[played.Count - 1], source.clip);
                    source.Stop();
                }
            }
            Assert.Equal(voice.enemy, played[0]);
            for (int i = 1; i < played.Count; i++) Assert.NotEqual(played[i - 1], played[i]);
            // About one request in ten should play: with 100 plays out of 1000 counted calls the
            // ratio is 0.1, inside 0.07 to 0.13.
            Assert.InRange(played.Count / (float)calls, 0.07f, 0.13f);
        }
    }

    [Fact]
    public void MusicTracksRegisterByNameAndPlayStopAndTakeTheVolume()
    {
        using (var play = new Play())
        {
            // The track is looked up under its name "Music", and the static volume is passed to
            // its AudioSource.
            AudioSource music = ((MMusic)MMusic.musics["Music"]).GetComponent<AudioSource>();
            MMusic.volume = 0.5f;
            Assert.Equal(0.5f, music.volume);
            ((MMusic)MMusic.musics["Music"]).Play();
            Assert.True(music.isPlaying);
            MMusic.Stop("Music");
            Assert.False(music.isPlaying);
            music.Play();
            MMusic.StopAll();
            Assert.False(music.isPlaying);
            MMusic.volume = 1f;
        }
    }

    [Fact]
    public void UserRefusesAnEmptyNameOrANegativeScoreOrLevelAndRoundTrips()
    {
        // Assert.Throws passes only for the exact type Exception, not a subclass. The cases are an
        // empty name, a negative score, a negative level, and a dictionary without a name.
        Assert.Throws<Exception>(() => new User("", 1, 1));
        Assert.Throws<Exception>(() => new User("a", -1, 1));
        Assert.Throws<Exception>(() => new User("a", 1, -1));
        Assert.Throws<Exception>(() => new User(new Dictionary<string, object> { { "score", 5L }, { "level", 1L } }));
        // Numbers are given as long in the dictionaries, and the constructor still gives int score
        // and level.
        User user = new User(new User("Ann", 120, 3).ToDictionary());
        Assert.Equal(("Ann", 120, 3), (user.name, user.score, user.level));
        user = new User(new Dictionary<string, object> { { "name", "Bob" }, { "score", 7L }, { "level", 2L } });
        Assert.Equal(7, user.score);
    }

    [Fact]
    public void RewardedVideoFlagKeepsWhatIsSet()
    {
        UserProfile.RewardedVideoShowed = true;
        Assert.True(UserProfile.RewardedVideoShowed);
        UserProfile.RewardedVideoShowed = false;
        Assert.False(UserProfile.RewardedVideoShowed);
    }

    [Fact]
    public void XmlPathsGiveListsNodesAndValuesAndTheListPopsAndPushes()
    {
        // A key path is split on '>'. Number parts index a list and other parts name a node's key.
        // A path that ends on a list gives null from GetValue.
        var save = new XMLNode { { "name", "first" } };
        var saves = new XMLNodeList();
        // Push returns the list's new count, 1 for the first node.
        Assert.Equal(1, saves.Push(save));
        var data = new XMLNode { { "Saves", saves } };
        var root = new XMLNode { { "SaveData", new XMLNodeList { data } } };
        Assert.Same(saves, root.GetNodeList("SaveData>0>Saves"));
        Assert.Same(save, root.GetNode("SaveData>0>Saves>0"));
        Assert.Equal("first", root.GetValue("SaveData>0>Saves>0>name"));
        Assert.Null(root.GetValue("SaveData>0>Saves"));
        saves.Push(new XMLNode());
        // Pop takes the node pushed last, then the earlier one, leaving the list empty.
        Assert.NotSame(save, saves.Pop());
        Assert.Same(save, saves.Pop());
        Assert.Empty(saves);
    }
}
