/*
 * Builds the shop scene and hands each built object to the scene's scripts by assigning their
 * public fields, using reflection only for the sixteen keypad keys. The free-bolts pop-up is built
 * first. Then come the camera with the menu script and its top buttons, and the money and level
 * texts. The outfits page and the upgrades page follow, both under the shophandler root. The swipe
 * area, page dots, loading sprite and background come last. Tags and child names are set exactly
 * as the scripts receive them.
 */
using UnityEngine;

/// <summary>
/// The shop: the outfits page (six outfits with their badges and requirements), the upgrades page
/// (four cards with ten bars each, swiped one card at a time), the tab and free-bolts buttons, the
/// money and level at the top, and the free-bolts keypad pop-up.
/// </summary>
public static class ClothesScene
{
    public static void Create()
    {
        FreeMoney free = Build.Popup<FreeMoney>("holder_free");
        free.gameObject.tag = "FREEMONEY_TAG";
        Build.Sprite("bg", free.transform, 0, 0, -1, 10);
        free.textDisplay = Build.Text("display", free.transform, 0, 6);
        Transform keypad = Build.Obj("keypad", free.transform, 0, 0, -2).transform;
        // All keypad and pop-up buttons go on this layer, while the shop buttons built later stay
        // on the default layer 0.
        int layer = LayerMask.NameToLayer("FREEMONEY_LAYER");
        string[] keys = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "a", "b", "c", "d", "e", "f" };
        for (int i = 0; i < keys.Length; i++)
        {
            // There are four keys to a row: x = -6 + 3*(i % 4) and y = 3 - 2.5*(i / 4), using
            // integer division. So key "5" (i = 5) lands at (-3, 0.5), and the rows sit at y = 3,
            // 0.5, -2 and -4.5.
            GameObject key = Build.Button("button_" + keys[i], keypad, -6 + 3 * (i % 4), 3 - 2.5f * (i / 4), 0, layer);
            // Each key goes into the public FreeMoney field named button_ plus the key. GetField
            // returns null for a name FreeMoney does not declare, and SetValue then throws, so
            // this key list must match those fields.
            typeof(FreeMoney).GetField("button_" + keys[i]).SetValue(free, key);
        }
        // The ok, back and cancel column at x = 8 lines up with the first three keypad rows, at y
        // = 3, 0.5 and -2.
        free.button_ok = Build.Button("button_ok", keypad, 8, 3, 0, layer);
        free.button_back = Build.Button("button_back", keypad, 8, 0.5f, 0, layer);
        free.button_cancel = Build.Button("button_cancel", keypad, 8, -2, 0, layer);
        free.button_fb = Build.Button("button_fb", keypad, -10, -7, 0, layer);
        free.button_tw = Build.Button("button_tw", keypad, -6, -7, 0, layer);

        GameObject camera = Build.Camera();
        ClothesMenu menu = camera.AddComponent<ClothesMenu>();
        menu.backToMainButton = Build.Button("backToMainButton", null, -14, 8);
        menu.clothesButton = Build.Button("clothesButton", null, -8, 8);
        // The notice has sorting order -1, below the order 5 that Build.Button gives its parent,
        // and sits 0.8 right of and 0.5 above it.
        Build.Sprite("notice", menu.clothesButton.transform, 0.8f, 0.5f, 0, -1);
        menu.upgradesButton = Build.Button("upgradesButton", null, -3, 8);
        Build.Sprite("notice", menu.upgradesButton.transform, 0.8f, 0.5f, 0, -1);
        menu.freeMoneyButton = Build.Button("freeMoneyButton", null, 8, 8);

        GameObject quantity = Build.Obj("eggquantity", null, 13, 8);
        quantity.tag = "EGG_QUANTITY";
        EggQuantityManager eggs = quantity.AddComponent<EggQuantityManager>();
        eggs.normalQty = Build.Text("money", quantity.transform, 0, 0);
        eggs.levelQty = Build.Text("level", quantity.transform, 0, -1);

