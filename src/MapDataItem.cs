/*
 * Builds one map from a map XML element: its id and bk attributes, plus one CLevelItemData for
 * each child node, each also registered in CMapDataManger's level table. The returned key is
 * "map_" followed by the id, so id 3 gives map_3.
 */
using System.Collections.Generic;
using System.Xml;

public class MapDataItem
{

    string _mapkey = string.Empty;
    int _nPageindex;
    string _SpriteID = string.Empty;
    List<CLevelItemData> _levellist = new List<CLevelItemData>();
    public MapDataItem() { }

    public string MapKey
    {
        get { return _mapkey; }
    }
    public string InitMapData(XmlElement map)
    {
        _mapkey = string.Empty;
        // A missing id attribute gives an empty string, and int.Parse then throws a
        // FormatException.
        _nPageindex = int.Parse(map.GetAttribute("id"));
        _SpriteID = map.GetAttribute("bk");
        foreach (XmlNode levelNode in map.ChildNodes)
        {
            CLevelItemData levelItem = new CLevelItemData();
            levelItem.InitLevelData(levelNode, _nPageindex);
            _levellist.Add(levelItem);
            CMapDataManger.i.AddSysLevel(levelItem);
        }
        _mapkey = "map_" + _nPageindex;
        return _mapkey;
    }
    public int MapIndex
    {
        get { return _nPageindex; }
    }
    public string MapBKID
    {
        get { return _SpriteID; }
    }
    public List<CLevelItemData> GetMapLevelList()
    {
        return _levellist;
    }
}
