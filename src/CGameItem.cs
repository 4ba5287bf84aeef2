/// <summary>
/// Holds an item id and its count, both starting at 0.
/// </summary>
public class CGameItem {
    public int _nGameItemID;
    public int _nGameItemNum;
}
