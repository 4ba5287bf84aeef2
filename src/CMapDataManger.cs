/*
 * A lazily created singleton that holds the map list, a table of levels keyed by level id, and the
 * cloud entries, all filled from one XML string by InitMapData. MapDataItem.InitMapData registers
 * its levels back into this manager through CMapDataManger.i.AddSysLevel, so parsing should run on
 * that same instance. LogoutGC drops the instance, and the next access starts with empty
 * collections.
 */
using System.Xml;
using System.Collections.Generic;
using System.Collections;

public class CMapDataManger
{
    static CMapDataManger _i;
    Dictionary<string, MapDataItem> _mapdic = new Dictionary<string, MapDataItem>();
    List<MapDataItem> _maplist = new List<MapDataItem>();
    Dictionary<int, CLevelItemData> _syslevelitem = new Dictionary<int, CLevelItemData>();//关卡数据
    public ArrayList _cloudMapData = new ArrayList();

    public CMapDataManger() { }
    public static CMapDataManger i {
        get {
            if ( _i == null ) {
                _i = new CMapDataManger();
            }
            return _i;
        }
    }
    public static void LogoutGC() {
        _i = null;
    }
    //地图
    public List<MapDataItem> GetMapList() {
        return _maplist;
    }
    //系统关卡属性,

    public CLevelItemData GetSysLevelItem(int nLevelID) {
        if (_syslevelitem.ContainsKey(nLevelID)) {
            return _syslevelitem[nLevelID];
        }
        return null;
    }
    //属性 attr
    public int GetLevelNum() {
        return _syslevelitem.Count;
    }
    public void AddSysLevel(CLevelItemData levelitem) {
        // Assigning through the indexer lets a later level with the same levelid replace the
        // earlier one.
        _syslevelitem[levelitem.levelid] = levelitem;
    }

    public void InitMapData(string mapxmldata) {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the XML are not fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(mapxmldata);
        XmlNodeList mapNodeList = xmlDoc.DocumentElement.ChildNodes;
        XmlNode mainNode = xmlDoc.SelectSingleNode("map");
        string mapkey = string.Empty;
        // The foreach casts each child to XmlElement, so a comment or text node directly under the
        // root throws an InvalidCastException.
        foreach (XmlElement maprootNode in mapNodeList)
        {
            if (maprootNode.Name == "map")
            {
                MapDataItem mapDataItem = new MapDataItem();
                // Levels are registered in the level table during this call, before the
                // duplicate-key check, so a map that is skipped as a duplicate still overwrites
                // levels with matching ids.
                mapkey = mapDataItem.InitMapData(maprootNode);
                if (_mapdic.ContainsKey(mapkey))
                    continue;
                _mapdic.Add(mapkey, mapDataItem);
                _maplist.Add(mapDataItem);
            }
            else if (maprootNode.Name == "cloud")
            {
                // Each child of a cloud element becomes one CCloudMapInfo, and calling InitMapData
                // again appends them a second time.
                foreach (XmlNode cloudNode in maprootNode.ChildNodes)
                {
                    CCloudMapInfo cloudInfo = new CCloudMapInfo();
                    cloudInfo.InitData(cloudNode);
                    _cloudMapData.Add(cloudInfo);
                }
            }
        }
    }
}
