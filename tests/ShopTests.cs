/*
 * Drives Main's shop and settings windows through TestSupport.Do command strings (taps on window
 * paths, waits in seconds, swipes and drags) on a game entered as a guest. Most tests keep the
 * save folder that Enter returns and call Enter again with it. This restarts on the same save, and
 * the change is then read back from Global.g_UserData. A fresh save starts with 20 coins, 5
 * stamina, and one each of items 10001 and 10004, as the first reads in several tests show.
 * PassFirstLevels and WinFirstLevels prepare the map progress the lock-level tests start from;
 * Label and LockMarker read what a window shows.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Main's purchases and settings through the host's commands: stamina, shop, lock levels, recharge,
/// settings; each change read back after a restart on the same save folder.
/// </summary>
public class ShopTests
{
    // The host's scene on a fresh (or the given) save folder, entered as a guest.
    static string Enter(string dir = null)
    {
        dir = TestSupport.StartGame(dir);
        // The guest button is used, so no game server is involved; the 2 s wait lets Main open
        // before the folder is returned.
        TestSupport.Do("tap Loading/BtnGuest", "wait 2");
        return dir;
    }

    static string Label(string path)
    {
        // Program.Find takes the same window paths the Do commands use.
        return Program.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void BuyTiLiFillsStaminaForItsPriceDownToZeroCoinsThenOpensRecharge()
    {
        string dir = Enter();
        CUserData u = Global.g_UserData;
        // 5 - 3 leaves 2 stamina; the window offers a full refill for 10 coins.
        u.CostTiLi(3);
        TestSupport.Do("tap Main/Button_tili_add", "wait 1");
        Assert.True(TestSupport.Window("BuyTiLi").activeSelf);
        Assert.Equal("花费 10 金砖补充满体力", Label("BuyTiLi/Btn_BuyTiLi"));

        // Paid: stamina is back to 5, coins go from 20 to 10, and the window closes.
        TestSupport.Do("tap BuyTiLi/Btn_BuyTiLi", "wait 2");
        Assert.Equal(5, u.TiLi);
        Assert.Equal(10, u.GetTotalMoney());
        Assert.False(TestSupport.Window("BuyTiLi").activeSelf);

        // The last 10 coins still buy it.
        u.CostTiLi(1);
        // 5 - 1 = 4, refilled to 5 for the last 10 coins, leaving exactly 0.
        TestSupport.Do("tap Main/Button_tili_add", "wait 1", "tap BuyTiLi/Btn_BuyTiLi", "wait 2");
        Assert.Equal(5, u.TiLi);
        Assert.Equal(0, u.GetTotalMoney());

        // At 0 coins the purchase fails: stamina stays 4, and Chongzhi opens over BuyTiLi, which
        // has to be closed separately.
        u.CostTiLi(1);
        TestSupport.Do("tap Main/Button_tili_add", "wait 1", "tap BuyTiLi/Btn_BuyTiLi", "wait 1");
        Assert.Equal(4, u.TiLi);
        Assert.True(TestSupport.Window("Chongzhi").activeSelf);
        TestSupport.Do("tap BuyTiLi/Btn_Close", "wait 2");
        Assert.False(TestSupport.Window("BuyTiLi").activeSelf);

        // The failed buy changed nothing on disk: 4 stamina and 0 coins come back after the
        // restart.
        Enter(dir);
        Assert.Equal(4, Global.g_UserData.TiLi);
        Assert.Equal(0, Global.g_UserData.GetTotalMoney());
    }

    [Fact]
    public void FriendsStaminaIsTakenOnceAndKeptTaken()
    {
        string dir = Enter();
        // 5 - 2 = 3, plus the one stored friend point, makes 4, and BuyTiLi closes.
        Global.g_UserData.CostTiLi(2);
        Global.g_UserData.AddFriendTiLi(1);
        TestSupport.Do("tap Main/Button_tili_add", "wait 1", "tap BuyTiLi/Btn_FriendTiLi", "wait 2");
        Assert.Equal(4, Global.g_UserData.TiLi);
        Assert.False(TestSupport.Window("BuyTiLi").activeSelf);

        Enter(dir);
        Assert.Equal(4, Global.g_UserData.TiLi);
        // The stored friend point is used up and saved as 0.
        Assert.Equal(0, Global.g_UserData._nFriendTiLi);

        // With nothing stored the button changes nothing: the running countdown goes on.
        long begun = Global.g_UserData.TimerBegin;
        // An unchanged TimerBegin shows the empty friend tap did not restart the refill timer.
        TestSupport.Do("tap Main/Button_tili_add", "wait 1", "tap BuyTiLi/Btn_FriendTiLi", "wait 2");
        Assert.Equal(begun, Global.g_UserData.TimerBegin);
    }

    [Fact]
    public void StaminaComesBackForTheTimeAwayAndMainShowsTheCountdown()
    {
        string dir = Enter();
        CUserData u = Global.g_UserData;
        u.CostTiLi(1);
        u.CostTiLi(1);
        // With two points spent, the next point's refill has 900 s to run.
        Assert.Equal(900, u.TimeCount);
        // TimerBegin counts DateTime ticks, 10,000,000 per second, so this moves the timer's start
        // 1200 s into the past.
        u.TimerBegin -= 1200L * 10000000;
        u.SaveData();

        // 1200 s away: one point, and 300 s of the next one's 900 gone.
        Enter(dir);
        u = Global.g_UserData;
        Assert.Equal(4, u.TiLi);
        // 900 - 300 = 600 s remain. The range allows for the seconds the restart itself takes, and
        // the label reads 10:00 or just under.
        Assert.InRange(u.TimeCount, 590, 600);
        string shown = TestSupport.Window("Main").GetComponent<winMain>()._lable_time.GetComponent<UILabel>().text;
        Assert.True(shown == "10:00" || shown.StartsWith("09:5"), shown);
        Assert.True(TestSupport.Window("Main").GetComponent<winMain>()._tili3.activeSelf);
        Assert.False(TestSupport.Window("Main").GetComponent<winMain>()._tili4.activeSelf);

        // Saved and read again at once, the time away is not counted twice.
        u.SaveData();
        // Restarting straight after saving must still give 4 points and about 600 s.
        Enter(dir);
        u = Global.g_UserData;
        Assert.Equal(4, u.TiLi);
        Assert.InRange(u.TimeCount, 590, 600);

        // 2000 s more against 600 s remaining gives one point at 600 s and another 900 s later,
        // which would pass 5. So stamina stops at 5, the countdown is 0 and its label is empty.
        u.TimerBegin -= 2000L * 10000000;
        u.SaveData();
        Enter(dir);
        Assert.Equal(5, Global.g_UserData.TiLi);
        Assert.Equal(0, Global.g_UserData.TimeCount);
        Assert.Equal("", TestSupport.Window("Main").GetComponent<winMain>()._lable_time.GetComponent<UILabel>().text);
        Global.g_UserData.SaveData();
        Enter(dir);
        Assert.Equal(5, Global.g_UserData.TiLi);

        // 2000 s paused while the game runs: two points, not counted again after a restart.
        u = Global.g_UserData;
        // Three spent from 5 leaves 2. Setting _timernumber 2000 s back gives two whole 900 s
        // points (1800 s), for 4.
        for (int i = 0; i < 3; i++)
            u.CostTiLi(1);
        TestSupport.Do("wait 1");
        u.TimerBegin -= 2100L * 10000000;
        u._timernumber = DateTime.Now.Ticks - 2000L * 10000000;
        TestSupport.Do("wait 1");
        Assert.Equal(4, u.TiLi);
        // The restart must not add the 2100 s that TimerBegin was moved back on top of the points
        // already given.
        Enter(dir);
        Assert.Equal(4, Global.g_UserData.TiLi);
    }

    [Fact]
    public void ShopListsTheConfigItemsAndBuyItemPaysAndKeepsTheCount()
    {
        string dir = Enter();
        TestSupport.Do("tap Main/Button_gongneng_1", "wait 1");
        Assert.True(TestSupport.Window("Shopping").activeSelf);
        // Each listed shop id shows the description, button text and icon from its CShopManger
        // config entry.
        foreach (int id in new[] { 10001, 10003, 10004, 12001, 12002, 12003, 12004, 12005, 12006 })
        {
            CShopItem item = CShopManger.i.GetSysShopItem(id);
            Assert.Equal(item._ItemDes, Label("ShopItem_" + id + "/Des"));
            Assert.Equal(item._ItemBtnName, Label("ShopItem_" + id + "/Btn/Label"));
            Assert.Equal(item._ItemIcon, Program.Find("ShopItem_" + id + "/Icon").GetComponent<UISprite>().spriteName);
        }
        // Item 10004's button asks 10 coins, matching the booster purchases below that take 20
        // down to 10.
        Assert.Equal("飞弹", Label("ShopItem_10004/Des"));
        Assert.Equal("10金砖", Label("ShopItem_10004/Btn/Label"));

        // Opened and closed: nothing bought.
        TestSupport.Do("tap ShopItem_12001/Btn", "wait 2");
        // Opening BuyItem and closing it leaves the 20 coins untouched.
        Assert.True(TestSupport.Window("BuyItem").activeSelf);
        Assert.Equal("把三块蓝色背景翻成黄色", Label("BuyItem/_Des"));
        TestSupport.Do("tap BuyItem/Close", "wait 2");
        Assert.False(TestSupport.Window("BuyItem").activeSelf);
        Assert.Equal(20, Global.g_UserData.GetTotalMoney());

        // Buying 10001 takes its count from 1 to 2 and the coins from 20 to 14, so it costs 6;
        // Main's money label updates at once.
        TestSupport.Do("tap ShopItem_10001/Btn", "wait 2", "tap BuyItem/BuyOk", "wait 2");
        Assert.False(TestSupport.Window("BuyItem").activeSelf);
        Assert.Equal(2, Global.g_UserData.GetItemNum(10001));
        Assert.Equal(14, Global.g_UserData.GetTotalMoney());
        Assert.Equal("14", Label("Main/_lableMoney"));

        Enter(dir);
        Assert.Equal(2, Global.g_UserData.GetItemNum(10001));
        Assert.Equal(14, Global.g_UserData.GetTotalMoney());
    }

    [Fact]
    public void ShopAndBuyItemOpenRechargeWhenCoinsAreShort()
    {
        Enter();
        // 5 coins are below 10001's price of 6, so the shop tap goes straight to Chongzhi without
        // opening BuyItem, and nothing is bought.
        Global.g_UserData.ZSMoeny = 5;
        TestSupport.Do("tap Main/Button_gongneng_1", "wait 1", "tap ShopItem_10001/Btn", "wait 2");
        Assert.True(TestSupport.Window("Chongzhi").activeSelf);
        Assert.False(TestSupport.Window("BuyItem").activeSelf);
        Assert.Equal(1, Global.g_UserData.GetItemNum(10001));

        // StartGame's booster buy (shown with none left) opens BuyItem without a check; paying there falls to recharge.
        Global.g_UserData.CostItemNum(10004);
        // Recharge and shop are closed, level 1's map point opens StartGame, and the first
        // booster's add button is tapped.
        TestSupport.Do("tap Chongzhi/cz_btn_close", "tap Shopping/Btn_Close", "wait 2",
            "tap MapView/0/MapPoint#0", "wait 1", "tap StartGame/Spr_usedaoju_1/Button_tili_add", "wait 2");
        Assert.True(TestSupport.Window("BuyItem").activeSelf);
        Assert.False(TestSupport.Window("Chongzhi").activeSelf);
        TestSupport.Do("tap BuyItem/BuyOk", "wait 1");
        Assert.True(TestSupport.Window("Chongzhi").activeSelf);
        // Nothing is taken or given: the count stays 0 and the total stays 5.
        Assert.Equal(0, Global.g_UserData.GetItemNum(10004));
        Assert.Equal(5, Global.g_UserData.GetTotalMoney());
    }

    [Fact]
    public void StartGameBoosterBoughtThroughBuyItemRefreshesItsCount()
    {
        string dir = Enter();
        Global.g_UserData.CostItemNum(10004);
        // With the 10004 count at 0, StartGame shows x0, and its add button opens BuyItem.
        TestSupport.Do("tap MapView/0/MapPoint#0", "wait 1", "tap StartGame/Spr_usedaoju_1/Button_tili_add", "wait 2");
        winStartGame start = TestSupport.Window("StartGame").GetComponent<winStartGame>();
        Assert.Equal("x0", start._LabItemNum1.GetComponent<UILabel>().text);
        TestSupport.Do("tap BuyItem/BuyOk", "wait 2");
        // Paying 10 refreshes StartGame in place: the count reads x1 and the add button is hidden.
        Assert.Equal("x1", start._LabItemNum1.GetComponent<UILabel>().text);
        Assert.False(start._ItemAdd_1.activeSelf);
        Assert.Equal(10, Global.g_UserData.GetTotalMoney());

        Enter(dir);
        Assert.Equal(1, Global.g_UserData.GetItemNum(10004));
        Assert.Equal(10, Global.g_UserData.GetTotalMoney());
    }

    /// <summary>
    /// Lock level 4 is the first point on the map's second page.
    /// </summary>
    const string Lock4 = "MapView/1/MapPoint#0";

    // Level 3 passed with these stars, so level 4 (a lock level) is the next one.
    static void PassFirstLevels(int stars)
    {
        // levelid is the last level passed; setting it and the stars skips playing levels 1 to 3.
        Global.g_UserData.levelid = 3;
        for (int id = 1; id <= 3; id++)
            Global.g_UserData.GetUserLevelData(id).star = stars;
    }

    // Levels 1 to 3 won from the map, each with one chain of painted coins (over level 3's blue
    // rows), back on the map.
    static void WinFirstLevels()
    {
        string[] chains = { "0,0 0,1 0,2 0,3 0,4 0,5 0,6 1,6 1,5", "0,0 0,1 0,2 0,3 0,4 0,5 0,6 1,6 1,5 1,4 1,3 1,2 1,1 1,0",
            "2,0 2,1 2,2 2,3 2,4 2,5 2,6 3,6 3,5 3,4 3,3 3,2 3,1 3,0 4,0 4,1 4,2 4,3 4,4 4,5 4,6" };
        for (int i = 0; i < 3; i++)
        {
            // Each level is opened from the first map page, started, and its target window tapped
            // away, before playing.
            TestSupport.Do("tap MapView/0/MapPoint#" + i, "wait 2", "tap StartGame/Btn_Start", "wait 3", "tap BattleTarget", "wait 1");
            // Paint colours the chain's cells blue, and the drag command follows the same cells in
            // order; CloseWin then returns to the map.
            BoardTests.Paint(OColorType.OColorBlue, chains[i].Split(' '));
            TestSupport.Do("drag " + chains[i]);
            TestSupport.CloseWin();
        }
        // Three wins leave levelid at 3, with level 4 next.
        Assert.Equal(3, Global.g_UserData.levelid);
    }

    static string LockMarker(string path = Lock4)
    {
        // The sprite name on the map point's _Back: Style_maplock_2 while the lock is closed and
        // Style_maplock_1 once it is open, as these tests read it.
        return Program.Find(path).GetComponent<CLevelItem>()._Back.GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void LockLevelOpensWithEnoughStars()
    {
        // Level 7, a lock level, with levels 1 to 6 passed (3 stars each, 1 for the lock level 4);
        // the map scrolled to its page, which the first page's marker holds then.
        string dir = Enter();
        // Five levels at 3 stars and level 4 at 1 make 16 stars, enough to open level 7.
        Global.g_UserData.levelid = 6;
        for (int id = 1; id <= 6; id++)
            Global.g_UserData.GetUserLevelData(id).star = id == 4 ? 1 : 3;
        const string lock7 = "MapView/0/MapPoint#0";
        // After the swipe, the first point of the first page shows level 7.
        TestSupport.Do("swipe MapView/1 0,-100 15", "wait 2");
        Assert.Equal(7, Program.Find(lock7).GetComponent<CLevelItem>().LevelItemData.levelid);
        Assert.Equal("Style_maplock_2", LockMarker(lock7));
        TestSupport.Do("tap " + lock7, "wait 2");
        Assert.True(TestSupport.Window("LockOpen").activeSelf);
        Assert.False(TestSupport.Window("LockFailed").activeSelf);

        // Opening with enough stars is free: levelid becomes 7, 1 star is recorded for it, and the
        // 20 coins stay.
        TestSupport.Do("tap LockOpen/Btn_OK", "wait 2");
        Assert.False(TestSupport.Window("LockOpen").activeSelf);
        Assert.Equal(7, Global.g_UserData.levelid);
        Assert.Equal(1, Global.g_UserData.GetUserLevelData(7).star);
        Assert.Equal("Style_maplock_1", LockMarker(lock7));
        Assert.Equal(20, Global.g_UserData.GetTotalMoney());

        Enter(dir);
        Assert.Equal(7, Global.g_UserData.levelid);
        TestSupport.Do("swipe MapView/1 0,-100 15", "wait 2");
        Assert.Equal("Style_maplock_1", LockMarker(lock7));
    }

    [Fact]
    public void LockLevelWithoutTheStarsShowsWhatIsMissingLeadsToHelpAndTipsAndOpensForTenCoins()
    {
        // Levels 1 to 3 won leave level 4 short of stars.
        string dir = Enter();
        WinFirstLevels();
        TestSupport.Do("tap " + Lock4, "wait 2");
        Assert.True(TestSupport.Window("LockFailed").activeSelf);
        // The count in the message is the lock's requirement, read from levelStepOrTime, minus all
        // stars collected so far.
        int need = CMapDataManger.i.GetSysLevelItem(4).levelStepOrTime - Global.g_UserData.GetUserGetAllStarNum();
        string missing = "你还需要 " + need + " 个小星星才能开启限制关卡";
        Assert.Equal(missing, Label("LockFailed/_Des"));

        // Tips and LockHelp each replace LockFailed and hand back to it when closed.
        TestSupport.Do("tap LockFailed/Btn_Tips", "wait 2");
        Assert.True(TestSupport.Window("LockTip").activeSelf);
        Assert.False(TestSupport.Window("LockFailed").activeSelf);
        Assert.Equal(missing, Label("LockTip/_Des"));
        TestSupport.Do("tap LockTip/Btn_OK", "wait 2");
        Assert.False(TestSupport.Window("LockTip").activeSelf);
        Assert.True(TestSupport.Window("LockFailed").activeSelf);

        TestSupport.Do("tap LockFailed/Btn_LockHelp", "wait 2");
        Assert.True(TestSupport.Window("LockHelp").activeSelf);
        Assert.False(TestSupport.Window("LockFailed").activeSelf);
        TestSupport.Do("tap LockHelp/Btn_OK", "wait 2");
        Assert.False(TestSupport.Window("LockHelp").activeSelf);
        Assert.True(TestSupport.Window("LockFailed").activeSelf);

        // Buying the lock costs 10 coins (20 to 10), records level 4 as passed with 1 star, and
        // switches its marker to open.
        TestSupport.Do("tap LockFailed/Btn_Buy", "wait 2");
        Assert.False(TestSupport.Window("LockFailed").activeSelf);
        Assert.Equal(10, Global.g_UserData.GetTotalMoney());
        Assert.Equal(4, Global.g_UserData.levelid);
        Assert.Equal("Style_maplock_1", LockMarker());

        Enter(dir);
        Assert.Equal(10, Global.g_UserData.GetTotalMoney());
        Assert.Equal(4, Global.g_UserData.levelid);
        Assert.Equal(1, Global.g_UserData.GetUserLevelData(4).star);
    }

    [Fact]
    public void LockLevelShortOfCoinsOpensRechargeAndStaysLocked()
    {
        Enter();
        PassFirstLevels(1);
        // 9 coins are one short of the 10 the lock costs.
        Global.g_UserData.ZSMoeny = 9;
        TestSupport.Do("tap MapView/1/MapPoint#0", "wait 2", "tap LockFailed/Btn_Buy", "wait 2");
        Assert.True(TestSupport.Window("Chongzhi").activeSelf);
        // Chongzhi opens while LockFailed stays up, and nothing changes: 9 coins, levelid 3, lock
        // marker still closed.
        Assert.True(TestSupport.Window("LockFailed").activeSelf);
        Assert.Equal(9, Global.g_UserData.GetTotalMoney());
        Assert.Equal(3, Global.g_UserData.levelid);
        Assert.Equal("Style_maplock_2", LockMarker());
    }

    [Fact]
    public void TopUpIsAnsweredUnpaidAndOnlyAPaidAnswerAddsCoins()
    {
        string dir = Enter();
        TestSupport.Do("wait 5", "tap Main/Button_gongneng_2", "wait 2");
        Assert.True(TestSupport.Window("Chongzhi").activeSelf);
        // Every row listed shows its pack, and its button reaches the billing, which answers unpaid.
        int rows = CShopManger.i.GetSysCZItemCount();
        // Recharge rows use the ids ios_1 to ios_n, where n comes from GetSysCZItemCount, and the
        // grid must hold exactly n rows.
        for (int i = 1; i <= rows; i++)
        {
            CChongZhiItem item = CShopManger.i.GetSysCZItem("ios_" + i);
            Assert.Equal(item._nItemNum.ToString(), Label("CZItem_" + i + "/Coins"));
            Assert.Equal(item._ItemBtnName, Label("CZItem_" + i + "/Btn/Label"));
            Assert.Equal(item._ActiveIcon, Program.Find("CZItem_" + i + "/ActiveIcon").GetComponent<UISprite>().spriteName);
            // Each button's purchase is answered as failed in the log, and neither the coins nor
            // CZMoeny change.
            Assert.Contains("支付失败", TestSupport.Logged(() => TestSupport.Do("tap CZItem_" + i + "/Btn", "wait 1")));
        }
        Assert.Equal(rows, Program.Find("Chongzhi/CZItemView/CZItemSView/CZGrid").transform.childCount);
        Assert.Equal(20, Global.g_UserData.GetTotalMoney());
        Assert.Equal(0, Global.g_UserData.CZMoeny);
        TestSupport.Do("tap Chongzhi/cz_btn_close", "wait 1");
        Assert.False(TestSupport.Window("Chongzhi").activeSelf);

        // The answers the store or the SMS billing would give for a paid top-up.
        TestSupport.Window("Chongzhi").GetComponent<winChongZhi>().OnBuyMessage("ok:ios_2");
        // The store answer ok:ios_2 adds 60 (20 to 80), and Main's label follows.
        Assert.Equal(80, Global.g_UserData.GetTotalMoney());
        Assert.Equal("80", Label("Main/_lableMoney"));
        // The SMS answer with result 0 adds 125 (80 to 205); result 3 adds nothing.
        GameScene.UIRoot.SendMessage("OnPayResult", "{\"type\":1,\"result\":0,\"paycode\":\"30000913157003\",\"des\":\"\"}");
        Assert.Equal(205, Global.g_UserData.GetTotalMoney());
        GameScene.UIRoot.SendMessage("OnPayResult", "{\"type\":1,\"result\":3,\"paycode\":\"30000913157003\",\"des\":\"cancelled\"}");
        Assert.Equal(205, Global.g_UserData.GetTotalMoney());

        Enter(dir);
        // After the restart, the recharged coins are 60 + 125 = 185, and the total of 205 is the
        // 20 starting coins plus them.
        Assert.Equal(185, Global.g_UserData.CZMoeny);
        Assert.Equal(205, Global.g_UserData.GetTotalMoney());
    }

    [Fact]
    public void SettingTogglesSwitchMusicAndSoundsAndAreSaved()
    {
        string dir = Enter();
        AudioSource music = GameScene.UIRoot.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        TestSupport.Do("tap Main/Btn_Settting", "wait 1");
        Assert.True(TestSupport.Window("Setting").activeSelf);
        Assert.True(Program.Find("Setting/Btn_CheckBox1").GetComponent<UIToggle>().value);

        // Each checkbox tap switches one setting off: music stops at once, and button click sounds
        // are disabled.
        TestSupport.Do("tap Setting/Btn_CheckBox1", "tap Setting/Btn_CheckBox2");
        Assert.False(Global.g_UserData.BgAudio);
        Assert.False(Global.g_UserData.AudioEffect);
        Assert.False(music.isPlaying);
        Assert.False(Program.Find("Setting/Btn_Close").GetComponent<UIPlaySound>().enabled);

        Enter(dir);
        Assert.False(Global.g_UserData.BgAudio);
        Assert.False(Global.g_UserData.AudioEffect);
        // Both settings come back off after the restart: music does not start, and the checkbox
        // and click sounds match.
        Assert.False(GameScene.UIRoot.GetComponent<AudioSource>().isPlaying);
        TestSupport.Do("tap Main/Btn_Settting", "wait 1");
        Assert.False(Program.Find("Setting/Btn_CheckBox1").GetComponent<UIToggle>().value);
        Assert.False(Program.Find("Main/Btn_Settting").GetComponent<UIPlaySound>().enabled);

        // Turning music back on restarts the AudioSource at once.
        TestSupport.Do("tap Setting/Btn_CheckBox1");
        Assert.True(Global.g_UserData.BgAudio);
        Assert.True(GameScene.UIRoot.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SettingHelpOpensInPlaceOfSettingAndClosesOnATap()
    {
        Enter();
        // Help replaces Setting; a tap on the Help window itself closes it.
        TestSupport.Do("tap Main/Btn_Settting", "wait 1", "tap Setting/Btn_SettingHelp", "wait 2");
        Assert.False(TestSupport.Window("Setting").activeSelf);
        Assert.True(TestSupport.Window("Help").activeSelf);
        TestSupport.Do("tap Help", "wait 1");
        Assert.False(TestSupport.Window("Help").activeSelf);
    }

    [Fact]
    public void SettingQuitEndsTheGame()
    {
        TestSupport.StartGame();
        // Quitting from Setting only asks the engine to quit, and the test reads that request.
        TestSupport.Do("tap Loading/BtnGuest", "wait 2", "tap Main/Btn_Settting", "wait 1", "tap Setting/_ExitGame");
        Assert.True(Engine.QuitRequested);
    }
}
