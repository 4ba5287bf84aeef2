using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static BoardTests;

/// <summary>
/// The special tiles of levels 8, 9, 11 and 12, the items of the battle, the starting boosters and
/// the tutorial, played as a guest plays them from the map. Before a chain is dragged every piece
/// but the stones (whose colour is their stage) is painted blue, so only the painted chain can
/// link.
/// </summary>
public class TileTests
{
    // Paints the chain red over an all-blue board, drags it and lets the board settle.
    static void Chain(params string[] cells)
    {
        foreach (HGrid g in Pieces())
            if (g.oObjectType != OObjectType.OTypeShiKuai && g.oObjectType != OObjectType.OTypeShiKuai2)
                Paint(OColorType.OColorBlue, g.rowInMap + "," + g.colInMap);
        Paint(OColorType.OColorRed, cells);
        TestSupport.Do("drag " + string.Join(" ", cells), "wait 2");
    }

    static HGrid Ice(int row, int col)
    {
        return HLHexagonMap.mObjectLayer2List[row, col];
    }

    static int Count(OObjectType kind)
    {
        return Pieces().Count(g => g.oObjectType == kind);
    }

    [Fact]
    public void IceCracksByItsStagesFromClearsBesideItHoldsItsCoinAndBlocksLinks()
    {
        // Leaving the level takes its ice with it: each block leaves its layer as its board goes.
        TestSupport.Play(11);
        Assert.Equal(4, HLHexagonMap.mObjectLayer2List.Cast<HGrid>().Count(g => g != null));
        TestSupport.Do("tap Battle/Setting", "wait 1", "tap BattleSetting/Exit", "wait 2");
        Assert.All(HLHexagonMap.mObjectLayer2List.Cast<HGrid>(), g => Assert.True(ReferenceEquals(g, null)));

        HLHexagonMap map = TestSupport.Play(11);
        HGrid thick = Ice(2, 5), held = At("2,3");
        // The coin under the ice at 4,3 takes no link, and a press there lands on the ice.
        Chain("4,2", "4,3", "4,4");
        Chain("4,3", "4,4", "4,5");
        Assert.Equal(0, map.CurGetGlods);
        Assert.Equal(49, Pieces().Count);

        // Beside the ice of thickness 1 at 2,3: it turns green, its coin stays and nothing falls
        // into the cell under it.
        Chain("1,3", "1,4", "0,4");
        Assert.Equal(OColorType.OColorGreed, Ice(2, 3).oColorType);
        Assert.Same(held, At("2,3"));
        Assert.Null(At("1,3"));
        // Beside 2,3 and the ice of thickness 2 at 2,5: the first breaks and frees its coin, the
        // second turns green, then red.
        Chain("3,4", "4,4", "5,4");
        Assert.Null(Ice(2, 3));
        Assert.Same(held, At("1,3"));
        Assert.Equal(OColorType.OColorGreed, thick.oColorType);
        Chain("3,6", "4,6", "5,6");
        Assert.Equal(OColorType.OColorRed, thick.oColorType);
        Chain("3,6", "4,6", "5,6");
        Assert.True(thick == null);
        // Thickness 0 at 2,1 and 3 at 4,3 break at once.
        Chain("3,2", "4,2", "5,2");
        Assert.Null(Ice(2, 1));
        Assert.Null(Ice(4, 3));
        Assert.Equal(49, Pieces().Count);
    }

    [Fact]
    public void AQuestionMarkClearedInAChainTurnsIntoALaoTouOrAZhiBiOfAColour()
    {
        TestSupport.Play(9);
        HGrid mark = At("3,3");
        Assert.Equal(OObjectType.OTypeWenHao, mark.oObjectType);
        Chain("3,3", "3,4", "3,5");
        Assert.Same(mark, At("3,3"));
        Assert.Contains(mark.oObjectType, new[] { OObjectType.OTypeLaoTou, OObjectType.OTypeZhiBi });
        Assert.NotEqual(OColorType.None, mark.oColorType);
        Assert.Equal(0, mark.mClearStaus);
        Assert.Equal(49, Pieces().Count);
    }

    [Fact]
    public void StonesBreakFromClearsBesideThemBlueOnesTurningGreenFirstAndRoundOnesFall()
    {
        TestSupport.Play(8);
        HGrid blue = At("3,1"), red = At("3,5"), round = At("5,3");
        Chain("4,0", "5,0", "6,0");
        Assert.Equal(OColorType.OColorGreed, blue.oColorType);
        Chain("4,0", "5,0", "6,0");
        Assert.True(blue == null);
        Assert.Equal(OObjectType.OTypeYinBi, At("3,1").oObjectType);
        Chain("4,6", "5,6", "6,6");
        Assert.True(red == null);
        // The round stone turns green and falls into the cleared cell under it.
        Chain("4,3", "4,4", "4,5");
        Assert.Same(round, At("4,3"));
        Assert.Equal(OColorType.OColorGreed, round.oColorType);
        Assert.Equal(49, Pieces().Count);
    }

