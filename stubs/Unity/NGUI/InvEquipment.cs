// Stands in for NGUI's inventory example class InvEquipment: the items a character wears, one per slot.
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
    InvGameItem[] mItems = new InvGameItem[System.Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

    // Puts the item in its template's slot and returns the item that was there (null if none). An
    // item with no slot cannot be worn and is handed back.
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null || item.baseItem.slot == InvBaseItem.Slot.None) return item;
        int slot = (int)item.baseItem.slot;
        InvGameItem previous = mItems[slot];
        mItems[slot] = item;
        return previous;
    }

    // The item worn in that slot, or null.
    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        return mItems[(int)slot];
    }
}
