using UnityEngine;
using Xunit;

/// <summary>
/// The end of a level as a guest plays it from the map: a win (winWin, this run's stars, the next
/// level, all saved), a loss (FaildTip, the revive for the price of shop item 11002, the recharge
/// window), giving up (winLose, the retry). Coin colours are random, so a test paints the chain it
/// drags.
/// </summary>
public class EndTests
{
    const string Level2 = "MapView/0/MapPoint#1";

    // A chain of like coins over these cells, dragged: the game clears and scores it and uses a step.
    static void Chain(params string[] cells)
    {
        BoardTests.Paint(OColorType.OColorBlue, cells);
        TestSupport.Do("drag " + string.Join(" ", cells), "wait 3");
    }

    static string Text(GameObject label)
    {
        return label.GetComponentInChildren<UILabel>().text;
    }

    // A map marker's look: its level's own sprite once open.
    static string Marker(string path)
    {
        return Program.Find(path).GetComponent<CLevelItem>()._Back.GetComponent<UISprite>().spriteName;
    }

    // The money a window counted up, its three label groups read together.
    static int Counted(GameObject money3, GameObject money2, GameObject money1)
    {
        return int.Parse(Text(money3) + Text(money2) + Text(money1));
    }

    [Fact]
    public void AWinCountsTheMoneyLightsTheRunsStarsAndSavesThemWithTheNextLevel()
    {
        HLHexagonMap map = TestSupport.Play(1);
        string dir = Application.persistentDataPath;
        Chain("0,0", "0,1", "0,2", "0,3", "0,4", "0,5", "0,6", "1,6");
        Assert.Equal(1200, map.CurGetGlods);
        Assert.Equal(HLHexagonMap.GameStatus.game_over_win, map.CurGameStatus);

        // The 19 steps left fly as ZhiBi and score, then the board unloads and winWin opens; its
        // buttons answer once its stars have shown, up to 3 s later.
        TestSupport.WaitFor("Win");
        TestSupport.Do("wait 4");
        Assert.Null(Global.g_LevelManger);
        Assert.False(TestSupport.Window("Battle").activeSelf);
        Assert.Equal(5, Global.g_UserData.TiLi);
        CUserLeveItemData level = Global.g_UserData.GetUserLevelData(1);
        winWin win = TestSupport.Window("Win").GetComponent<winWin>();
        Assert.True(level.nMaxMoney > 1200);
        Assert.Equal(level.nMaxMoney, Counted(win._money3, win._money2, win._money1));
        Assert.Equal(level.nMaxMoney >= 2000 ? 3 : level.nMaxMoney >= 1500 ? 2 : 1, level.star);
        Assert.Equal(new[] { true, level.star > 1, level.star > 2 },
            new[] { win._FlashStar1.activeSelf, win._FlashStar2.activeSelf, win._FlashStar3.activeSelf });
        Assert.Equal(1, Global.g_UserData.levelid);

        // Next level: the marker of level 2 opens and its StartGame comes up.
        TestSupport.Do("tap Win/Btn_Start", "wait 4");
        Assert.True(TestSupport.Window("StartGame").activeSelf);
        Assert.Equal(2, Global.g_SelCurLevel.levelid);
        Assert.Equal("Style_mapguanqia_1", Marker(Level2));

        int stars = level.star, money = level.nMaxMoney;
        TestSupport.StartGame(dir);
        TestSupport.Do("tap Loading/BtnGuest", "wait 2");
        Assert.Equal(1, Global.g_UserData.levelid);
        Assert.Equal(stars, Global.g_UserData.GetUserLevelData(1).star);
        Assert.Equal(money, Global.g_UserData.GetUserLevelData(1).nMaxMoney);
        Assert.Equal("Style_mapguanqia_1", Marker(Level2));
    }

    [Fact]
    public void WinsShareButtonSharesAndTheGameHearsThatNoServiceIsHere()
    {
        TestSupport.Play(1);
        Chain("0,0", "0,1", "0,2", "0,3", "0,4", "0,5", "0,6", "1,6");
        TestSupport.WaitFor("Win");
        TestSupport.Do("wait 4");
        string log = TestSupport.Logged(() => TestSupport.Do("tap Win/Btn_joinfriend", "wait 1"));
        Assert.Contains("fail! error code = -1", log);
        Assert.True(TestSupport.Window("Win").activeSelf);
    }

