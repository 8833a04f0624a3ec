/*
 * Covers the main menu's pop-ups and settings: help, options, stats, share, more games, the back
 * key and user login, each checked through sprites, on-screen positions, saved preferences and
 * logged output. Restart keeps the save folder, so settings written in one run are read back in
 * the next, and preference keys carry the user name as a prefix, which keeps each user's progress
 * apart.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void HelpStepsThroughFivePagesBothWaysAndReopensOnPageOne()
    {
        // Without Returning the player counts as first-time, so the help opens on page 1 at boot.
        Boot();
        Assert.Equal("help1", SpriteOf("bg"));
        // Tapping play while the help is open stays in the main scene.
        Do("tap playButton");
        Assert.Equal("main", Application.loadedLevelName);
        string pages = "";
        for (int i = 0; i < 5; i++)
        {
            Do("tap helpholder/nextButton");
            pages += SpriteOf("bg") + " ";
        }
        // Next steps through pages 2 to 5 and wraps from 5 back to 1; prev then wraps from 1 to 5.
        Assert.Equal("help2 help3 help4 help5 help1 ", pages);
        Do("tap helpholder/prevButton");
        Assert.Equal("help5", SpriteOf("bg"));
        Do("tap helpholder/closeButton");
        Assert.False(IsOpen("helpholder"));
        Do("tap helpButton");
        Assert.True(IsOpen("helpholder"));
        // Reopened, the help starts again from page 1.
        Assert.Equal("help1", SpriteOf("bg"));
    }

    [Fact]
    public void OptionsFlipSoundSettingsAndOpenLinks()
    {
        Returning();
        Boot();
        Do("tap optionsButton", "tap optionsholder/bgmButton", "tap optionsholder/sfxButton");
        Assert.False(SoundManager.s_BGM);
        Assert.False(SoundManager.s_SFX);
        Assert.False(SoundManager.instance.bgmSrc.enabled);
        Assert.False(SoundManager.instance.sfxSrc2.enabled);
        Assert.Equal("bgm_off", SpriteOf("bgmButton"));
        Assert.Equal("sfx_off", SpriteOf("sfxButton"));
        // The first link button logs exactly one line, the URL it opens.
        Assert.Equal(new[] { "open URL: http://www.facebook.com/examplestudio" }, Do("tap optionsholder/facebookButton"));
        Assert.Contains("open URL: http://twitter.com/examplestudio", Do("tap optionsholder/twitterButton"));
        // The music setting is saved as 0, so it survives the restart below.
        Assert.Equal(0, PlayerPrefs.GetInt("Guest_BGM_ON", 1));

        Restart();
        Do("tap optionsButton");
        Assert.Equal("bgm_off", SpriteOf("bgmButton"));
        Assert.Equal("sfx_off", SpriteOf("sfxButton"));
        Do("tap optionsholder/sfxButton");
        // Tapping sfx again after the restart turns effects back on.
        Assert.True(SoundManager.instance.sfxSrc.enabled);
        Assert.Contains("sound: button", Do("tap optionsholder/closeButton"));
        Assert.False(IsOpen("optionsholder"));
    }

    [Fact]
    public void SoundSettingsAreReadBackForTheirOwnUser()
    {
        // The username is set before booting, so the settings are saved under that user's prefix.
        Kongregate.username = "Alice";
        Returning("Alice");
        Boot();
        Do("tap optionsButton", "tap optionsholder/bgmButton");
        Restart("Bob");
        // Another user still has music on; switching back reads the first user's off setting and
        // disables the music source.
        Assert.True(SoundManager.s_BGM);
        Restart("Alice");
        Assert.False(SoundManager.s_BGM);
        Assert.False(SoundManager.instance.bgmSrc.enabled);
    }

    [Fact]
    public void StatsShowTheSavedProgressAndOutfit()
    {
        Returning();
        PlayerPrefs.SetInt("Guest_PLAYER_LEVEL", 7);
        PlayerPrefs.SetInt("Guest_MULTIPLIER", 3);
        PlayerPrefs.SetString("Guest_LONGEST_RUN", "420");
        PlayerPrefs.SetString("Guest_HIGH_SCORE", "1260");
        PlayerPrefs.SetString("Guest_MONEY", "250");
        PlayerPrefs.SetString("Guest_ACH_JUMPS", "42");
        PlayerPrefs.SetString("Guest_ACH_ENDGAME", "4");
        PlayerPrefs.SetInt("Guest_PLAYER_EQUIPED_CLOTHES", 2);
        Boot();
        Do("tap statsButton");
        // The show command prints each text as path = text, matched below with the statsholder/bg
        // prefix.
        System.Collections.Generic.List<string> shown = Do("show");
        foreach (string line in new[] { "stats/level = 7", "stats/multiplier = 3", "stats/longestrun = 420",
            "stats/highestscore = 1260", "money/quantity = 250", "stats/achievementstats/jump = Total Jump: 42",
            "stats/achievementstats/caught = Total Get Caught: 4" })
            Assert.Contains("statsholder/bg/" + line, shown);
        // Saved outfit index 2 is displayed with the clothes3 sprite.
        Assert.Equal("clothes3", SpriteOf("clothes"));
        Do("tap statsholder/closeButton");
        Assert.False(IsOpen("statsholder"));
    }

    [Fact]
    public void ShareStartsATextIntentWithTheBestScore()
    {
        Returning();
        PlayerPrefs.SetString("Guest_HIGH_SCORE", "1260");
        Boot();
        string intent = Do("tap shareButton").Find(l => l.Contains("startActivity"));
        Assert.Contains("ACTION_SEND", intent);
        Assert.Contains("setType(text/plain)", intent);
        Assert.Contains("EXTRA_SUBJECT, Robo Run High Score!", intent);
        // The intent's text carries the saved high score 1260.
        Assert.Contains("EXTRA_TEXT, My best score in Robo Run is 1260.", intent);
    }

    [Fact]
    public void MoreGamesShowsTheCachedViewOnceAndHides()
    {
        Returning();
        Boot();
        Assert.Contains("Chartboost more-apps view shown", Do("tap moreGamesButton"));
        // After the cached view has been shown once, its button is hidden.
        Assert.False(Find("Main Camera").GetComponent<MainMenu>().moreGamesButton.activeSelf);
    }

    [Fact]
    public void BackKeyClosesAdViewThenPopUpsThenQuits()
    {
        Boot();
        // The first escape only closes the ad view shown at boot; the help stays open.
        Assert.Equal(new[] { "Chartboost view closed" }, Do("key escape"));
        Assert.True(IsOpen("helpholder"));
        Do("key escape", "wait 1");
        Assert.False(IsOpen("helpholder"));
        Do("tap optionsButton", "key escape", "wait 1");
        Assert.False(IsOpen("optionsholder"));
        Do("tap statsButton", "key escape", "wait 1");
        Assert.False(IsOpen("statsholder"));
        // Escape closes one pop-up at a time; only with nothing open does it end the analytics
        // session and quit.
        Do("tap helpButton", "tap helpholder/closeButton");
        Assert.False(Engine.quit);
        Assert.Contains("ExternalCall: EndSession()", Do("key escape"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LoginSwitchesToTheNewUsersCountersTiersAndProgress()
    {
        PlayerPrefs.SetString("Alice_ACH_JUMPS", "60");
        PlayerPrefs.SetString("Alice_MONEY", "500");
        PlayerPrefs.SetInt("Alice_PLAYER_LEVEL", 6);
        Returning("Alice");
        Returning("Bob");
        Boot();
        // Opening achievements and returning to main after login loads that user's counters and
        // tiers.
        Do("login Alice", "tap helpholder/closeButton", "tap achievementsButton", "wait 1", "tap backToMainButton", "wait 1");
        Assert.Equal(60, AchievementListener.s_jumps);
        // With 60 saved jumps the fourth objective is met; the other user has 0 jumps and it is
        // not.
        Assert.True(AchievementManager.listObjectiveBool[3]);
        Assert.Equal(500, PlayerStats.s_money);
        Assert.Equal(6, PlayerStats.s_level);
        Do("login Bob", "tap achievementsButton", "wait 1", "tap backToMainButton", "wait 1");
        Assert.Equal(0, AchievementListener.s_jumps);
        Assert.False(AchievementManager.listObjectiveBool[3]);
        Assert.Equal(0, PlayerStats.s_money);
        Assert.Equal(1, PlayerStats.s_level);
    }

    [Fact]
    public void QuittingSavesTheMoneyForTheNextStart()
    {
        Returning();
        Boot();
        PlayerStats.s_money = 77;
        Do("quit");
        // Saved preferences are written as tab-separated key and value lines, and a restart reads
        // the money back.
        Assert.Contains("Guest_MONEY\t77", File.ReadAllText(Path.Combine(prefsDir, "PlayerPrefs.txt")));
        Restart();
        Assert.Equal(77, PlayerStats.s_money);
    }
}
