/*
 * Exercises single game components in isolation: each test boots the game, attaches a component to
 * a bare object or reaches one already in the scene, advances the host with timed commands through
 * Do, and checks the renderer, text or log output that results. Statics are reset by the GameTest
 * base, so values set here, such as GameManager.s_state, do not carry into other tests.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>
    /// Reads the main texture offset from the shared material, which is how the sprite-sheet
    /// components show their current frame.
    /// </summary>
    static Vector2 Offset(Component c) { return c.renderer.sharedMaterial.GetTextureOffset("_MainTex"); }

    /// <summary>
    /// The MeshRenderer is added before T so the component already has a renderer and material when
    /// it initialises.
    /// </summary>
    static T Make<T>(string name) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<T>();
    }

    [Fact]
    public void TiledTextureStepsThroughAnimationFramesAndHoldsWhilePaused()
    {
        Returning();
        Boot();
        AnimatedTiledTexture sheet = Make<AnimatedTiledTexture>("sheet");
        Do("wait 0.1");
        // A scale of 1/6 on both axes means the sheet is cut into a six by six grid of frames.
        Assert.Equal(new Vector2(1 / 6f, 1 / 6f), sheet.renderer.sharedMaterial.GetTextureScale("_MainTex"));

        sheet.PlayAnimation(AnimatedTiledTexture.ANIMATION_JUMP);
        Assert.Equal(new Vector2(0.5f, 4 / 6f), Offset(sheet));
        Do("wait 1");
        // The jump animation plays once; after a second it has stopped on its last frame instead
        // of looping.
        Assert.False(sheet.isPlaying);
        Assert.Equal(new Vector2(1 / 6f, 0.5f), Offset(sheet));

        sheet.PlayAnimation(AnimatedTiledTexture.ANIMATION_RUN);
        // Setting the paused state directly, without the pause button, checks that the sheet reads
        // the game state itself and holds its frame.
        GameManager.s_state = GameManager.STATE_PAUSED;
        Vector2 held = Offset(sheet);
        Do("wait 0.5");
        Assert.Equal(held, Offset(sheet));
        GameManager.s_state = GameManager.STATE_PLAY;
        Do("wait 2");
        // Unlike jump and dead, the run animation is still playing after two seconds, so it loops.
        Assert.True(sheet.isPlaying);
        Assert.Equal(AnimatedTiledTexture.ANIMATION_RUN, sheet.playing);

        sheet.PlayAnimation(AnimatedTiledTexture.ANIMATION_DEAD);
        Do("wait 1");
        Assert.False(sheet.isPlaying);
        Assert.Equal(new Vector2(0, -0.5f), Offset(sheet));
    }

    [Fact]
    public void DashEffectShowsAndStepsOnlyWhileDashing()
    {
        // The maximum dash upgrade is saved before the run starts so the drag below can dash.
        PlayerPrefs.SetInt("Guest_DASH_POWER", 10);
        StartRun();
        Renderer dash = Find("dash").renderer;
        Assert.False(dash.enabled);
        Assert.Equal(new Vector2(1 / 3f, 1 / 3f), dash.sharedMaterial.GetTextureScale("_MainTex"));
        Do("drag 40 0");
        Assert.True(dash.enabled);
        Vector2 first = Offset(dash);
        Do("wait 0.1");
        // A changed offset after 0.1 s shows the effect steps frames while the dash lasts.
        Assert.NotEqual(first, Offset(dash));
        Do("wait 1");
        Assert.False(dash.enabled);
        Vector2 stopped = Offset(dash);
        Do("wait 0.5");
        // Once the dash is over, the frame no longer advances.
        Assert.Equal(stopped, Offset(dash));
    }

    [Fact]
    public void LevelLayoutIsExportedAndLoadedBack()
    {
        Returning();
        Boot();
        GameObject level = new GameObject("level");
        for (int i = 1; i <= 3; i++)
            Build.Obj("" + i, level.transform, 10 * i, i, 0).transform.localScale = new Vector3(i, 1, 1);
        level.AddComponent<LevelGetter>();
        Do("wait 0.1");
        // The exported file is deleted in the finally block so no later test loads it.
        string file = Path.Combine(Application.dataPath, "Resources", "Xml Data", "lvl0.xml");
        try
        {
            LevelContainer loaded = LevelContainer.Load("lvl0");
            Assert.Equal(new[] { 0f, 10f, 10f }, loaded.LevelData.ConvertAll(d => d.posX));
            Assert.Equal(new[] { 1f, 2f, 3f }, loaded.LevelData.ConvertAll(d => d.posY));
            Assert.Equal(3f, loaded.LevelData[2].scaleX);
            Assert.Equal(1, loaded.LevelData[0].level);
            // Parsing the written file's text directly gives the same data as loading by level
            // name.
            Assert.Equal(2f, LevelContainer.LoadFromText(File.ReadAllText(file)).LevelData[1].scaleX);
            // A level with no file loads as null rather than throwing.
            Assert.Null(LevelContainer.Load("lvl99"));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void FpsCounterShowsFramesOverTime()
    {
        Returning();
        Boot();
        GameObject counter = new GameObject("fps");
        counter.AddComponent<GUIText>();
        counter.AddComponent<FPSCounter>();
        Do("wait 1.1");
        Assert.Equal("50 fps", counter.guiText.text);
    }

    [Fact]
    public void LoadingFadesFromBlackAndRemovesItself()
    {
        Returning();
        Boot();
        LoadingManager loading = new GameObject("fade").AddComponent<LoadingManager>();
        Do("wait 0.4");
        // At 0.4 s the screen is still fully black.
        Assert.Equal(Color.black.a, GUI.color.a);
        Do("wait 0.6");
        // Midway through the fade, alpha lies strictly between opaque and clear.
        Assert.InRange(GUI.color.a, 0.01f, 0.99f);
        // The screenshot line printed in the last wait marks the end of the fade, after which the
        // component has removed itself.
        Assert.Contains("screenshot: eggrun.png", Do("wait 0.6"));
        Assert.Null(loading.gameObject.GetComponent<LoadingManager>());
    }

    [Fact]
    public void SceneChangesClearTheLoadingFlagAndBackgroundsFitTheScreen()
    {
        Returning();
        Boot();
        // The expected width scale is 800/480 × 0.67 ≈ 1.117, compared to three decimals; AdjustBg
        // is gone once it has applied it.
        Assert.Equal(800f / 480f * 0.67f, Find("background").transform.localScale.x, 3);
        Assert.Null(Find("background").GetComponent<AdjustBg>());
        Assert.Equal(1, Find("version").renderer.sortingOrder);
        Assert.Equal(10, At("statsholder/bg/stats/level").renderer.sortingOrder);
        Do("tap clothesButton");
        // The loading flag is set as soon as the shop button is tapped and cleared once the new
        // scene has loaded.
        Assert.True(GameManager.s_isLoadingOpen);
        Do("wait 1");
        Assert.False(GameManager.s_isLoadingOpen);
        Assert.Null(Find("loading").GetComponent<ChangeLoadingBg>());
        // In the clothes scene the background is rescaled to 800/480 × 1.4 wide and 0.95 high, and
        // raised to y 0.05.
        Assert.Equal(new Vector3(800f / 480f * 1.4f, 0.95f, 1), Find("background").transform.localScale);
        Assert.Equal(0.05f, Find("background").transform.position.y, 3);
    }

    [Fact]
    public void CoinIsCollectedByThePlayerOnly()
    {
        Returning();
        Boot();
        GameObject coin = new GameObject("coin");
        coin.AddComponent<BoxCollider>().isTrigger = true;
        coin.AddComponent<Animation>();
        coin.AddComponent<CoinManager>();
        GameObject rock = new GameObject("rock");
        rock.AddComponent<BoxCollider>();
        // The rock's solid collider overlaps the coin's trigger for half a second without starting
        // the coin's animation, so only the player collects it.
        Do("wait 0.5");
        Assert.False(coin.animation.isPlaying);
        GameObject runner = new GameObject("player body");
        runner.AddComponent<BoxCollider>();
        // The runner starts five units away and is then moved onto the coin, so the trigger sees
        // it enter.
        runner.transform.position = new Vector3(5, 0, 0);
        Do("wait 0.1");
        runner.transform.position = Vector3.zero;
        Do("wait 0.04");
        Assert.True(coin.animation.isPlaying);
        Do("wait 0.5");
        // After the collect animation the coin object is gone from the scene.
        Assert.Null(Find("coin"));
    }

    [Fact]
    public void PauseButtonStaysHiddenUntilPlay()
    {
        Returning();
        Boot();
        // One second after tapping play the run is still counting down, and the pause button is
        // hidden.
        Do("tap playButton", "wait 1");
        Assert.False(Find("pause").renderer.enabled);
        Do("wait 3.5");
        Assert.True(Find("pause").renderer.enabled);
        // Once it has shown the button in play, ShowWhilePlay removes itself.
        Assert.Null(Find("pause").GetComponent<ShowWhilePlay>());
    }

    [Fact]
    public void AnalyticsCallsReachThePageAndQuittingEndsTheSession()
    {
        Returning();
        Boot();
        FlurryManager.SetAppVersion(FlurryManager.VERSION);
        FlurryManager.StartSession(FlurryManager.KEY);
        FlurryManager.LogEvent("run");
        // Only the last three log lines are compared, leaving out whatever booting printed.
        Assert.Equal(new[] { "ExternalCall: SetAppVersion(1.9.6)", "ExternalCall: StartSession(YOUR_FLURRY_API_KEY)", "ExternalCall: LogEvent(run)" },
            Engine.log.GetRange(Engine.log.Count - 3, 3));
        // Quitting the game ends the analytics session.
        Assert.Contains("ExternalCall: EndSession()", Do("quit"));
    }
}
