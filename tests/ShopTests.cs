/*
 * Covers the shop scene: buying and equipping outfits, buying upgrade bars, switching tabs and
 * swiping cards, and redeeming codes through a keypad that talks to a local server. EnterShop
 * saves money and level, boots as a returning player and enters the clothes scene. For code tests
 * Proxy points the game's HTTP traffic at a loopback listener, which either serves codes on a
 * background task or is stopped at once so connections fail.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    void EnterShop(int money, int level)
    {
        // Progress is saved before Boot so the game loads it on start.
        Returning();
        PlayerPrefs.SetString("Guest_MONEY", "" + money);
        PlayerPrefs.SetInt("Guest_PLAYER_LEVEL", level);
        Boot();
        Do("tap clothesButton", "wait 1");
        Assert.Equal("clothes", Application.loadedLevelName);
    }

    static int Order(string path) { return At(path).renderer.sortingOrder; }

    [Fact]
    public void OutfitsAreBoughtWhenAffordableAndEquippedFromThenOn()
    {
        EnterShop(1000, 10);
        var shown = Do("show");
        Assert.Contains("eggquantity/money = 1000", shown);
        Assert.Contains("shophandler/holder_clothes/clothes/requirements4/level = 15", shown);
        // At level 10 the third outfit is marked buyable while the fourth, which needs level 15,
        // is not.
        Assert.Equal(3, Order("clothes/3/buyable"));
        Assert.Equal(-1, Order("clothes/4/buyable"));

        // The second card maps to product 1; buying it costs 100, taking 1000 to 900, saves the
        // money and equips the outfit.
        Do("tap clothes/2");
        Assert.Equal(900, PlayerStats.s_money);
        Assert.Equal("900", PlayerPrefs.GetString("Guest_MONEY", ""));
        Assert.True(CanBuyManager.Instance.GetProduct(1).isBought);
        Assert.False(At("clothes/2/locked").renderer.enabled);
        Assert.True(At("clothes/2/equiped").renderer.enabled);
        Assert.False(At("clothes/1/equiped").renderer.enabled);
        Assert.Equal(1, AchievementListener.s_clothes1);

        // Tapping the fourth card changes nothing, and tapping owned outfits switches the equipped
        // one without charging again.
        Do("tap clothes/4", "tap clothes/1", "tap clothes/2");
        Assert.Equal(900, PlayerStats.s_money);
        Assert.False(CanBuyManager.Instance.GetProduct(3).isBought);
        Assert.Equal(1, PlayerStats.s_currentClothes);

        Do("tap backToMainButton", "wait 1", "tap clothesButton", "wait 1");
        // The equipped outfit is still marked after leaving and re-entering the shop.
        Assert.True(At("clothes/2/equiped").renderer.enabled);
    }

    [Fact]
    public void UpgradesFillTheNextBarAndReprice()
    {
        PlayerPrefs.SetInt("Guest_DASH_POWER", 9);
        EnterShop(350, 1);
        Do("tap upgradesButton");
        // With dash power at 9 the next bar costs 1000, more than the 350 held, so its button is
        // dimmed to half red.
        Assert.Contains("shophandler/holder_booster/2/price/normal = 1000", Do("show"));
        Assert.Equal(0.5f, At("holder_booster/2/addBarDashPowerButton").GetComponent<SpriteRenderer>().color.r);
        // Buying the first jump bar costs 100, saves jump power 1, fills bar1 and reprices the
        // next bar at 200.
        Do("tap addBarButton");
        Assert.Equal(2, Order("holder_booster/1/bars/bar1"));
        Assert.Equal(-1, Order("holder_booster/1/bars/bar2"));
        Assert.Equal(250, PlayerStats.s_money);
        Assert.Equal(1, PlayerPrefs.GetInt("Guest_JUMP_POWER", 0));
        Assert.Equal(1, AchievementListener.s_upgrades1);
        Assert.Equal("200", At("holder_booster/1/price/normal").GetComponent<TextMesh>().text);
        Do("tap addBarDashPowerButton");
        // The dimmed dash button charges nothing.
        Assert.Equal(250, PlayerStats.s_money);
    }

    [Fact]
    public void TenBarsLeaveNothingToBuy()
    {
        // With ten glide bars the last bar is filled, glide can no longer be bought and product
        // 104 counts as bought, so a tap spends nothing even with 99999.
        PlayerPrefs.SetInt("Guest_GLIDE_POWER", 10);
        EnterShop(99999, 1);
        Do("tap upgradesButton");
        Assert.Equal(2, Order("holder_booster/4/bars/bar10"));
        Assert.False(BoosterManager.s_canBuyGlideExpertise);
        Assert.True(CanBuyManager.Instance.GetProduct(104).isBought);
        Do("tap addBarGlideButton");
        Assert.Equal(99999, PlayerStats.s_money);
        Assert.Equal(10, PlayerPrefs.GetInt("Guest_GLIDE_POWER", 0));
    }

    [Fact]
    public void TabsSwitchPagesAndADragTurnsTheUpgradeCards()
    {
        EnterShop(100, 5);
        Assert.Equal(5, Order("clothesButton/notice"));
        Do("tap upgradesButton");
        // The inactive clothes holder is reached through its parent because GameObject.Find skips
        // inactive objects; for the same reason Find returns null for the hidden booster holder at
        // the end.
        Assert.False(Find("shophandler").transform.FindChild("holder_clothes").gameObject.activeSelf);
        Assert.Equal(1f, Get<SpriteRenderer>("upgradesButton").color.r);
        Assert.Equal(0.5f, Get<SpriteRenderer>("clothesButton").color.r);
        Assert.Equal(5, Order("upgradesButton/notice"));

        // Dragging left by 300 moves to the second card and centres it at x 0; dragging right by
        // 300 returns to the first.
        Do("drag swipearea -300 0", "wait 2");
        Assert.Equal(1, SwipeManager.s_currentEntry);
        Assert.True(At("indicator/on/2").renderer.enabled);
        Assert.False(At("indicator/on/1").renderer.enabled);
        Assert.Equal(0f, At("holder_booster/2").position.x, 1);
        Do("drag swipearea 300 0", "wait 2");
        Assert.Equal(0, SwipeManager.s_currentEntry);
        Assert.True(At("indicator/on/1").renderer.enabled);

        Do("tap clothesButton");
        Assert.True(Find("holder_clothes").activeSelf);
        Assert.Null(Find("holder_booster"));
    }

    /// <summary>Points the game's downloads at a listener on a free loopback port.</summary>
    static TcpListener Proxy()
    {
        // Port 0 lets the operating system choose a free port, which is read back and set as the
        // HTTP proxy.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        return listener;
    }

    static string Display { get { return At("holder_free/display").GetComponent<TextMesh>().text; } }

    [Fact]
    public void TheDaysCodeGivesOneHundredBoltsOnce()
    {
        TcpListener server = Proxy();
        // The server runs on a background task and is stopped in the finally block so its port
        // does not outlive the test.
        Task.Run(() => CodeServer.Serve(server, "A1B2C"));
        try
        {
            EnterShop(50, 1);
            Do("tap freeMoneyButton");
            Assert.Equal("", Display);
            // The display holds five characters: the sixth tap is ignored, back removes the last
            // one and the next key takes its place.
            Do("tap button_a", "tap button_1", "tap button_b", "tap button_2", "tap button_c", "tap button_d");
            Assert.Equal("A1B2C", Display);
            Do("tap button_back", "tap button_c");
            // The display line is taken from the show output printed after OK.
            Assert.Contains("Get 100 Bolts!", Do("tap button_ok", "show").Find(l => l.StartsWith("holder_free/display")));
            Assert.Equal(150, PlayerStats.s_money);
            Assert.Contains("eggquantity/money = 150", Do("show"));
            Do("wait 2.5");
            Assert.False(IsOpen("holder_free"));

            // Entering the same code a second time is refused and the money stays at 150.
            Do("tap freeMoneyButton", "tap button_a", "tap button_1", "tap button_b", "tap button_2", "tap button_c", "tap button_ok");
            Assert.Equal("Code Already Used", Display);
            // After the message clears, a single-letter code is reported invalid.
            Do("wait 2.5", "tap button_f", "tap button_ok");
            Assert.Equal("Invalid/Expired Code", Display);
            Assert.Equal(150, PlayerStats.s_money);
            Assert.Contains("open URL: http://twitter.com/examplestudio", Do("wait 3", "tap button_tw"));
            Do("tap button_cancel");
            Assert.False(IsOpen("holder_free"));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void WithoutTheServerTheKeypadCannotConnect()
    {
        // A listener started and stopped at once leaves a proxy port with nothing behind it, so
        // the keypad reports it cannot connect.
        Proxy().Stop();
        EnterShop(50, 1);
        Do("tap freeMoneyButton");
        Assert.Equal("Error: Cannot Connect", Display);
    }

    [Fact]
    public void BackKeyClosesTheKeypadThenLeavesTheShop()
    {
        Proxy().Stop();
        EnterShop(50, 1);
        // Escape with the keypad open closes only the keypad; the scene stays on the shop until
        // the next escape.
        Do("key escape", "tap freeMoneyButton", "key escape", "wait 1");
        Assert.False(IsOpen("holder_free"));
        Assert.Equal("clothes", Application.loadedLevelName);
        Do("key escape", "wait 2");
        Assert.Equal("main", Application.loadedLevelName);
    }

    [Fact]
    public void ProductsAreBuyableOnlyUnboughtWithMoneyAndLevelAndEquippableOnlyBought()
    {
        Boot();
        CanBuyManager shop = CanBuyManager.Instance;
        PlayerStats.s_money = 100;
        PlayerStats.s_level = 5;
        // With money 100 and level 5 product 1 is buyable; level 4 or money 99 blocks it. Product
        // 0 can be equipped without buying, and product 2 is not buyable here.
        Assert.True(shop.CanIBuyThis(1));
        Assert.False(shop.CanIEquipThis(1));
        Assert.False(shop.CanIBuyThis(0));
        Assert.True(shop.CanIEquipThis(0));
        Assert.False(shop.CanIBuyThis(2));
        PlayerStats.s_level = 4;
        Assert.False(shop.CanIBuyThis(1));
        PlayerStats.s_level = 5;
        PlayerStats.s_money = 99;
        Assert.False(shop.CanIBuyThis(1));
        // Product 101 needs 100 money: 99 fails and 100 passes.
        Assert.False(shop.CanIBuyThis(101));
        PlayerStats.s_money = 100;
        Assert.True(shop.CanIBuyThis(101));
        // Once bought, product 1 is no longer buyable but can be equipped; an unknown id such as
        // 999 is not buyable.
        shop.BuyProduct(1);
        Assert.False(shop.CanIBuyThis(1));
        Assert.True(shop.CanIEquipThis(1));
        Assert.False(shop.CanIBuyThis(999));
    }
}