        Transform shop = Build.Obj("shophandler", null, 0, 0).transform;
        menu.m_clothesGo = Build.Obj("holder_clothes", shop, 0, 0);
        GameObject clothes = Build.Obj("clothes", menu.m_clothesGo.transform, 0, 0);
        clothes.tag = "CLOTHES_HOLDER_TAG";
        GameObject[] outfits = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Outfits sit three to a row, 10 apart: i = 4 gives x = -10 + 10 = 0 and y = 3 - 7 =
            // -4, and its requirements texts go 2.5 lower, at y = -6.5.
            float x = -10 + 10 * (i % 3), y = 3 - 7 * (i / 3);
            outfits[i] = Build.Button("" + (i + 1), clothes.transform, x, y);
            // Orders 6 and 7 draw the equipped and locked marks over the button's 5, and the
            // buyable mark at -1 draws under it. Only the first outfit starts with its locked mark
            // hidden.
            Build.Sprite("equiped", outfits[i].transform, 0, 1, 0, 6).enabled = false;
            Build.Sprite("buyable", outfits[i].transform, 1, 1, 0, -1);
            Build.Sprite("locked", outfits[i].transform, 0, 0, 0, 7).enabled = i > 0;
            Transform requirements = Build.Obj("requirements" + (i + 1), clothes.transform, x, y - 2.5f).transform;
            Build.Text("normal", requirements, -1, 0);
            Build.Text("level", requirements, 1, 0);
        }
        // ClothesManager is added only after all six outfits and their requirements exist under
        // clothes.
        clothes.AddComponent<ClothesManager>();
        menu.clothesStyleButton = outfits[0];
        menu.clothesStyle2Button = outfits[1];
        menu.clothesStyle3Button = outfits[2];
        menu.clothesStyle4Button = outfits[3];
        menu.clothesStyle5Button = outfits[4];
        menu.clothesStyle6Button = outfits[5];

        menu.m_boosterGo = Build.Obj("holder_booster", shop, 0, 0);
        string[] buttons = { "addBarButton", "addBarDashPowerButton", "addBarDashTimeButton", "addBarGlideButton" };
        GameObject[] buy = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The four cards sit 5 apart, at x = 0, 5, 10 and 15, inside holder_booster.
            GameObject card = Build.Obj("" + (i + 1), menu.m_boosterGo.transform, 5 * i, 0);
            card.AddComponent<BoxCollider>();
            buy[i] = Build.Button(buttons[i], card.transform, 0, 3);
            Build.Text("normal", Build.Obj("price", card.transform, 0, 5).transform, 0, 0);
            Transform bars = Build.Obj("bars", card.transform, 0, 0).transform;
            // The ten bars stack downward at y = -0.6 * b, from -0.6 for bar1 to -6 for bar10.
            for (int b = 1; b <= 10; b++)
                Build.Sprite("bar" + b, bars, 0, -0.6f * b, 0, -1);
        }
        BoosterManager booster = menu.m_boosterGo.AddComponent<BoosterManager>();
        menu.addBarButton = buy[0];
        menu.addBarDashPowerButton = buy[1];
        menu.addBarDashTimeButton = buy[2];
        menu.addBarGlideButton = buy[3];
        // The booster script gets the renderers of the same four buy buttons the menu holds as
        // objects; each is the SpriteRenderer that Build.Sprite added.
        booster.buyJumpHeightButton = buy[0].renderer;
        booster.buyDashPowerButton = buy[1].renderer;
        booster.buyDashTimeButton = buy[2].renderer;
        booster.buyGlideExpertiseButton = buy[3].renderer;

        GameObject swipe = Build.Obj("swipearea", null, 0, -1);
        // The swipe box is 34 by 14, centred at (0, -1), and its target is the holder of the four
        // upgrade cards.
        swipe.AddComponent<BoxCollider>().size = new Vector3(34, 14, 1);
        SwipeManager swiper = swipe.AddComponent<SwipeManager>();
        swiper.isHorizontal = true;
        swiper.isAutoLock = true;
        swiper.target = menu.m_boosterGo.transform;
        GameObject indicator = Build.Obj("indicator", null, 0, -9);
        foreach (string state in new[] { "on", "off" })
        {
            // Two rows of four dots, "on" and "off", lie at the same spots (x = -1.5, 0, 1.5 and
            // 3). Only the off dots start enabled.
            Transform dots = Build.Obj(state, indicator.transform, 0, 0).transform;
            for (int i = 1; i <= 4; i++)
                Build.Sprite("" + i, dots, -3 + 1.5f * i, 0, 0, 1).enabled = state == "off";
        }
        indicator.AddComponent<IndicatorHandler>();

        Build.Loading();
        // The background sits furthest back, at z = 5 with sorting order -10.
        Build.Sprite("background", null, 0, 0, 5, -10).gameObject.AddComponent<AdjustBg2>();
    }
}