    [Fact]
    public void OutOfStepsARevivalCostsTheCoinsOf11002ThenRechargeOpensAndGivingUpRetries()
    {
        HLHexagonMap map = TestSupport.Play(1);
        Global.g_UserData.CostMoney(-10);
        int price = CShopManger.i.GetSysShopItem(11002)._ItemPrice;
        map.CostStepOne(0, map.levelStepOrTime - 1);
        Chain("0,0", "0,1", "0,2");
        Assert.True(TestSupport.Window("FaildTip").activeSelf);
        Assert.Equal("距胜利目标还少$700！", Text(TestSupport.Window("FaildTip").GetComponent<winFaildTip>()._Dst1));

        TestSupport.Do("tap FaildTip/Faild_Btn_OK", "wait 2");
        Assert.Equal(30 - price, Global.g_UserData.GetTotalMoney());
        Assert.Equal(HLHexagonMap.GameStatus.game_playing, map.CurGameStatus);
        Assert.Equal(5, map.levelStepOrTime - map.CurlevelStepOrTime);
        Assert.Equal("5", Text(Global.g_MainUI.GetwinBattle()._Time));

        map.CostStepOne(0, 4);
        Chain("1,0", "1,1", "1,2");
        TestSupport.Do("tap FaildTip/Faild_Btn_OK", "wait 1");
        Assert.True(TestSupport.Window("Chongzhi").activeSelf);
        Assert.Equal(30 - price, Global.g_UserData.GetTotalMoney());
        Assert.Equal(HLHexagonMap.GameStatus.game_over_lose, map.CurGameStatus);

        int earned = Global.g_MainUI.GetwinBattle().GetCurGameGetMoney();
        TestSupport.Do("tap Chongzhi/cz_btn_close", "tap FaildTip/Faild_Btn_Quit", "wait 3");
        Assert.Null(Global.g_LevelManger);
        Assert.True(TestSupport.Window("Lose").activeSelf);
        winLose lose = TestSupport.Window("Lose").GetComponent<winLose>();
        Assert.Equal(earned, Counted(lose._money3, lose._money2, lose._money1));
        Assert.Equal(0, Global.g_UserData.GetUserLevelData(1).nCurMoney);
        winMain main = Global.g_MainUI.GetwinMain();
        Assert.Equal(Global.g_UserData.GameMoney, Counted(main._money3, main._money2, main._money1));

        TestSupport.Do("tap Lose/Lose_Btn_Start", "wait 2");
        Assert.True(TestSupport.Window("StartGame").activeSelf);
        Assert.Equal(1, Global.g_SelCurLevel.levelid);
    }

    [Fact]
    public void OutOfSecondsARevivalGivesTenSecondsAndARetryWithoutStaminaOpensBuyTiLi()
    {
        HLHexagonMap map = TestSupport.Play(2);
        Global.g_UserData.CostMoney(-10);
        Chain("0,0", "0,1", "0,2");
        TestSupport.Do("wait 60");
        Assert.True(TestSupport.Window("FaildTip").activeSelf);
        Assert.Equal("花费25个金砖获得10秒", Text(Program.Find("FaildTip/Faild_Btn_OK")));

        TestSupport.Do("tap FaildTip/Faild_Btn_OK", "wait 2");
        Assert.Equal(HLHexagonMap.GameStatus.game_playing, map.CurGameStatus);
        Assert.InRange(map.levelStepOrTime - map.CurlevelStepOrTime, 7, 9);
        TestSupport.Do("wait 10");
        Assert.True(TestSupport.Window("FaildTip").activeSelf);

        Global.g_UserData.TiLi = 0;
        TestSupport.Do("tap FaildTip/Faild_Btn_Quit", "wait 3");
        Assert.True(TestSupport.Window("Lose").activeSelf);
        winLose lose = TestSupport.Window("Lose").GetComponent<winLose>();
        Assert.Equal(300, Counted(lose._money3, lose._money2, lose._money1));
        TestSupport.Do("tap Lose/Lose_Btn_Start", "wait 2");
        Assert.True(TestSupport.Window("BuyTiLi").activeSelf);
        Assert.False(TestSupport.Window("StartGame").activeSelf);
    }
}
