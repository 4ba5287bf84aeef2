/*
 * Describes one level as read from an XML level node: prefab names, position, id, type, step or
 * time limit, gold and grid setting. InitLevelData walks the node's attributes and fills the
 * matching fields, converting numbers with System.Convert. Attributes that are absent leave the
 * field initializers in place, so levelid and levelStepOrTime default to 2 and maxType defaults to
 * 4.
 */
using System;
using System.Xml;

public class CLevelItemData  {
    public string prefab = string.Empty;
    public string bkprefab = string.Empty;
    public string name = string.Empty;
    public float fx;
    public float fy;
    public float fz;
    public int levelid = 2;
    public string accountid = string.Empty;
    public OLevelType levelType;
    public int maxType = 4;
    public int levelStepOrTime = 2;
    public int mapindex;
    public int levelGold;
    public float fGirdPos = 0;//分格变化的百分比
    public int isHaveBlue = 0;
    
    public OLevelType ConvertToOLevelType(string Value)
    {
        // Codes 0, 1 and 2 map to step, time and lock levels, and any other number falls back to
        // LockLevel; empty or non-numeric text makes int.Parse throw.
        OLevelType type = OLevelType.LockLevel;
        switch (int.Parse(Value))
        {
            case 0:
                type = OLevelType.StepLevel;
                break;
            case 1:
                type = OLevelType.TimeLevel;
                break;
            case 2:
                type = OLevelType.LockLevel;
                break;
        }
        return type;
    }
    public OColorType ConvertToOColorType(string Value)
    {
        // Codes 0 to 4 map to the color values in order, and any other number yields None.
        OColorType type = OColorType.None;
        switch (int.Parse(Value))
        {
            case 0:
                type = OColorType.None;
                break;
            case 1:
                type = OColorType.OColorYello;
                break;
            case 2:
                type = OColorType.OColorBlue;
                break;
            case 3:
                type = OColorType.OColorGreed;
                break;
            case 4:
                type = OColorType.OColorRed;
                break;
            default:
                break;
        }
        return type;
    }
    public void InitLevelData(XmlNode LevelNode,int nMapIndex ) {
        // The map index comes from the caller and not from the node, so every level carries the id
        // of the map that contains it.
        mapindex = nMapIndex;
        foreach (XmlAttribute nodeAttr in LevelNode.Attributes)
        {
            string Value = nodeAttr.Value;
            switch (nodeAttr.Name)
            {
                case "prefab":
                    prefab = Value;
                    break;
                case "bkprefab":
                    bkprefab = Value;
                    break;
                case "name":
                    name = Value;
                    break;
                case "pos":
                    // Expects at least three comma-separated numbers, such as "1.5,-2,0"; fewer
                    // parts throw an IndexOutOfRangeException.
                    string[] pos = Value.Split(',');
                    fx = (float)Convert.ToDouble( pos[0]);
                    fy = (float)Convert.ToDouble(pos[1]);
                    fz = (float)Convert.ToDouble(pos[2]);
                    break;
                case "levelid":
                    // Empty levelid, levelStepOrTime and levelGold values become 0, but an empty
                    // levelGird or isHaveBlue value goes straight to Convert and throws a
                    // FormatException.
                    levelid = Value == string.Empty ? 0 : Convert.ToInt32(Value);
                    break;
                case "leveltype":
                    levelType = ConvertToOLevelType(Value);
                    break;
                case "levelStepOrTime":
                    levelStepOrTime = Value == string.Empty ? 0 : Convert.ToInt32(Value);
                    break;
                case "levelGold":
                    levelGold = Value == string.Empty ? 0 : Convert.ToInt32(Value);
                    break;
                case "levelGird":
                    fGirdPos = (float)Convert.ToDouble( Value );
                    break;
                case "isHaveBlue":
                    isHaveBlue = Convert.ToInt32(Value );
                    break;
                // LockOpenLimted is recognized, but its value is not stored.
                case "LockOpenLimted":
                    break;
                default:
                    break;
            }
        }
    }
}
