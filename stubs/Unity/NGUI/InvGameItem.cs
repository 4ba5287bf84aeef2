// Stands in for NGUI's inventory example class InvGameItem: one item made from a template (InvBaseItem), with its quality and level.
[System.Serializable]
public class InvGameItem
{
    public enum Quality
    {
        Sturdy,
    }

    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    int mBaseItemID;
    InvBaseItem mBaseItem;

    public InvGameItem(int id, InvBaseItem bi)
    {
        mBaseItemID = id;
        mBaseItem = bi;
    }

    public int baseItemID
    {
        get { return mBaseItemID; }
    }

    public InvBaseItem baseItem
    {
        get { return mBaseItem; }
    }
}