    [Fact]
    public void AKeyFallsUnlocksTheLocksItLandsOnOrIsCollectedAtTheBottom()
    {
        TestSupport.Play(12);
        HGrid key = At("6,2"), other = At("6,5");
        Chain("3,2", "4,2", "5,2");
        Assert.True(key == null);
        Assert.Equal(0, Count(OObjectType.OTypeSuoTou));
        Assert.False(Global.g_LevelManger.IsExistLock());
        Assert.Equal(49, Pieces().Count);

        Chain("0,5", "1,5", "2,5");
        Assert.Same(other, At("3,5"));
        Chain("0,5", "1,5", "2,5");
        Assert.True(other == null);
        Assert.Equal(0, Count(OObjectType.OTypeYaoShi));
        Assert.Equal(49, Pieces().Count);
    }

    [Fact]
    public void ABombCountsDownEachSettleAndLosesTheLevelAtZeroOrBlastsItsNeighboursWhenCleared()
    {
        HLHexagonMap map = TestSupport.Play(12);
        HGrid bomb = At("4,4"), last = At("3,0");
        Chain("0,5", "0,6", "1,6");
        Assert.Equal(5, bomb.zhaDanNum);
        Assert.Equal("5", bomb.GetComponentInChildren<UILabel>().text);
        Assert.Equal(8, last.zhaDanNum);

        HGrid[] around = { At("4,3"), At("4,5"), At("3,3"), At("3,5") };
        Chain("5,4", "4,4", "3,4");
        Assert.True(bomb == null);
        Assert.All(around, g => Assert.True(g == null));
        Assert.Equal(HLHexagonMap.GameStatus.game_playing, map.CurGameStatus);
        Assert.Equal(7, last.zhaDanNum);

        last.zhaDanNum = 1;
        Chain("0,4", "0,5", "0,6");
        Assert.True(last == null);
        Assert.Equal(HLHexagonMap.GameStatus.game_over_lose, map.CurGameStatus);
    }

    [Fact]
    public void ATimerClearedGivesBackItsSecondsOrItsSteps()
    {
        HLHexagonMap map = TestSupport.Play(9);
        NextSecond(map);
        int used = map.CurlevelStepOrTime;
        Paint(OColorType.OColorRed, "4,1", "5,1", "6,1");
        TestSupport.Do("drag 4,1 5,1 6,1");
        Engine.Run(0.85f);
        Assert.Equal(used - 5, map.CurlevelStepOrTime);
        Assert.Equal((map.levelStepOrTime - used + 5).ToString(), Global.g_MainUI.GetwinBattle()._Time.GetComponent<UILabel>().text);

        // On level 8 the last step clears the timer, which gives back three steps: play goes on.
        map = TestSupport.Play(8);
        map.CurlevelStepOrTime = map.levelStepOrTime - 1;
        Chain("5,5", "5,6", "6,6");
        Assert.Equal(map.levelStepOrTime - 3, map.CurlevelStepOrTime);
        Assert.Equal("3", Global.g_MainUI.GetwinBattle()._Time.GetComponent<UILabel>().text);
        Assert.Equal(HLHexagonMap.GameStatus.game_playing, map.CurGameStatus);
        Assert.Equal(0, Count(OObjectType.OTypeTimer));
    }

    [Fact]
    public void TheNetsClearWhenTheProgressReachesTheLevelsLevelGird()
    {
        HLHexagonMap map = TestSupport.Play(9);
        Assert.Equal(0.3f, Global.g_SelCurLevel.fGirdPos);
        Assert.True(Global.g_MainUI._WangGe.activeSelf);
        Chain("6,0", "6,1", "6,2");
        Chain("6,0", "6,1", "6,2");
        Assert.Equal(2, Count(OObjectType.OTypeWangGe));
        Chain("6,0", "6,1", "6,2");
        Assert.Equal(900, map.CurGetGlods);
        Assert.Equal(0, Count(OObjectType.OTypeWangGe));
        Assert.False(Global.g_MainUI._WangGe.activeSelf);
        Assert.Equal(49, Pieces().Count);
    }

