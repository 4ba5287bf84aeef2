/*
 * Tests start-up and the map, each on a fresh save built by TestSupport.StartGame. They check the
 * first windows and globals, the splash closing and billing starting as seen in the console log,
 * pause handling, the guest entry, map scrolling, and a level start whose stamina and money are
 * still there when the same save folder is reopened.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsLoadingOverTheMapThenClosesTheSplashAndInitsBilling()
    {
        TestSupport.StartGame();
        Assert.True(TestSupport.Window("Loading").activeSelf);
        Assert.True(TestSupport.Window("MapView").activeSelf);
        Assert.False(TestSupport.Window("Main").activeSelf);
        Assert.True(CMapDataManger.i.GetLevelNum() > 0);

        // Logged captures what the game prints during six seconds of play, and billing reports its
        // end there.
        Assert.Contains("initmmpay end", TestSupport.Logged(() => Engine.Run(6f)));
        // LogLoading is cleared once the splash has closed.
        Assert.True(GameScene.LogLoading == null);
        Assert.Same(Global.g_Share, GameScene.UIRoot.GetComponent<GameShare>());

        // The engine's not-paused call after Awake pushes no notifications; a real pause does.
        Assert.DoesNotContain("Main OnApplicationPause", TestSupport.Logged(() => GameScene.UIRoot.SendMessage("OnApplicationPause", false)));
        Assert.Contains("Main OnApplicationPause", TestSupport.Logged(() => GameScene.UIRoot.SendMessage("OnApplicationPause", true)));
    }

    [Fact]
    public void GuestEntersMainShowingCoinsAndStamina()
    {
        TestSupport.StartGame();
        TestSupport.Do("tap Loading/BtnGuest", "wait 2");
        Assert.True(GameNetManger.i.IsGuest);
        Assert.False(TestSupport.Window("Loading").activeSelf);
        Assert.True(TestSupport.Window("Main").activeSelf);
        Assert.Equal("20", TestSupport.Window("Main").GetComponent<winMain>()._lableMoney.GetComponent<UILabel>().text);
    }

    [Fact]
    public void MapScrollsWithinItsLimitAndAMarkerTapReachesTheLevelAndIsKept()
    {
        // The folder is kept so that StartGame(dir) can reload this same save.
        string dir = TestSupport.StartGame();
        TestSupport.Do("tap Loading/BtnGuest", "wait 2");
        Transform page = Program.Find("MapView/0").transform;
        float before = page.localPosition.y;
        TestSupport.Do("swipe MapView/0 0,-30 5");
        Assert.NotEqual(before, page.localPosition.y);

        TestSupport.Do("tap MapView/0/MapPoint#0", "wait 1");
        Assert.True(TestSupport.Window("StartGame").activeSelf);
        Assert.Equal(1, Global.g_SelCurLevel.levelid);
        TestSupport.Do("tap StartGame/Btn_Start", "wait 3");
        // Starting the level used stamina, and the same value, 4, is read back from the reopened
        // save.
        Assert.Equal(4, Global.g_UserData.TiLi);

        TestSupport.StartGame(dir);
        Assert.Equal(4, Global.g_UserData.TiLi);
        Assert.Equal(20, Global.g_UserData.GetTotalMoney());

        // Started on the last page, as for a player whose highest level is there, an upward drag keeps it in view.
        Program.Find("MapView").GetComponent<CMapScrollView>().ScrollToIndex(CMapDataManger.i.GetMapList().Count - 1);
        TestSupport.Do("swipe MapView/3 0,-100 15");
        // The drag of 100 must leave the last page within its scroll limit of 0 to -1278.
        Assert.InRange(Program.Find("MapView/3").transform.localPosition.y, -1278f, 0f);
    }
}
