/// <summary>
/// Holds an index that is set through InitData.
/// </summary>
public class CMapItemData
{
	public int _index;

	public void InitData(int nIndex)
	{
		this._index = nIndex;
	}
}