    [Fact]
    public void WallsBlockLinksAndATurningOneTurnsOneSideOnAfterEachMove()
    {
        HLHexagonMap map = TestSupport.Play(8);
        HGrid wall = HLHexagonMap.mObstacleLayerList[3, 3];
        // Sides 0 and 3 of 3,3 stand between it and 4,3 and 2,3.
        Chain("4,3", "3,3", "3,4");
        Assert.Equal(0, map.CurGetGlods);
        Assert.Equal(new[] { true, false, false, true, false, false }, wall.zuDang);
        Chain("0,0", "1,0", "2,0");
        Assert.Equal(new[] { false, true, false, false, true, false }, wall.zuDang);
        Chain("4,3", "3,3", "3,4");
        Assert.Equal(600, map.CurGetGlods);
        Assert.Equal(new[] { false, false, true, false, false, true }, wall.zuDang);
    }

    // Taps the Battle button of slot (1 to 5) and waits for its effect.
    static void UseItem(int slot)
    {
        TestSupport.Do("tap Battle/Con_battle_up/Shop" + slot + "", "wait 2");
    }

    [Fact]
    public void AnOwnedItemActsOnTheBoardFromItsBattleButtonElseBuyItemOpensAndPausesTheGame()
    {
        // Level 8's buttons are 12003 (a stone) and 12004 (a brick wall, which the guest has not).
        HLHexagonMap map = TestSupport.Play(8);
        Global.g_UserData.AddItemNum(12003, 1);
        UseItem(1);
        Assert.Equal(2, Count(OObjectType.OTypeShiKuai) + Count(OObjectType.OTypeShiKuai2));
        Assert.Equal(0, Global.g_UserData.GetItemNum(12003));
        UseItem(2);
        Assert.True(TestSupport.Window("BuyItem").activeSelf);
        Assert.Equal(HLHexagonMap.GameStatus.game_pause, map.CurGameStatus);
        Assert.Equal(2, Count(OObjectType.OTypeZhuanQiang));
        TestSupport.Do("tap BuyItem/BuyOk", "wait 1");
        Assert.Equal(HLHexagonMap.GameStatus.game_playing, map.CurGameStatus);
        UseItem(2);
        Assert.Equal(1, Count(OObjectType.OTypeZhuanQiang));
        Assert.Equal(0, Global.g_UserData.GetItemNum(12004));
        Assert.Equal(8, Global.g_UserData.GetTotalMoney());
    }

    [Fact]
    public void ItemsOfLevel11TurnBlueCellsYellowAndTakeAnIceBlock()
    {
        // Level 11's buttons are 12001 (three blue cells turn yellow; the guest starts with one) and 12006 (an ice block).
        HLHexagonMap map = TestSupport.Play(11);
        Global.g_UserData.AddItemNum(12006, 1);
        UseItem(1);
        Assert.Equal(11, map.BgCount());
        Assert.Equal(0, Global.g_UserData.GetItemNum(12001));
        UseItem(2);
        Assert.Equal(3, HLHexagonMap.mObjectLayer2List.Cast<HGrid>().Count(g => g != null));
    }

    [Fact]
    public void ItemsOfLevel12TakeALockAndABomb()
    {
        // Level 12's buttons are 12002 (a lock) and 12005 (a bomb, which goes off where it stands).
        HLHexagonMap map = TestSupport.Play(12);
        Global.g_UserData.AddItemNum(12002, 1);
        Global.g_UserData.AddItemNum(12005, 1);
        UseItem(1);
        Assert.Equal(2, Count(OObjectType.OTypeSuoTou));
        UseItem(2);
        Assert.Equal(1, Count(OObjectType.OTypeZhaDan));
        Assert.Equal(HLHexagonMap.GameStatus.game_playing, map.CurGameStatus);
        Assert.Equal(0, Global.g_UserData.GetItemNum(12002) + Global.g_UserData.GetItemNum(12005));
    }

    [Fact]
    public void StartingBoostersActWhenPlayBeginsALaoTouThreeZhiBiAndOneColourLess()
    {
        // Level 3, whose blue cells keep these clears from winning it.
        HLHexagonMap map = TestSupport.Play(3, true, "_CheckBtn1", "_CheckBtn2", "_CheckBtn3");
        Assert.Equal(0, Global.g_UserData.GetItemNum(10001) + Global.g_UserData.GetItemNum(10003) + Global.g_UserData.GetItemNum(10004));
        Engine.Run(6f);
        Assert.Equal(1, Count(OObjectType.OTypeLaoTou));
        Assert.Equal(3, Count(OObjectType.OTypeZhiBi));
        Assert.DoesNotContain(Pieces(), g => g.oColorType == OColorType.OColorYello);
        Assert.Equal(49, Pieces().Count);

        // A LaoTou cleared where no other piece has its colour wipes nothing, and the board still
        // refills and scores the chain.
        string[] chain = Enumerable.Range(0, 35).Select(k => Enumerable.Range(k % 5, 3).Select(x => k / 5 + "," + x).ToArray())
            .First(cells => cells.All(x => At(x).oObjectType == OObjectType.OTypeYinBi));
        HGrid laotou = At(chain[1]);
        laotou.oObjectType = OObjectType.OTypeLaoTou;
        Chain(chain);
        Assert.True(laotou == null);
        Assert.Equal(1500, map.CurGetGlods);
        Assert.Equal(49, Pieces().Count);
    }

