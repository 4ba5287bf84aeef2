// Stands in for NGUI's inventory example class InvDatabase: a scene component holding item templates; the active ones are listed and searched by id.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
    static List<InvDatabase> mList = new List<InvDatabase>();

    // Packed into the upper 16 bits of an item's 32-bit id.
    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    // The enabled databases of the scene, in the order they were enabled.
    public static InvDatabase[] list
    {
        get
        {
            mList.RemoveAll(db => db == null);
            return mList.ToArray();
        }
    }

    void OnEnable()
    {
        if (!mList.Contains(this)) mList.Add(this);
    }

    void OnDisable()
    {
        mList.Remove(this);
    }

    // id32 = databaseID << 16 | the item's id16.
    public static InvBaseItem FindByID(int id32)
    {
        int dbID = id32 >> 16;
        int itemID = id32 & 0xFFFF;
        foreach (InvDatabase db in list)
        {
            if (db.databaseID != dbID) continue;
            foreach (InvBaseItem item in db.items)
            {
                if (item.id16 == itemID) return item;
            }
        }
        return null;
    }
}
