/*
 * Boots the game, checks that the main scene loads with the ad, product list, version and help
 * panel, then restarts and checks that the help panel stays closed on the second launch.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BootReachesMainAndOpensHelpOnlyForANewPlayer()
    {
        Boot();
        Assert.Equal("main", Application.loadedLevelName);
        Assert.Contains("Chartboost interstitial shown", Engine.log);
        Assert.NotNull(CanBuyManager.Instance.productList);
        Assert.True(IsOpen("helpholder"));
        Assert.True(Find("Main Camera").GetComponent<MainMenu>().isHelpOpen);
        Assert.Contains("version = 1.9.6", Do("show"));
        Assert.True(Find("moreGamesButton").activeSelf);
        // Tapping a missing object yields exactly one message line.
        Assert.Equal(new[] { "no object nosuch" }, Do("tap nosuch"));

        // Relaunch after the first boot.
        Restart();
        Assert.Equal("main", Application.loadedLevelName);
        Assert.False(IsOpen("helpholder"));
    }
}
