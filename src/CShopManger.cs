/*
 * A lazily created singleton that parses the shop XML into two lookup tables: shop items keyed by
 * an integer id and top-up items keyed by a string id. InitShopItemData expects a root element,
 * then faceui elements, then shopping or chongzhi elements whose children are the items; other
 * element names at each level are passed over. Lookups return null for unknown ids, and LogoutGC
 * discards both tables by dropping the instance.
 */
using System.Collections.Generic;
using System.Xml;
public class CShopManger {
    static CShopManger _i;
    Dictionary<int, CShopItem> _shopitemdic = new Dictionary<int, CShopItem>();
    Dictionary<string, CChongZhiItem> _czitemdic = new Dictionary<string, CChongZhiItem>();
    public CShopManger() { }

    public static CShopManger i
    {
        get
        {
            if (_i == null)
            {
                _i = new CShopManger();
            }
            return _i;
        }
    }
    public static void LogoutGC()
    {
        _i = null;
    }

    public CShopItem GetSysShopItem(int nItemID)
    {
        if (_shopitemdic.ContainsKey(nItemID))
        {
            return _shopitemdic[nItemID];
        }
        return null;
    }

    /// <summary>
    /// A null ItemID makes ContainsKey throw an ArgumentNullException instead of returning null.
    /// </summary>
    public CChongZhiItem GetSysCZItem(string ItemID)
    {
        if (_czitemdic.ContainsKey(ItemID))
        {
            return _czitemdic[ItemID];
        }
        return null;
    }
    public int GetSysCZItemCount()
    {
        return _czitemdic.Count;
    }
    public void InitShopItemData(string xmldata)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xmldata);
        XmlNodeList mapNodeList = xmlDoc.DocumentElement.ChildNodes;
        int nItemID = 0;
        string czID = string.Empty;
        // Each foreach casts the children to XmlElement, so a comment or text node among them
        // throws an InvalidCastException.
        foreach (XmlElement maprootNode in mapNodeList)
        {
            if (maprootNode.Name == "faceui")
            {
                XmlNodeList rootNodeList = maprootNode.ChildNodes;
                foreach (XmlElement ChildNode in rootNodeList)
                {
                    //商城
                    if (ChildNode.Name == "shopping")
                    {
                        XmlNodeList itemNodeList = ChildNode.ChildNodes;
                        foreach (XmlElement itemNode in itemNodeList)
                        {
                            CShopItem shopItem = new CShopItem();
                            nItemID = shopItem.InitItemData(itemNode);
                            // The first shop item read with a given id is kept; for example, a
                            // second item with id 5 is ignored.
                            if (_shopitemdic.ContainsKey(nItemID))
                                continue;
                            _shopitemdic.Add(nItemID, shopItem);
                        }
                    }
                        //充值
                    else if (ChildNode.Name == "chongzhi")
                    {
                        XmlNodeList rootNodeList1 = ChildNode.ChildNodes;
                        foreach (XmlElement itemNode in rootNodeList1)
                        {
                            CChongZhiItem mapItem = new CChongZhiItem();
                            czID = mapItem.InitCZItemData(itemNode);
                            // Same first-wins rule for top-up ids; an item with no id attribute
                            // returns a null key and is skipped.
                            if (czID == null || _czitemdic.ContainsKey(czID))
                                continue;
                            _czitemdic.Add(czID, mapItem);
                        }

                    }
                }
            }
        }
    }
}
