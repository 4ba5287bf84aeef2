// Stands in for NGUI's inventory example class InvBaseItem: an item template of a database (its id, the slot it goes in, its level range).
[System.Serializable]
public class InvBaseItem
{
    // A database gives its slots as numbers (as a scene stores them); only None, never worn, is named.
    public enum Slot
    {
        None,
    }

    // Id of the item inside its database.
    public int id16;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}
