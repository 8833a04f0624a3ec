/*
 * Plays the game scene end to end: tests go from the menu through the countdown into play, drive
 * the runner with taps, holds, drags and keys, and follow a run to the results screen, checking
 * state, saved preferences, achievement counters and the log. RunToResults plays on untouched
 * until the results have finished rolling, so runs end on their own by falling or being caught.
 * Scene objects are reached through properties that search the scene on every use, because scene
 * loads replace the objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    static Transform Body { get { return Find("body").transform; } }
    static GameManager Game { get { return Camera.main.GetComponent<GameManager>(); } }
    static ControlPlayer Runner { get { return Find("player").GetComponent<ControlPlayer>(); } }

    /// <summary>Plays on without touching until the results have rolled up.</summary>
    List<string> RunToResults()
    {
        List<string> printed = new List<string>();
        // Up to 120 half-second waits, 60 seconds of game time; the loop stops once the state is
        // results and rolling has finished, and the assert below fails if that never happens.
        for (int i = 0; i < 120 && !(GameManager.s_state == GameManager.STATE_RESULTS && Game.isResultsDone); i++)
            printed.AddRange(Do("wait 0.5"));
        Assert.True(Game.isResultsDone);
        return printed;
    }

    [Fact]
    public void CountdownThenTheRunnerAndCameraMoveAndTheLevelScrolls()
    {
        Returning();
        Boot();
        Do("tap playButton", "wait 1");
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(GameManager.STATE_COUNTDOWN, GameManager.s_state);
        Assert.Equal(-10.83f, Body.position.x, 1);
        // The countdown sound plays three times in the 3.5 s before play begins.
        Assert.Equal(3, Do("wait 3.5").Count(l => l == "sound: countdown"));
        Assert.Equal(GameManager.STATE_PLAY, GameManager.s_state);
        float camera = Camera.main.transform.position.x, body = Body.position.x;
        Do("wait 3");
        // After three seconds of play both camera and body have moved more than 35 units and the
        // runner has sped up past 13.5.
        Assert.True(Camera.main.transform.position.x > camera + 35);
        Assert.True(Body.position.x > body + 35);
        Assert.True(int.Parse(Find("distanceText").GetComponent<TextMesh>().text) > 15);
        Assert.True(Runner.speed > 13.5f);
        Assert.True(Find("ground1").transform.position.x > 40);
        Assert.Contains(Camera.main.GetComponent<LevelManager>().bolts, b => b.isBeingUsed);
    }

    [Fact]
    public void TapsJumpHoldingGlidesDraggingDashesAndBoltsArePickedUp()
    {
        PlayerPrefs.SetInt("Guest_DASH_POWER", 10);
        StartRun();
        // A tap jumps; a short hold followed by a tap gives a double jump, and each is counted
        // once in the achievement counters.
        Assert.Contains("sound: jump", Do("tap"));
        Assert.Equal(1, AchievementListener.s_jumps);
        Assert.Contains("sound: djump", Do("hold 0.1", "tap"));
        Assert.Equal(1, AchievementListener.s_djumps);
        // The wait lets the runner land before the drag; 200 units sideways starts a dash.
        Assert.Contains("sound: dash", Do("wait 1", "drag 200 0"));
        Assert.Equal(1, AchievementListener.s_dash);
        Assert.True(Find("dash").renderer.enabled);
        // The glide sound shows that holding long enough started a glide.
        Assert.Contains("sound: glide", Do("wait 1", "hold 0.3", "hold 2", "wait 0.1"));
        Assert.Equal(1, AchievementListener.s_glides);
        // Short hops are repeated, at most 20 times, until a bolt has been picked up.
        for (int i = 0; i < 20 && AchievementListener.s_bolts == 0; i++)
            Do("hold 0.3", "wait 0.4");
        Assert.Equal(1, AchievementListener.s_bolts);
        // Bolts reach the money only later: it is still 0 right after pickup and 1 a second on.
        Assert.Equal(0, PlayerStats.s_money);
        Do("wait 1");
        Assert.Equal(1, PlayerStats.s_money);
        Assert.Equal("1", Find("boltText").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void DeathOpensTheResultsRollsExperienceAndSavesTheRecords()
    {
        PlayerPrefs.SetString("Guest_MONEY", "40");
        PlayerPrefs.SetString("Guest_PLAYER_EXP", "295");
        StartRun();
        // With no input the run ends within 30 seconds; the loop exits as soon as play stops.
        for (int i = 0; i < 60 && GameManager.s_state == GameManager.STATE_PLAY; i++)
            Do("wait 0.5");
        // Death is either a fall below y -10 or being caught, within 2.3 units of the endpoint.
        Assert.True(Body.position.y < -10 || Body.position.x - Find("endpoint").transform.position.x < 2.3f);
        Do("wait 1.6");
        Assert.Equal(GameManager.STATE_RESULTS, GameManager.s_state);
        Assert.True(IsOpen("resultsholder"));
        // Results are open but not yet rolled, and the home button stays hidden until rolling
        // ends.
        Assert.False(Find("Main Camera").GetComponent<GameManager>().isResultsDone);
        Assert.False(At("resultsholder/homeButton").gameObject.activeSelf);
        int metres = Game.GetRunScore();
        Assert.Equal(metres + "m", At("resultsholder/resultsText/distance").GetComponent<TextMesh>().text);
        Assert.Equal("" + metres, PlayerPrefs.GetString("Guest_LONGEST_RUN", ""));
        Assert.Equal("" + metres, PlayerPrefs.GetString("Guest_HIGH_SCORE", ""));
        // Experience starts at 295 and the level 1 threshold is 301, so any run of six metres or
        // more lifts the player to level 2, which the rolled results confirm below.
        Assert.Equal(295 + metres, long.Parse(PlayerPrefs.GetString("Guest_PLAYER_EXP", "")));
        Assert.Equal(metres, AchievementListener.s_meters);
        Assert.Equal(1, AchievementListener.s_endgames);
        Assert.True(PlayerStats.s_money >= 40);
        Assert.Equal("" + PlayerStats.s_money, PlayerPrefs.GetString("Guest_MONEY", ""));
        Assert.Contains("sound: levelup", RunToResults());
        Assert.Equal(2, PlayerStats.s_level);
        Assert.Equal(2, PlayerPrefs.GetInt("Guest_PLAYER_LEVEL", 0));
        Assert.Equal("2", At("resultsholder/resultsText/level").GetComponent<TextMesh>().text);
        Assert.True(At("resultsholder/homeButton").gameObject.activeSelf);

        // Sharing from the results puts the run's metres into the shared text.
        Assert.Contains(Do("tap resultsholder/shareButton"), l => l.Contains("My best score in Robo Run is " + metres));
        Do("tap resultsholder/homeButton", "wait 1");
        Assert.Equal("main", Application.loadedLevelName);
    }

    [Fact]
    public void ExperienceThresholdsGrowAndLevellingStopsAtTheCap()
    {
        // Thresholds: 301 at level 1, 632 at level 2, 4625 at level 5.
        Assert.Equal(301, PlayerStats.GetNextExp(1));
        Assert.Equal(632, PlayerStats.GetNextExp(2));
        Assert.Equal(4625, PlayerStats.GetNextExp(5));
        // Level 35 is the cap: LevelUp leaves it unchanged.
        PlayerStats.s_level = 35;
        PlayerStats.LevelUp();
        Assert.Equal(35, PlayerStats.s_level);

        PlayerPrefs.SetInt("Guest_PLAYER_LEVEL", 34);
        // Starting three experience short of level 35 means any run crosses the threshold, and the
        // results then show the cap text instead of experience.
        PlayerPrefs.SetString("Guest_PLAYER_EXP", "" + (PlayerStats.GetNextExp(34) - 3));
        StartRun();
        RunToResults();
        Assert.Equal(35, PlayerStats.s_level);
        Assert.Equal("MAX LEVEL", At("resultsholder/resultsText/exp").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void UpgradesSetTheRunnersJumpDashAndGlide()
    {
        PlayerPrefs.SetInt("Guest_JUMP_POWER", 10);
        PlayerPrefs.SetInt("Guest_DASH_POWER", 4);
        PlayerPrefs.SetInt("Guest_DASH_TIME", 2);
        PlayerPrefs.SetInt("Guest_GLIDE_POWER", 10);
        StartRun();
        // Expected values for the saved upgrade levels, compared to three decimals.
        Assert.Equal(4.95f, Runner.jumpPower, 3);
        Assert.Equal(7f, Runner.boostPower, 3);
        Assert.Equal(0.35f, Runner.boostTime, 3);
        Assert.Equal(-2.5f, Runner.glideExpertise, 3);
    }

    [Fact]
    public void ABestRunGetsStarsAndOtherRunsDoNot()
    {
        StartRun();
        List<string> printed = RunToResults();
        printed.AddRange(Do("wait 3"));
        Assert.Contains("sound: levelup", printed);
        Assert.Equal("screenshot: eggrun.png", printed.Last());
        // A best run leaves six star objects under starholder, and the last logged line is the
        // screenshot.
        Assert.Equal(6, Find("starholder").transform.childCount);
        Assert.True(GameManager.s_isBestRun);

        // A saved longest run of 9999 makes the next run not a best, so no stars appear.
        PlayerPrefs.SetString("Guest_LONGEST_RUN", "9999");
        Do("tap resultsholder/homeButton", "wait 1");
        Assert.Null(Find("starholder"));
        Do("tap playButton", "wait 4.5");
        RunToResults();
        Do("wait 3");
        Assert.Null(Find("starholder"));
    }

    [Fact]
    public void PauseHoldsTheRunAndResumeCountsDownFromTheSameVelocity()
    {
        PlayerPrefs.SetString("Guest_MONEY", "150");
        StartRun();
        Do("tap pause");
        Assert.Equal(GameManager.STATE_PAUSED, GameManager.s_state);
        Assert.True(IsOpen("pauseholder"));
        // Pausing lowers the music to a quarter of full volume and shows an ad; resuming restores
        // full volume.
        Assert.Equal(0.25f, SoundManager.instance.bgmSrc.volume);
        Assert.True(Get<AdvertisementManager>("advertisement").isShowing);
        Assert.Equal(5, At("pauseholder/hint").renderer.sortingOrder);
        float x = Body.position.x;
        Do("wait 2");
        // The body keeps the same x for two seconds while paused.
        Assert.Equal(x, Body.position.x);

        // Resuming counts down again, and the runner continues above 13, its earlier speed.
        Assert.Contains("sound: countdown", Do("tap pausePlayButton", "wait 1"));
        Assert.Equal(GameManager.STATE_PLAY, GameManager.s_state);
        Assert.True(Body.rigidbody2D.velocity.x > 13);
        Assert.Equal(1f, SoundManager.instance.bgmSrc.volume);

        // The menu key pauses, escape resumes after the countdown, and sending the app to the
        // background pauses again.
        Do("key menu");
        Assert.Equal(GameManager.STATE_PAUSED, GameManager.s_state);
        Do("key escape", "wait 4");
        Assert.Equal(GameManager.STATE_PLAY, GameManager.s_state);
        Do("background");
        Assert.Equal(GameManager.STATE_PAUSED, GameManager.s_state);

        // Restarting from pause returns to the countdown, not straight to play.
        Do("wait 0.5", "tap restartLevelButton", "wait 1");
        Assert.Equal(GameManager.STATE_COUNTDOWN, GameManager.s_state);
        Do("wait 3.5", "tap pause", "tap homeButton", "wait 1");
        Assert.Equal("main", Application.loadedLevelName);
        Do("tap playButton", "wait 4.5", "tap pause", "tap pauseholder/clothesButton", "wait 1");
        Assert.Equal("clothes", Application.loadedLevelName);
    }

    [Fact]
    public void EveryThirdRunTriesAVideoOnOddAndAnInterstitialOnEvenMultiples()
    {
        StartRun();
        for (int run = 1; run <= 6; run++)
        {
            List<string> printed = RunToResults();
            // Runs 1, 2, 4 and 5 show a banner; run 3, the first multiple of three, tries a video;
            // run 6, the second, tries an interstitial.
            Assert.Equal(run % 3 != 0, printed.Contains("banner ad shown"));
            Assert.Equal(run == 3, printed.Contains("AdColony video shown: " + CBUIManager.ZONE_ID_1));
            Assert.Equal(run == 6, printed.Contains("Chartboost interstitial shown"));
            // Restarting from the results and waiting four seconds puts the next run back into
            // play.
            Do("tap resultsholder/restartLevelButton", "wait 4");
        }
        RunToResults();
        Do("tap resultsholder/clothesButton", "wait 1");
        Assert.Equal("clothes", Application.loadedLevelName);
    }

    [Fact]
    public void BackKeyPausesInPlayAndLeavesOnceTheResultsHaveRolled()
    {
        StartRun();
        Do("key escape");
        // Escape in play pauses, and a second escape resumes.
        Assert.True(Game.isPaused);
        Do("key escape", "wait 4");
        Assert.Equal(GameManager.STATE_PLAY, GameManager.s_state);
        for (int i = 0; i < 60 && !Game.isResults; i++)
            Do("wait 0.1");
        // Escape while results are still rolling stays in the game scene; once they have rolled it
        // returns to the main menu.
        Do("key escape");
        Assert.Equal("game", Application.loadedLevelName);
        RunToResults();
        Do("key escape", "wait 2");
        Assert.Equal("main", Application.loadedLevelName);
    }

    [Fact]
    public void AnEarnedMultiplierScalesTheNextRunsScoreAndExperience()
    {
        StartRun();
        // Fifty jumps earn a multiplier of 2 for this run.
        AchievementListener.instance.AddAchievementValue(50, AchievementListener.eAchievementCheckers.ACH_JUMPS);
        Assert.Equal(2, PlayerStats.s_multiplier);
        RunToResults();
        int metres = Game.GetRunScore();
        Assert.True(metres > 0);
        Assert.Equal(metres * 2, Game.GetScore());
        // The score is exactly twice the metres; experience and high score may be one higher, so a
        // range is checked.
        Assert.InRange(PlayerStats.s_exp, metres * 2, metres * 2 + 1);
        Assert.InRange(PlayerStats.s_highestScore, metres * 2, metres * 2 + 1);
    }
}
