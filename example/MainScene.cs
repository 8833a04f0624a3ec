/*
 * Builds the main menu scene and assigns its objects to the public fields of the menu and pop-up
 * scripts. Each pop-up has its background at local z = -1 and its buttons at z = -2, in front of
 * it. The art it swaps between is made with Build.Art. The menu buttons and the version text are
 * root objects placed around the camera at the origin.
 */
using UnityEngine;

/// <summary>
/// The main menu: its eight buttons, the version text, the help, options and stats pop-ups and the
/// background. Help and options come first, so they are parked before the menu may open one;
/// stats comes after the menu, so it reads the progress the menu loaded.
/// </summary>
public static class MainScene
{
    public static void Create()
    {
        HelpManager help = Build.Popup<HelpManager>("helpholder");
        help.bgSpriteRenderer = Build.Sprite("bg", help.transform, 0, 0, -1, 30);
        help.closeButton = Build.Button("closeButton", help.transform, 12, 7, -2);
        help.nextButton = Build.Button("nextButton", help.transform, 12, -7, -2);
        help.prevButton = Build.Button("prevButton", help.transform, -12, -7, -2);
        help.help1Mesh = Build.Art("help1");
        help.help2Mesh = Build.Art("help2");
        help.help3Mesh = Build.Art("help3");
        help.help4Mesh = Build.Art("help4");
        help.help5Mesh = Build.Art("help5");
        // The help background starts on the first of the five pages.
        help.bgSpriteRenderer.sprite = help.help1Mesh;

        OptionsManager options = Build.Popup<OptionsManager>("optionsholder");
        Build.Sprite("bg", options.transform, 0, 0, -1, 30);
        options.closeButton = Build.Button("closeButton", options.transform, 8, 5, -2);
        options.bgmButton = Build.Button("bgmButton", options.transform, -3, 2, -2);
        options.sfxButton = Build.Button("sfxButton", options.transform, 3, 2, -2);
        options.facebookButton = Build.Button("facebookButton", options.transform, -3, -3, -2);
        options.twitterButton = Build.Button("twitterButton", options.transform, 3, -3, -2);
        // The options script gets the bgm and sfx buttons' own renderers, plus on and off art for
        // each.
        options.bgmSpriteRenderer = options.bgmButton.GetComponent<SpriteRenderer>();
        options.sfxSpriteRenderer = options.sfxButton.GetComponent<SpriteRenderer>();
        options.spriteBgmOn = Build.Art("bgm_on");
        options.spriteBgmOff = Build.Art("bgm_off");
        options.spriteSfxOn = Build.Art("sfx_on");
        options.spriteSfxOff = Build.Art("sfx_off");

        GameObject camera = Build.Camera();
        MainMenu menu = camera.AddComponent<MainMenu>();
        menu.playButton = Build.Button("playButton", null, 0, 2);
        menu.optionsButton = Build.Button("optionsButton", null, -12, -7);
        menu.achievementsButton = Build.Button("achievementsButton", null, -6, -2);
        menu.clothesButton = Build.Button("clothesButton", null, 6, -2);
        menu.helpButton = Build.Button("helpButton", null, -8, -7);
        menu.statsButton = Build.Button("statsButton", null, 8, -7);
        menu.shareButton = Build.Button("shareButton", null, 12, -7);
        menu.moreGamesButton = Build.Button("moreGamesButton", null, 12, 7);
        // Order 6 draws the hint over the more-games button's 5, offset half a unit up and to the
        // right.
        Build.Sprite("hint", menu.moreGamesButton.transform, 0.5f, 0.5f, 0, 6);

        StatsManager stats = Build.Popup<StatsManager>("statsholder");
        // The stats texts are children of this background sprite, so their paths run
        // statsholder/bg/stats/...
        Transform bg = Build.Sprite("bg", stats.transform, 0, 0, -1, 30).transform;
        stats.closeButton = Build.Button("closeButton", stats.transform, 12, 7, -2);
        Transform statsMenu = Build.Obj("stats", bg, 0, 0).transform;
        string[] records = { "level", "multiplier", "longestrun", "highestscore" };
        for (int i = 0; i < records.Length; i++)
            Build.Text(records[i], statsMenu, -8, 6 - i * 1.5f);
        Build.Text("quantity", Build.Obj("money", bg, 8, 6).transform, 0, 0);
        Transform totals = Build.Obj("achievementstats", statsMenu, 0, 0).transform;
        string[] counters = { "caught", "dash", "djump", "glide", "jump", "maxSurvive", "meters", "money" };
        // The eight counters are 1.2 apart in a column at x = 2, from y = 4 down to 4 - 7*1.2 =
        // -4.4.
        for (int i = 0; i < counters.Length; i++)
            Build.Text(counters[i], totals, 2, 4 - i * 1.2f);
        // Order 31 and z = -2 put the outfit picture over the stats background at order 30.
        stats.clothesSpriteRenderer = Build.Sprite("clothes", stats.transform, -8, -4, -2, 31);
        stats.spriteClothes1 = Build.Art("clothes1");
        stats.spriteClothes2 = Build.Art("clothes2");
        stats.spriteClothes3 = Build.Art("clothes3");
        stats.spriteClothes4 = Build.Art("clothes4");
        stats.spriteClothes5 = Build.Art("clothes5");
        stats.spriteClothes6 = Build.Art("clothes6");

        Build.Text("version", null, 14, -9);
        Build.Loading();
        // The background sits furthest back, at z = 5 with order -10.
        Build.Sprite("background", null, 0, 0, 5, -10).gameObject.AddComponent<AdjustBg>();
    }
}
