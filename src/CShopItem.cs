/*
 * Fills one shop entry from the attributes of an XML node: InitItemData copies each known
 * attribute into the fields below and returns the item's id so the caller can key the entry.
 */
using System.Xml;
public class CShopItem {
    public int _ItemPrice;
    public int _nItemNum;
    public string _ItemIcon;
    public string _ItemDes;
    public string _ItemDetailDes;
    public string _ItemBtnName;
    /// <summary>
    /// Returns the id attribute as the dictionary key. id, price and num must be integers, and
    /// unknown attributes are ignored.
    /// </summary>
    public int InitItemData(XmlNode Node)
    {
        // Stays 0 when the node has no id attribute, so such an item comes back with id 0.
        int nItemID = 0;
        foreach (XmlAttribute nodeAttr in Node.Attributes)
        {
            string Value = nodeAttr.Value;
            Global.Log(nodeAttr.Name + ":" + Value);
            switch (nodeAttr.Name)
            {
                case "id":
                    // Convert.ToInt32 throws on non-numeric text, leaving the fields read so far
                    // already set on this object.
                    nItemID = System.Convert.ToInt32(Value);
                    break;
                case "price":
                    _ItemPrice = System.Convert.ToInt32(Value);
                    break;
                case "num":
                    _nItemNum = System.Convert.ToInt32(Value);
                    break;
                case "icon":
                    _ItemIcon = Value;
                    break;
                case "des":
                    _ItemDes = Value;
                    break;
                case "detaildes":
                    _ItemDetailDes = Value;
                    break;
                case "btnname":
                    _ItemBtnName = Value;
                    break;
                default:
                    break;
            }
        }
        // A repeated attribute cannot occur in well-formed XML, so each field is set at most once.
        return nItemID;
    }
}
