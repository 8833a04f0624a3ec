/*
 * Drives the achievement system through AchievementListener.AddAchievementValue and checks what
 * each addition changes: the unlocked flags in AchievementManager.listObjectiveBool, the player's
 * multiplier, the Guest_ keys kept in PlayerPrefs, the level-up sound and the notice object. Each
 * test calls Returning and then Boot, setting saved values between the two where it needs a
 * starting state. Restart is used to check that unlocked tiers and the multiplier come back from
 * what was saved. The last test walks the achievements screen through taps and keys and reads the
 * objects it shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Checker = AchievementListener.eAchievementCheckers;

public class AchievementTests : GameTest
{
    static AchievementListener Listener { get { return AchievementListener.instance; } }

    [Fact]
    public void ReachingATierUnlocksItPaysOutAndShowsTheNotice()
    {
        Returning();
        Boot();
        // 49 jumps stay one short of the 50 that tier 3 needs; the single jump added next crosses
        // it, taking the multiplier from 1 to 2.
        Listener.AddAchievementValue(49, Checker.ACH_JUMPS);
        Assert.False(AchievementManager.listObjectiveBool[3]);
        Listener.AddAchievementValue(1, Checker.ACH_JUMPS);
        Assert.True(AchievementManager.listObjectiveBool[3]);
        Assert.Equal(2, PlayerStats.s_multiplier);
        Assert.Equal(2, PlayerPrefs.GetInt("Guest_MULTIPLIER", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("Guest_Jump 50 Times", 0));
        Assert.Equal("50", PlayerPrefs.GetString("Guest_ACH_JUMPS", ""));
        Assert.Contains("sound: levelup", Engine.log);
        Assert.Equal("Jump 50 Times", Get<TextMesh>("objective").text);
        // The notice is gone once 3.1 seconds of frames have run.
        Do("wait 3.1");
        Assert.Null(Find("notifier"));

        Restart();
        Assert.True(AchievementManager.listObjectiveBool[3]);
        Assert.Equal(2, PlayerStats.s_multiplier);
    }

    [Fact]
    public void OneAdditionPaysForEveryTierItPasses()
    {
        Returning();
        Boot();
        // 600 jumps pass two tiers in one call, so two notices appear and the multiplier goes from
        // 1 to 3, while tier 5 still waits; the 4400 added next make 5000 in total and open it.
        Listener.AddAchievementValue(600, Checker.ACH_JUMPS);
        Assert.Equal(3, PlayerStats.s_multiplier);
        Assert.Equal(2, Object.FindObjectsOfType<Notifier>().Length);
        Assert.False(AchievementManager.listObjectiveBool[5]);
        Listener.AddAchievementValue(4400, Checker.ACH_JUMPS);
        Assert.Equal(4, PlayerStats.s_multiplier);
        Assert.True(AchievementManager.listObjectiveBool[5]);
        // Past the last tier of the block, further jumps pay nothing more.
        Listener.AddAchievementValue(1, Checker.ACH_JUMPS);
        Assert.Equal(4, PlayerStats.s_multiplier);
        Assert.Equal(4, PlayerPrefs.GetInt("Guest_MULTIPLIER", 0));
    }

    [Fact]
    public void TheFirstDistanceTierNeedsAThousandMetres()
    {
        Returning();
        Boot();
        Listener.AddAchievementValue(100, Checker.ACH_METERS);
        Assert.False(AchievementManager.listObjectiveBool[0]);
        Listener.AddAchievementValue(900, Checker.ACH_METERS);
        Assert.True(AchievementManager.listObjectiveBool[0]);
    }

    [Fact]
    public void EachCheckerUnlocksAndRebuildsTheFirstTierOfItsOwnBlock()
    {
        // Entry c pairs checker value c with the index of its first tier and the amount that
        // unlocks it; the gaps between entries are block sizes, e.g. tiers 0 to 2 for the first
        // checker and 22 to 26 for the ninth.
        int[] firstTier = { 0, 3, 6, 9, 12, 15, 18, 21, 22, 27, 30, 33, 36, 39, 40, 41, 42, 43 };
        string[] needed = { "1000", "50", "100", "100", "30", "100", "5", "1", "10", "1", "1", "1", "1", "1", "1", "1", "1", "1" };
        Returning();
        Boot();
        for (int c = 0; c < firstTier.Length; c++)
        {
            bool[] before = (bool[])AchievementManager.listObjectiveBool.Clone();
            Listener.AddAchievementValue(long.Parse(needed[c]), (Checker)c);
            // Exactly the one expected flag may change per call, so a checker that touched another
            // tier or block fails here.
            int[] changed = Enumerable.Range(0, 44).Where(i => before[i] != AchievementManager.listObjectiveBool[i]).ToArray();
            Assert.Equal(new[] { firstTier[c] }, changed);
        }
        bool[] unlocked = (bool[])AchievementManager.listObjectiveBool.Clone();
        Restart();
        Assert.Equal(unlocked, AchievementManager.listObjectiveBool);
        // 18 unlocked tiers on a base multiplier of 1 give 19 after the restart.
        Assert.Equal(19, PlayerStats.s_multiplier);
    }

    [Fact]
    public void SurviveSecondsKeepTheBestRunNotTheSum()
    {
        Returning();
        Boot();
        Listener.AddAchievementValue(20, Checker.ACH_SURVIVESECONDS);
        Listener.AddAchievementValue(15, Checker.ACH_SURVIVESECONDS);
        // The stored value is the larger run, 20, not the sum 35, so tier 23 still waits until a
        // run of 30.
        Assert.Equal(20, AchievementListener.s_survivesecs);
        Assert.False(AchievementManager.listObjectiveBool[23]);
        Listener.AddAchievementValue(30, Checker.ACH_SURVIVESECONDS);
        Assert.True(AchievementManager.listObjectiveBool[23]);
    }

    [Fact]
    public void ACorruptSavedCounterReadsAsZero()
    {
        Returning();
        // A saved counter that does not parse as a number leaves the counter at zero and still
        // lets the boot finish.
        PlayerPrefs.SetString("Guest_ACH_DASH", "12x");
        Boot();
        Assert.Equal(0, AchievementListener.s_dash);
    }

    [Fact]
    public void ScreenListsObjectivesMarksUnlockedOnesAndDimsUnboughtRunners()
    {
        Returning();
        PlayerPrefs.SetString("Guest_ACH_JUMPS", "50");
        PlayerPrefs.SetString("Guest_ACH_CLOTHES2", "1");
        Boot();
        Do("tap achievementsButton", "wait 1");
        Assert.Equal("achievements", Application.loadedLevelName);
        var shown = Do("show");
        Assert.Contains("maps/1/1/New Text = Run 1000m", shown);
        Assert.Contains("maps/4/11/New Text = Buy White Robo Runner", shown);
        // The unlocked tier shows its icon in front (sorting order 2) and hides icon2, while the
        // next, locked tier keeps icon2 shown.
        Assert.Equal(2, At("maps/1/4/icon").renderer.sortingOrder);
        Assert.False(At("maps/1/4/icon2").gameObject.activeSelf);
        Assert.True(At("maps/1/5/icon2").gameObject.activeSelf);
        // With Guest_ACH_CLOTHES2 saved, characters_2 keeps full colour; characters_1 is dimmed to
        // a quarter.
        Assert.Equal(1f, Get<SpriteRenderer>("characters_2").color.r);
        Assert.Equal(0.25f, Get<SpriteRenderer>("characters_1").color.r);

        Do("tap backToMainButton", "wait 1");
        Assert.Equal("main", Application.loadedLevelName);
        // After two escape presses from the achievements screen the game is on the main level
        // again.
        Do("tap achievementsButton", "wait 1", "key escape", "key escape", "wait 2");
        Assert.Equal("main", Application.loadedLevelName);
    }
}
