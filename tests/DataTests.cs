/*
 * Checks the data loaders against a fresh save: the map XML from the test resources, a shop config
 * given inline, and a player record saved and read back. Each test starts with
 * TestSupport.FreshSave, and the player test calls CGameConfig.LogoutGC before InitGlobal, so the
 * second read comes from what SaveData wrote.
 */
using System.Linq;
using Xunit;

public class DataTests
{
    [Fact]
    public void ShippedMapParsesIntoPagesLevelsAndClouds()
    {
        TestSupport.FreshSave();
        CMapDataManger.i.InitMapData(TestSupport.Resource("xml/map.xml"));

        var pages = CMapDataManger.i.GetMapList();
        Assert.True(pages.Count >= 2);
        int levels = CMapDataManger.i.GetLevelNum();
        // The levels of all pages add up to GetLevelNum, and ids 1 to GetLevelNum each map to
        // their own item.
        Assert.Equal(levels, pages.Sum(p => p.GetMapLevelList().Count));
        for (int id = 1; id <= levels; id++)
            Assert.Equal(id, CMapDataManger.i.GetSysLevelItem(id).levelid);
        var types = Enumerable.Range(1, levels).Select(id => CMapDataManger.i.GetSysLevelItem(id).levelType).ToList();
        Assert.Contains(OLevelType.StepLevel, types);
        Assert.Contains(OLevelType.TimeLevel, types);
        Assert.Contains(OLevelType.LockLevel, types);
        Assert.NotEmpty(CMapDataManger.i._cloudMapData);
        Assert.IsType<CCloudMapInfo>(CMapDataManger.i._cloudMapData[0]);
    }

    [Fact]
    public void ShopConfigReadsItemsAndTopUpsTheFirstOfARepeatedIdKept()
    {
        TestSupport.FreshSave();
        // A top-up without an id is passed over.
        CShopManger.i.InitShopItemData("<config><faceui><shopping>"
            + "<item id=\"11001\" price=\"10\" num=\"5\" icon=\"a\" des=\"b\" detaildes=\"c\" btnname=\"d\"/>"
            + "<item id=\"11001\" price=\"99\" num=\"1\" icon=\"a\" des=\"b\" detaildes=\"c\" btnname=\"d\"/>"
            + "</shopping><chongzhi><item coins=\"5\" icon=\"a\" ActiveIcon=\"e\" des=\"b\" btnname=\"d\"/>"
            + "<item id=\"ios_1\" coins=\"60\" icon=\"a\" ActiveIcon=\"e\" des=\"b\" btnname=\"d\"/>"
            + "<item id=\"ios_1\" coins=\"1\" icon=\"a\" ActiveIcon=\"e\" des=\"b\" btnname=\"d\"/></chongzhi></faceui></config>");

        // Of the two 11001 items, the first (price 10) is kept. Of the top-ups, only ios_1 is
        // counted, with the 60 coins and ActiveIcon of its first entry.
        Assert.Equal(10, CShopManger.i.GetSysShopItem(11001)._ItemPrice);
        Assert.Equal(1, CShopManger.i.GetSysCZItemCount());
        Assert.Equal(60, CShopManger.i.GetSysCZItem("ios_1")._nItemNum);
        Assert.Equal("e", CShopManger.i.GetSysCZItem("ios_1")._ActiveIcon);
    }

    [Fact]
    public void FirstRunGivesGiftsAndSavedPlayerIsReadBack()
    {
        TestSupport.FreshSave();
        Global.InitGlobal();
        Assert.Equal(20, Global.g_UserData.ZSMoeny);
        Assert.Equal(1, Global.g_UserData.GetItemNum(10001));
        Assert.Equal(1, Global.g_UserData.GetItemNum(12001));

        // 30 in CZMoeny plus the 20 ZSMoeny given on the first run makes GetTotalMoney 50 when
        // read back.
        Global.g_UserData.CZMoeny = 30;
        Global.g_UserData.TiLi = 3;
        Global.g_UserData.levelid = 2;
        Global.g_UserData.AddItemNum(12003, 2);
        Global.g_UserData.UserLevelData[1] = new CUserLeveItemData(1) { star = 2, nMaxMoney = 1500 };
        Global.g_UserData.SaveData();

        CGameConfig.LogoutGC();
        Global.InitGlobal();
        var back = Global.g_UserData;
        // TiLi, levelid, the 12003 count and level 1's star and nMaxMoney must all survive the
        // round trip.
        Assert.Equal(50, back.GetTotalMoney());
        Assert.Equal(3, back.TiLi);
        Assert.Equal(2, back.levelid);
        Assert.Equal(2, back.GetItemNum(12003));
        Assert.Equal(2, back.GetUserLevelData(1).star);
        Assert.Equal(1500, back.GetUserLevelData(1).nMaxMoney);

        // The stream store opens its own file, in the data folder.
        Assert.True(back.LoadData());
    }
}
