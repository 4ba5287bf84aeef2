/*
 * Drives the level board through the shared test host and checks the loaded level's static layers
 * and the map's counters. Each test loads a level with TestSupport.Play or by map taps. It then
 * paints coin colours with Paint so that a chain is certain to match, and sends drag, tap and wait
 * commands through TestSupport.Do. At, Paint and Pieces all read the static array
 * HLHexagonMap.mObjectLayerList, indexed [row, column], so they see whatever board is loaded and
 * are only meaningful after a load. The steps or seconds left are read as levelStepOrTime minus
 * CurlevelStepOrTime, and the score as CurGetGlods.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level board in play, as a guest plays it from the map: chains are the host's drag
/// command over cells "R,C" (row 0 at the bottom). Coin colours are random, so a test first
/// paints the pieces it drags over.
/// </summary>
public class BoardTests
{
    /// <summary>
    /// Marker paths used in tap commands: Level1 names MapPoint#0 and Level3 names MapPoint#2, one
    /// less than the level number.
    /// </summary>
    const string Level1 = "MapView/0/MapPoint#0";
    const string Level3 = "MapView/0/MapPoint#2";

    /// <summary>
    /// Splits "R,C" on the comma, so "2,3" gives row 2, column 3. An empty cell returns null. A
    /// string without a comma throws on rc[1].
    /// </summary>
    internal static HGrid At(string cell)
    {
        int[] rc = cell.Split(',').Select(int.Parse).ToArray();
        return HLHexagonMap.mObjectLayerList[rc[0], rc[1]];
    }

    /// <summary>
    /// Each cell must hold a piece, since a null from At throws on the assignment. UpdateForData
    /// follows the colour change so the piece shows it.
    /// </summary>
    internal static void Paint(OColorType colour, params string[] cells)
    {
        foreach (string cell in cells)
        {
            At(cell).oColorType = colour;
            At(cell).UpdateForData();
        }
    }

    /// <summary>
    /// foreach over a two-dimensional array walks it row by row, so the list follows [row, column]
    /// order and two calls can be compared with Assert.Equal when no piece has moved.
    /// </summary>
    internal static List<HGrid> Pieces()
    {
        List<HGrid> all = new List<HGrid>();
        foreach (HGrid g in HLHexagonMap.mObjectLayerList)
            if (g != null)
                all.Add(g);
        return all;
    }

    /// <summary>
    /// For a step level the tests expect this text to be the steps left, and for a time level the
    /// seconds left.
    /// </summary>
    static string Shown()
    {
        return Global.g_MainUI.GetwinBattle()._Time.GetComponent<UILabel>().text;
    }

    [Fact]
    public void EveryPlayedLevelOfTheMapHasABoardOfCoinsWithAWallAndBlueCellsWhereAsked()
    {
        TestSupport.StartGame();
        // Level ids run from 1 to GetLevelNum inclusive; LockLevel entries are skipped and each
        // other level is loaded in turn.
        for (int id = 1; id <= CMapDataManger.i.GetLevelNum(); id++)
        {
            CLevelItemData level = CMapDataManger.i.GetSysLevelItem(id);
            if (level.levelType == OLevelType.LockLevel)
                continue;
            Global.g_SelCurLevel = level;
            Global.g_MainUI.LoadGuanQia();
            Engine.Frame();
            HLHexagonMap map = Global.g_LevelManger.GetGameMapClass();
            Assert.Equal(level.levelType, map.levelType);
            List<HGrid> cells = new List<HGrid>();
            foreach (HGrid g in HLHexagonMap.mBgLayerList)
                if (g != null)
                    cells.Add(g);
            // Every background cell must hold a piece and the piece count must equal the cell
            // count, so no piece sits off the background.
            Assert.True(cells.Count > 40, "cells of level " + id);
            Assert.All(cells, g => Assert.NotNull(HLHexagonMap.mObjectLayerList[g.rowInMap, g.colInMap]));
            Assert.Equal(cells.Count, Pieces().Count);
            // isHaveBlue is an int: 1 requires at least one OBackBlue cell, and any other value
            // requires none.
            Assert.Equal(level.isHaveBlue == 1, cells.Any(g => g.oBackType == OBackType.OBackBlue));
            Assert.Contains(HLHexagonMap.mObstacleLayerList.Cast<HGrid>(), g => g != null && g.zuDang.Contains(true));
            // The scene is unloaded and a frame run before the next id, so the next load fills the
            // static layers afresh.
            Global.g_LevelManger.UnLoadScene();
            Engine.Frame();
        }
    }

    [Fact]
    public void ALevelStartsFromItsMarkerWithStaminaAndWithinReachOnly()
    {
        TestSupport.StartGame();
        // On a fresh guest map, tapping the level 3 marker must not open StartGame.
        TestSupport.Do("tap Loading/BtnGuest", "wait 2", "tap " + Level3, "wait 1");
        Assert.False(TestSupport.Window("StartGame").activeSelf);

        // With TiLi at 0, tapping level 1 opens BuyTiLi instead of StartGame.
        Global.g_UserData.TiLi = 0;
        TestSupport.Do("tap " + Level1, "wait 1");
        Assert.True(TestSupport.Window("BuyTiLi").activeSelf);
        Assert.False(TestSupport.Window("StartGame").activeSelf);

        // With false as the second argument, the level stays out of game_playing until
        // BattleTarget is tapped, as the last step checks.
        HLHexagonMap map = TestSupport.Play(1, false);
        Assert.True(TestSupport.Window("Battle").activeSelf);
        Assert.True(TestSupport.Window("BattleTarget").activeSelf);
        Assert.Equal(4, Global.g_UserData.TiLi);
        Assert.NotEqual(HLHexagonMap.GameStatus.game_playing, map.CurGameStatus);
        // Level 1 has 49 pieces and an obstacle at [3,3], the wall that the link test relies on.
        Assert.Equal(49, Pieces().Count);
        Assert.NotNull(HLHexagonMap.mObstacleLayerList[3, 3]);

        TestSupport.Do("tap BattleTarget");
        Assert.Equal(HLHexagonMap.GameStatus.game_playing, map.CurGameStatus);
    }

    [Fact]
    public void ThreeLikeCoinsClearScoreUseAStepAndNewCoinsFallInFromAbove()
    {
        HLHexagonMap map = TestSupport.Play(1);
        // The transforms present before the drag are remembered so that the pieces created by the
        // refill can be told apart.
        Paint(OColorType.OColorRed, "1,3", "1,4", "1,5");
        HGrid above = At("2,3");
        Transform layer = above.transform.parent;
        HashSet<Transform> old = new HashSet<Transform>(layer.Cast<Transform>());

        // One drag uses one step, so 19 of level 1's 20 remain.
        TestSupport.Do("drag 1,3 1,4 1,5");
        Assert.Null(At("1,3"));
        Assert.Equal(19, map.levelStepOrTime - map.CurlevelStepOrTime);
        Assert.Equal("19", Shown());

        // The new pieces enter over the top and pass the lane rows 8, 7 and 6 of their column.
        float row6 = HLHexagonMap.mBgLayerList[6, 3].transform.localPosition.y;
        // Over 100 frames the set keeps each distinct height seen for a new piece in column 3.
        HashSet<float> passed = new HashSet<float>();
        for (int i = 0; i < 100; i++)
        {
            Engine.Frame();
            foreach (Transform t in layer)
                if (!old.Contains(t) && t.GetComponent<HGrid>().colInMap == 3)
                    passed.Add(t.localPosition.y);
        }
        Assert.Contains(row6 + 2 * map.gridHeight, passed);
        Assert.Contains(row6 + map.gridHeight, passed);
        Assert.Contains(row6, passed);

        // Three coins score 300, both on the map and in the battle window.
        Assert.Equal(300, map.CurGetGlods);
        Assert.Equal(300, Global.g_MainUI.GetwinBattle().GetCurGameGetMoney());
        // The piece from 2,3 has fallen one row into 1,3. The three new pieces sit in row 6 of
        // columns 3 to 5, and every piece ends at its background cell's position.
        Assert.Same(above, At("1,3"));
        List<HGrid> now = Pieces();
        Assert.Equal(49, now.Count);
        Assert.Equal(new[] { "6,3", "6,4", "6,5" }, now.Where(g => !old.Contains(g.transform)).Select(g => g.rowInMap + "," + g.colInMap).OrderBy(s => s));
        Assert.All(now, g => Assert.Equal(HLHexagonMap.mBgLayerList[g.rowInMap, g.colInMap].transform.localPosition, g.transform.localPosition));
    }

    [Fact]
    public void TwoCoinsUnlikeColoursOrALinkThroughAWallClearNothing()
    {
        HLHexagonMap map = TestSupport.Play(1);
        // The three drags fail for different reasons: 1,0-1,1 has only two coins, 5,0-5,1-5,2
        // breaks the colour in the middle, and 2,3-3,3-4,3 crosses the wall.
        Paint(OColorType.OColorRed, "1,0", "1,1", "5,0", "5,2");
        Paint(OColorType.OColorBlue, "5,1");
        // The wall of level 1 stands on side 0 of 3,3, towards 4,3.
        Paint(OColorType.OColorGreed, "2,3", "3,3", "4,3");
        Paint(OColorType.OColorYello, "4,2", "4,4");
        List<HGrid> before = Pieces();

        TestSupport.Do("drag 1,0 1,1", "drag 5,0 5,1 5,2", "drag 2,3 3,3 4,3", "wait 1");
        // No piece changes, all 20 steps remain and the score stays 0.
        Assert.Equal(before, Pieces());
        Assert.Equal(20, map.levelStepOrTime - map.CurlevelStepOrTime);
        Assert.Equal(0, map.CurGetGlods);
    }

    [Fact]
    public void FourLinkedLeaveAZhiBiThatFliesOnInItsDirectionWhenCleared()
    {
        // Level 3's blue cells keep the level from being won by these clears.
        HLHexagonMap map = TestSupport.Play(3);
        // Four red coins up column 0 leave a ZhiBi at the last cell, 3,0, aimed at gMask.bottom.
        // Within 2 s it falls to 0,0 as the cleared cells below refill, and 440 is scored.
        Paint(OColorType.OColorRed, "0,0", "1,0", "2,0", "3,0");
        TestSupport.Do("drag 0,0 1,0 2,0 3,0");
        HGrid zhibi = At("3,0");
        Assert.Equal(OObjectType.OTypeZhiBi, zhibi.oObjectType);
        Assert.Equal((int)gMask.bottom, zhibi.mZhiBiIndex);
        Engine.Run(2f);
        Assert.Same(zhibi, At("0,0"));
        Assert.Equal(440, map.CurGetGlods);

        // Rows 1 to 6 of column 0 are kept and painted blue, so they are not part of the red chain
        // through 0,0.
        List<HGrid> column = Enumerable.Range(1, 6).Select(r => At(r + ",0")).ToList();
        Paint(OColorType.OColorRed, "0,1", "0,2");
        Paint(OColorType.OColorBlue, column.Select(g => g.rowInMap + ",0").ToArray());
        TestSupport.Do("drag 0,0 0,1 0,2", "wait 0.3");
        // After 0.3 s, mZhiBiFlyList holds a single flight that lists the six cells above 0,0,
        // from bottom to top.
        Assert.Equal(new[] { "1,0", "2,0", "3,0", "4,0", "5,0", "6,0" }, map.mZhiBiFlyList.Single().Select(p => p.row + "," + p.col));
        Engine.Run(3f);
        // Destroyed Unity objects compare equal to null, so this checks that the ZhiBi and all six
        // column pieces are gone. The refill brings the count back to 49.
        Assert.True(zhibi == null);
        Assert.All(column, g => Assert.True(g == null));
        Assert.Empty(map.mZhiBiFlyList);
        Assert.Equal(49, Pieces().Count);
        // The chain of two coins and the ZhiBi, then 100 for each coin of the flight.
        Assert.Equal(440 + 630 + 600, map.CurGetGlods);
    }

    [Fact]
    public void TenLinkedLeaveTwoZhiBiAndALaoTouThatWipesItsColourWhenCleared()
    {
        HLHexagonMap map = TestSupport.Play(3);
        // Ten cells: up column 0 to the top, across to 6,1, then down column 1 to 4,1.
        string[] path = { "0,0", "1,0", "2,0", "3,0", "4,0", "5,0", "6,0", "6,1", "5,1", "4,1" };
        Paint(OColorType.OColorRed, path);
        TestSupport.Do("drag " + string.Join(" ", path));
        // The ten-chain leaves ZhiBi at 3,0 and 6,0, with mZhiBiIndex 0 and 10, and a LaoTou at
        // its last cell, 4,1.
        Assert.Equal(OObjectType.OTypeZhiBi, At("3,0").oObjectType);
        Assert.Equal(0, At("3,0").mZhiBiIndex);
        Assert.Equal(OObjectType.OTypeZhiBi, At("6,0").oObjectType);
        Assert.Equal(10, At("6,0").mZhiBiIndex);
        HGrid laotou = At("4,1");
        Assert.Equal(OObjectType.OTypeLaoTou, laotou.oObjectType);
        Engine.Run(2f);
        // The ten-chain scores 1700, and the LaoTou has not moved.
        Assert.Equal(1700, map.CurGetGlods);
        Assert.Same(laotou, At("4,1"));

        // Every piece but the LaoTou is made blue, then four are made red: 3,1 and 4,2 to chain
        // with the LaoTou, and 0,5 and 6,6 far from it.
        foreach (HGrid g in Pieces())
            if (g != laotou)
                Paint(OColorType.OColorBlue, g.rowInMap + "," + g.colInMap);
        Paint(OColorType.OColorRed, "3,1", "4,2", "0,5", "6,6");
        HGrid far1 = At("0,5"), far2 = At("6,6");
        TestSupport.Do("drag 3,1 4,1 4,2", "wait 3");
        Assert.True(laotou == null);
        Assert.True(far1 == null);
        Assert.True(far2 == null);
        // Both ZhiBi are still on the board after the wipe.
        Assert.Equal(2, Pieces().Count(g => g.oObjectType == OObjectType.OTypeZhiBi));
        // The chain with the LaoTou, then 100 for each coin of its colour wiped.
        Assert.Equal(1700 + 1500 + 200, map.CurGetGlods);
    }

    [Fact]
    public void SteppingBackOffAZhiBiUndoesItsLinkAndItsScore()
    {
        // Onto the ZhiBi and back, then on along row 0: a chain of three coins, scored as such.
        HLHexagonMap map = TestSupport.Play(3);
        // 1,0 is made a ZhiBi by setting its type directly. The drag steps onto it and back before
        // going on along row 0.
        Paint(OColorType.OColorRed, "0,0", "1,0", "0,1", "0,2");
        At("1,0").oObjectType = OObjectType.OTypeZhiBi;
        At("1,0").UpdateForData();
        TestSupport.Do("drag 0,0 1,0 0,0 0,1 0,2", "wait 2");
        // Once 0,0 is cleared, the unlinked ZhiBi falls from 1,0 into it, and the score is that of
        // a three-chain.
        Assert.Equal(OObjectType.OTypeZhiBi, At("0,0").oObjectType);
        Assert.Equal(300, map.CurGetGlods);
    }

    // A finger pressed on a cell's piece, as the host's drag presses it, and held.
    static HGrid Press(string cell)
    {
        // The touch id is set to 0 before OnDragStart. DontRequireReceiver raises no error if
        // nothing handles the message. The piece is returned so the caller can keep sending it
        // OnDrag and OnDragEnd.
        UICamera.currentTouchID = 0;
        At(cell).SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
        return At(cell);
    }

    [Fact]
    public void APieceHeldThroughAPauseOrWhileItFallsTakesTheNextChain()
    {
        // Held through a pause, still moving once play resumes: the chain is dropped.
        HLHexagonMap map = TestSupport.Play(3);
        // The press starts before the pause. One OnDrag comes while paused and one after resuming,
        // then the release, and the red chain that follows still clears.
        HGrid held = Press("0,0");
        TestSupport.Do("tap Battle/Setting", "wait 1");
        held.SendMessage("OnDrag", Vector2.zero);
        TestSupport.Do("tap BattleSetting/Btn_Close", "wait 2");
        held.SendMessage("OnDrag", Vector2.zero);
        held.SendMessage("OnDragEnd");
        Paint(OColorType.OColorRed, "0,0", "0,1", "0,2");
        TestSupport.Do("drag 0,0 0,1 0,2");
        // Pressed as that chain clears, let go while it falls into the cleared cell.
        held = Press("1,0");
        for (int i = 0; i < 100 && !held.mIsMoveY; i++)
            Engine.Frame();
        held.SendMessage("OnDragEnd");
        Engine.Run(2f);
        // Only the 300 of the first chain is scored, and the held piece has fallen into 0,0.
        Assert.Equal(300, map.CurGetGlods);
        Assert.Same(held, At("0,0"));
        Paint(OColorType.OColorRed, "0,0", "1,0", "2,0");
        TestSupport.Do("drag 0,0 1,0 2,0", "wait 2");
        // A second three-chain through that piece adds another 300.
        Assert.Equal(600, map.CurGetGlods);
    }

    // Runs frames until the clock of a time level takes its next second.
    internal static void NextSecond(HLHexagonMap map)
    {
        // The loop has no limit, so it never returns if the counter stops changing, as it does
        // while the game is paused.
        int used = map.CurlevelStepOrTime;
        while (map.CurlevelStepOrTime == used)
            Engine.Frame();
    }

    [Fact]
    public void ATimeLevelCountsSecondsWhilePlayingOnlyAndAClearCostsNone()
    {
        HLHexagonMap map = TestSupport.Play(2);
        Assert.Equal(OLevelType.TimeLevel, map.levelType);
        // Starting just after a tick makes the 5.1 s run cover exactly five ticks.
        NextSecond(map);
        int left = map.levelStepOrTime - map.CurlevelStepOrTime;
        Engine.Run(5.1f);
        Assert.Equal(left - 5, map.levelStepOrTime - map.CurlevelStepOrTime);
        Assert.Equal((left - 5).ToString(), Shown());

        // While BattleSetting is open the counter holds, so 5.1 s more changes nothing.
        TestSupport.Do("tap Battle/Setting");
        Engine.Run(5.1f);
        Assert.Equal(left - 5, map.levelStepOrTime - map.CurlevelStepOrTime);
        TestSupport.Do("tap BattleSetting/Btn_Close");

        Paint(OColorType.OColorRed, "1,3", "1,4", "1,5");
        // After syncing to a tick again, the drag and 0.9 s add exactly one tick, so the clear
        // itself costs no seconds.
        NextSecond(map);
        TestSupport.Do("drag 1,3 1,4 1,5");
        Engine.Run(0.9f);
        Assert.Equal(left - 6, map.levelStepOrTime - map.CurlevelStepOrTime);
        Assert.Equal(300, map.CurGetGlods);
    }

    [Fact]
    public void ABoardWithNoMoveIsReshuffled()
    {
        HLHexagonMap map = TestSupport.Play(1, false);
        // Three colours in rows and column parity: no two neighbours alike, so no chain anywhere.
        foreach (HGrid g in Pieces())
            Paint((OColorType)(1 + (g.rowInMap + 2 * (g.colInMap % 2)) % 3), g.rowInMap + "," + g.colInMap);
        TestSupport.Do("tap BattleTarget", "wait 1");
        // The colour is 1 + (row + 2*(col%2)) % 3 as OColorType: row 0 col 0 gives 1, row 0 col 1
        // gives 3, and row 1 col 0 gives 2. One second after BattleTarget the painted colours
        // still stand.
        Assert.All(Pieces(), g => Assert.Equal((OColorType)(1 + (g.rowInMap + 2 * (g.colInMap % 2)) % 3), g.oColorType));
        Engine.Run(2f);
        // Two seconds later at least one colour differs, and all 20 steps remain.
        Assert.Contains(Pieces(), g => g.oColorType != (OColorType)(1 + (g.rowInMap + 2 * (g.colInMap % 2)) % 3));
        Assert.Equal(20, map.levelStepOrTime - map.CurlevelStepOrTime);
    }

    [Fact]
    public void PauseHoldsTheBoardSavesTheSoundTogglesOffersHelpAndResumes()
    {
        HLHexagonMap map = TestSupport.Play(1);
        // The settings are read before the toggles, so the saved values can be checked as their
        // negation.
        bool music = Global.g_UserData.BgAudio, sound = Global.g_UserData.AudioEffect;
        TestSupport.Do("tap Battle/Setting", "wait 1");
        Assert.True(TestSupport.Window("BattleSetting").activeSelf);
        Assert.Equal(HLHexagonMap.GameStatus.game_pause, map.CurGameStatus);
        Paint(OColorType.OColorRed, "1,3", "1,4", "1,5");
        List<HGrid> before = Pieces();
        // A drag while paused changes no piece.
        TestSupport.Do("drag 1,3 1,4 1,5", "wait 1");
        Assert.Equal(before, Pieces());

        TestSupport.Do("tap BattleSetting/Btn_CheckBox1", "tap BattleSetting/Btn_CheckBox2", "tap BattleSetting/Btn_BattleHelp");
        Assert.True(TestSupport.Window("Help").activeSelf);
        TestSupport.Do("tap BattleSetting/Btn_Close", "wait 2");
        Assert.False(TestSupport.Window("BattleSetting").activeSelf);
        Assert.Equal(HLHexagonMap.GameStatus.game_playing, map.CurGameStatus);
        TestSupport.Do("drag 1,3 1,4 1,5", "wait 1");
        Assert.Equal(300, map.CurGetGlods);

        // Logging out and re-initialising reads the settings back from the save, which shows that
        // both toggles were stored.
        CGameConfig.LogoutGC();
        Global.InitGlobal();
        Assert.Equal(!music, Global.g_UserData.BgAudio);
        Assert.Equal(!sound, Global.g_UserData.AudioEffect);
    }

    [Theory]
    [InlineData(false, 5)]
    [InlineData(true, 4)]
    public void QuitLosesTheLevelBackToTheMapRefundingStaminaOnlyWithoutAMove(bool move, int stamina)
    {
        HLHexagonMap map = TestSupport.Play(1);
        // With no move, TiLi ends at 5; after one clear it ends at 4.
        if (move)
        {
            Paint(OColorType.OColorRed, "1,3", "1,4", "1,5");
            TestSupport.Do("drag 1,3 1,4 1,5", "wait 2");
        }
        TestSupport.Do("tap Battle/Setting", "wait 1", "tap BattleSetting/Exit", "wait 2");
        Assert.True(TestSupport.Window("Lose").activeSelf);
        Assert.True(TestSupport.Window("MapView").activeSelf);
        Assert.True(TestSupport.Window("Main").activeSelf);
        Assert.False(TestSupport.Window("Battle").activeSelf);
        // The map object is destroyed, the level manager is cleared and the object layer is empty.
        Assert.True(map == null);
        Assert.Null(Global.g_LevelManger);
        Assert.Empty(Pieces());
        Assert.Equal(stamina, Global.g_UserData.TiLi);
    }
}
