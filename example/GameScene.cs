/*
 * Builds the run scene. The background, end point, pause button, both pop-ups, heads-up texts and
 * loading holder are children of the camera, so they keep their place on screen as it moves. The
 * runner, ground, floating platforms, banner and bolt pool are root objects placed in world space.
 * The run's scripts sit on the camera and get their objects by field assignment right after those
 * are built. The ground pieces, floating platforms and bolt template go to the level script
 * through its lists and its bolt field.
 */
using UnityEngine;

/// <summary>
/// The run: the camera carrying the game's managers, the background, the end point at its left
/// edge, the heads-up texts, the pause and results panels and the loading sprite; the runner with
/// its body, trails and checkers; a flat stretch of ground to start on, two floating platforms, and
/// the bolt pool. Ground is 20 wide and 4 high; recycled pieces make the steps and pits.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Used as the gravity scale of the runner body's Rigidbody2D.
    /// </summary>
    public const float Gravity = 4f;

    static GameObject Platform(string name, float x, float y, float width, float height)
    {
        // Build.Art makes 1 by 1 art, so scaling the transform by width and height gives a piece
        // of that size. The piece is put on FLOOR_LAYER.
        GameObject go = Build.Sprite(name, null, x, y).gameObject;
        go.transform.localScale = new Vector3(width, height, 1);
        go.AddComponent<BoxCollider2D>();
        go.layer = LayerMask.NameToLayer("FLOOR_LAYER");
        return go;
    }

    public static void Create()
    {
        GameObject camera = Build.Camera();
        Transform cam = camera.transform;
        // gameholder sits at local z = 20 from a camera at z = -10, which puts the background at
        // world z = 10. Sorting order -10 keeps it under the rest.
        Build.Sprite("bg", Build.Obj("bg1", Build.Obj("gameholder", cam, 0, 0, 20).transform, 0, 0).transform, 0, 0, 0, -10);
        // The end point stays 16 left of the camera's centre as the camera moves.
        Build.Obj("endpoint", cam, -16, 0, 10).tag = "END_POINT_TAG";

        GameObject pause = Build.Button("pause", cam, 14, 8, 10);
        pause.AddComponent<ShowWhilePlay>();

        PauseManager paused = Build.Popup<PauseManager>("pauseholder", cam);
        paused.gameObject.tag = "PAUSE_TAG";
        int pauseLayer = LayerMask.NameToLayer("PAUSE_LAYER");
        Build.Sprite("bg", paused.transform, 0, 0, 0, 20);
        // The panel's buttons sit at local z = -1, in front of its background at 0, all on
        // PAUSE_LAYER.
        paused.pausePlayButton = Build.Button("pausePlayButton", paused.transform, 0, 2, -1, pauseLayer);
        paused.restartLevelButton = Build.Button("restartLevelButton", paused.transform, -6, -3, -1, pauseLayer);
        paused.homeButton = Build.Button("homeButton", paused.transform, 0, -3, -1, pauseLayer);
        paused.clothesButton = Build.Button("clothesButton", paused.transform, 6, -3, -1, pauseLayer);
        // The clothes button's renderer is kept with both sprites it can show. origMesh is read
        // after Build.Button has set the button's own art, and shopableMesh is the lit shop art.
        paused.shopMeshFilter = paused.clothesButton.GetComponent<SpriteRenderer>();
        Build.Sprite("hint", paused.transform, 7, -2, -1, -1);
        paused.shopableMesh = Build.Art("shop_lit");
        paused.origMesh = paused.shopMeshFilter.sprite;
        paused.objectiveText = Build.Text("objectiveText", paused.transform, 0, 6);

        ResultsManager results = Build.Popup<ResultsManager>("resultsholder", cam);
        results.gameObject.tag = "RESULTS_TAG";
        int resultsLayer = LayerMask.NameToLayer("RESULTS_LAYER");
        Build.Sprite("bg", results.transform, 0, 0, 0, 20);
        // The four buttons sit 6 apart, at x = -9, -3, 3 and 9.
        results.restartLevelButton = Build.Button("restartLevelButton", results.transform, -9, -6, -1, resultsLayer);
        results.homeButton = Build.Button("homeButton", results.transform, -3, -6, -1, resultsLayer);
        results.clothesButton = Build.Button("clothesButton", results.transform, 3, -6, -1, resultsLayer);
        results.shareButton = Build.Button("shareButton", results.transform, 9, -6, -1, resultsLayer);
        // This uses the same renderer and sprite pairing as the pause panel, plus a hint sprite
        // kept as an object under the clothes button.
        results.shopMeshFilter = results.clothesButton.GetComponent<SpriteRenderer>();
        results.hint = Build.Sprite("hint", results.clothesButton.transform, 1, 1, 0, -1).gameObject;
        results.shopableMesh = Build.Art("shop_lit");
        results.origMesh = results.shopMeshFilter.sprite;
        Transform resultsText = Build.Obj("resultsText", results.transform, 0, 0, -1).transform;
        Build.Text("exp", resultsText, 0, 2);
        Build.Text("level", resultsText, -6, 2);
        Build.Text("distance", resultsText, 0, 5);

        GameManager game = camera.AddComponent<GameManager>();
        game.pauseButton = pause;
        game.resultsText = resultsText;
        // The exp bar's order 21 draws it over the results background's 20.
        game.expBarTransform = Build.Sprite("expbar", results.transform, 0, 0, -1, 21).transform;
        game.distanceText = Build.Text("distanceText", cam, 0, 8);
        game.levelText = Build.Text("levelText", cam, -12, 8);
        game.boltText = Build.Text("boltText", cam, 8, 8);
        GameObject loadingHolder = Build.Obj("loadingholder", cam, 0, 0, 5);
        loadingHolder.AddComponent<Animation>();
        // The loading sprite goes under an animated holder at local z = 5, and the game script
        // keeps its SpriteRenderer.
        game.loading = Build.Loading(loadingHolder.transform).GetComponent<SpriteRenderer>();

        // The ground's top is at y = -8 + 4/2 = -6. With the body at y = -5.5, the groundChecker
        // at 0.6 below it lands at -6.1, just under that top.
        GameObject player = Build.Obj("player", null, -10.83001f, -5.5f);
        player.tag = "Player";
        GameObject body = Build.Obj("body", player.transform, 0, 0);
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<BoxCollider2D>();
        body.AddComponent<Rigidbody2D>().gravityScale = Gravity;
        body.AddComponent<Animator>();
        GameObject dash = Build.Obj("dash", body.transform, 1, 0);
        dash.AddComponent<MeshRenderer>();
        dash.AddComponent<DashAnimatedTiledTexture>();
        ControlPlayer runner = player.AddComponent<ControlPlayer>();
        runner.myRigidBody = body.rigidbody2D;
        runner.animator = body.GetComponent<Animator>();
        // There are three checkers: one 0.6 below the body's centre, and two 0.6 ahead at 0.3
        // below and 0.3 above.
        runner.groundChecker = Build.Obj("groundChecker", body.transform, 0, -0.6f);
        runner.frontChecker = Build.Obj("frontChecker", body.transform, 0.6f, -0.3f);
        runner.frontChecker2 = Build.Obj("frontChecker2", body.transform, 0.6f, 0.3f);
        // The three trails and the particle system sit 0.5 behind the body, with the trails at
        // heights 0, 0.2 and -0.2.
        runner.trail1 = Build.Obj("trail1", body.transform, -0.5f, 0).AddComponent<TrailRenderer>();
        runner.trail2 = Build.Obj("trail2", body.transform, -0.5f, 0.2f).AddComponent<TrailRenderer>();
        runner.trail3 = Build.Obj("trail3", body.transform, -0.5f, -0.2f).AddComponent<TrailRenderer>();
        GameObject particles = Build.Obj("particles", body.transform, -0.5f, 0);
        particles.AddComponent<ParticleSystemRenderer>();
        runner.trail4 = particles.AddComponent<ParticleSystem>();
        camera.AddComponent<MoveCamera>().playerControls = runner;

        Build.Obj("advertisement", null, 0, -9).AddComponent<AdvertisementManager>().gameObject.tag = "ADVERTISMENT_TAG";

        LevelManager level = camera.AddComponent<LevelManager>();
        for (int i = 0; i < 8; i++)
            level.groundPlatforms.Add(Platform("ground" + (i + 1), -30 + 10 * i, -8, 20, 4));
        // Each floating platform goes into its own list: float1 is 10 by 1 at (30, 3), and float2
        // is the same size at (50, 14).
        level.levitatingPlatforms.Add(Platform("float1", 30, 3, 10, 1));
        level.levitatingPlatforms2.Add(Platform("float2", 50, 14, 10, 1));
        // The single bolt, under a pool root at (-50, -50), is the template object the level
        // script receives.
        GameObject bolt = Build.Sprite("bolt", Build.Obj("boltpool", null, -50, -50).transform, 0, 0).gameObject;
        bolt.AddComponent<BoltStats>();
        level.bolt = bolt;
        camera.AddComponent<LoadingManager>();
    }
}
