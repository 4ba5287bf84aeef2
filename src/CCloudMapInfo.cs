/*
 * Reads a cloud entry's level and map index from XML attributes; empty values become 0 and absent
 * attributes leave the fields at 0.
 */
using System;

public class CCloudMapInfo {
    public int level;
    public int mapindex;
    public void InitData(System.Xml.XmlNode Node) {
        foreach (System.Xml.XmlAttribute nodeAttr in Node.Attributes) {
            string Value = nodeAttr.Value;
            switch (nodeAttr.Name) {
                case "level":
                    // A non-empty, non-numeric value still makes Convert.ToInt32 throw.
                    level = Value == string.Empty ? 0 : Convert.ToInt32(Value);
                    break;
                case "mapindex":
                    mapindex = Value == string.Empty ? 0 : Convert.ToInt32(Value);
                    break;
                default:
                    break;
            }
        }
    }
}
