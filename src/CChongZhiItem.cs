/*
 * Fills one top-up entry from the attributes of an XML node and hands back its id so the caller
 * can key a lookup table by it.
 */
using System.Xml;
public class CChongZhiItem {
    public string _ItemID;
    public int _nItemNum;
    public string _ItemDes;
    public string _ItemIcon;
    public string _ActiveIcon;
    public string _ItemBtnName;
    /// <summary>
    /// Unknown attributes are ignored and absent ones keep their field defaults, so the returned id
    /// is null when the node has no id attribute.
    /// </summary>
    public string InitCZItemData(XmlNode Node)
    {
        foreach (XmlAttribute nodeAttr in Node.Attributes)
        {
            string Value = nodeAttr.Value;
            Global.Log(nodeAttr.Name + ":" + Value);
            switch (nodeAttr.Name)
            {
                case "id":
                    _ItemID = Value;
                    break;
                case "coins":
                    // A non-numeric coins value makes Convert.ToInt32 throw a FormatException,
                    // which stops reading the rest of the node.
                    _nItemNum = System.Convert.ToInt32(Value);
                    break;
                case "ActiveIcon":
                    _ActiveIcon = Value;
                    break;
                case "icon":
                    _ItemIcon = Value;
                    break;
                case "des":
                    _ItemDes = Value;
                    break;
                case "btnname":
                    _ItemBtnName = Value;
                    break;
                default:
                    break;
            }
        }
        return _ItemID;
    }
}