    [Fact]
    public void StartingBoostersTakeTheCoinsThereAreAndKeepTheBoardCoveredTillTheLastIsDone()
    {
        // The tutorial's three cells: the LaoTou takes one, the ZhiBi the other two.
        HLHexagonMap map = TestSupport.Play(1, true, "_CheckBtn1", "_CheckBtn2");
        for (int i = 0; i < 300 && Count(OObjectType.OTypeZhiBi) < 2; i++)
            Engine.Frame();
        Assert.True(map.objBox != null);
        Engine.Run(3f);
        Assert.True(map.objBox == null);
        Assert.Equal(1, Count(OObjectType.OTypeLaoTou));
        Assert.Equal(2, Count(OObjectType.OTypeZhiBi));

        // The colour booster turns its coins after the three ZhiBi, still under the cover.
        map = TestSupport.Play(3, true, "_CheckBtn1", "_CheckBtn3");
        for (int i = 0; i < 600 && !Pieces().Any(g => g.oColorType1 != OColorType.None); i++)
            Engine.Frame();
        Assert.True(map.objBox != null);
    }

    [Fact]
    public void TheTutorialOfLevel1ShowsItsStepsKeepsTheBoostersToItsCellsAndSavesItsStatus()
    {
        // The shipped level 1 carries a tutorial of two steps, a chain of three over the cells
        // under the colliders of its overlay "NewPlayer" (its authored coins make that chain), and
        // then a touch; the guest ticks the ZhiBi booster, whose three ZhiBi land on those cells.
        string[] cells = { "1,2", "1,3", "1,4" };
        HLHexagonMap map = TestSupport.Play(1, false, "_CheckBtn1");
        NewPlayer tutorial = map.GetComponent<NewPlayer>();
        Func<string> tip = () => tutorial.tipTxt.GetComponent<UILabel>().text;
        Func<string> icon = () => tutorial.tipIcon.GetComponent<UISprite>().spriteName;
        Assert.False(tutorial.hand.activeSelf);
        TestSupport.Do("tap BattleTarget", "wait 3");
        Assert.True(tutorial.hand.activeSelf);
        Assert.True(tutorial.tip.activeSelf);
        Assert.Equal(tutorial.msgArray[0], tip());
        string first = icon();
        Assert.StartsWith("prompt_", first);
        Assert.All(cells, c => Assert.Equal(OObjectType.OTypeZhiBi, At(c).oObjectType));

        // The ZhiBi win the level at once, the tutorial at its second step.
        TestSupport.Do("drag " + string.Join(" ", cells), "wait 2");
        Assert.False(tutorial.hand.activeSelf);
        Assert.True(tutorial.tip.activeSelf);
        Assert.Equal(tutorial.msgArray[1], tip());
        Assert.NotEqual(first, icon());
        Assert.Equal(1, Global.g_UserData.GetUserLevelData(1).ZYStatus);

        // Level 1 again: the tutorial resumes at its second step, a touch ends it, play goes on.
        TestSupport.CloseWin();
        TestSupport.Do("wait 2", "tap MapView/0/MapPoint#0", "wait 2", "tap StartGame/Btn_Start", "wait 3",
            "tap BattleTarget", "wait 3");
        map = Global.g_LevelManger.GetGameMapClass();
        tutorial = map.GetComponent<NewPlayer>();
        Assert.False(tutorial.hand.activeSelf);
        Assert.Equal(tutorial.msgArray[1], tip());
        Assert.True(map.mIsNewPlayerComplete);
        Chain("0,0", "1,0", "2,0");
        Assert.False(tutorial.tip.activeSelf);
        Assert.False(map.mIsNewPlayerComplete);
        Assert.Equal(HLHexagonMap.GameStatus.game_playing, map.CurGameStatus);

        CGameConfig.LogoutGC();
        Global.InitGlobal();
        Assert.Equal(2, Global.g_UserData.GetUserLevelData(1).ZYStatus);
        Assert.Equal(0, Global.g_UserData.GetUserLevelData(2).ZYStatus);
    }
}
