// Stands in for NGUI's inventory example class InvEquipment: the items a character wears, one per slot.
using System.Collections.Generic;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
    Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    // Puts the item in its template's slot and returns the item that was there (null if none). An
    // item with no slot cannot be worn and is handed back.
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null || item.baseItem.slot == InvBaseItem.Slot.None) return item;
        InvGameItem previous = GetItem(item.baseItem.slot);
        mItems[item.baseItem.slot] = item;
        return previous;
    }

    // The item worn in that slot, or null.
    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        InvGameItem item;
        mItems.TryGetValue(slot, out item);
        return item;
    }
}
