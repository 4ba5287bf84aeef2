// Stands in for NGUI's inventory example class InvBaseItem: an item template of a database (its id, the slot it goes in, its level range).
[System.Serializable]
public class InvBaseItem
{
    public enum Slot
    {
        None,
        Weapon,
        Shield,
        Body,
        Shoulders,
        Bracers,
        Boots,
        Trinket,
    }

    // Id of the item inside its database.
    public int id16;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}
