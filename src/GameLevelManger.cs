using UnityEngine;

/// <summary>
/// Added by HLHexagonMap to the level object it sits on. It registers itself as
/// Global.g_LevelManger, so the windows reach the running board through it.
/// </summary>
public class GameLevelManger : MonoBehaviour
{
	HLHexagonMap _Map;

	void Awake()
	{
		_Map = GetComponent<HLHexagonMap>();
		Global.g_LevelManger = this;
	}

	public HLHexagonMap GetGameMapClass()
	{
		return _Map;
	}

	public void SetGameStatus(HLHexagonMap.GameStatus status)
	{
		_Map.SetGameStatus(status);
	}

	public void SetGameRevive()
	{
		_Map.SetGameRevive();
	}

	public void SetItemFunctions(int itemId, int num)
	{
		_Map.ItemFunction(itemId, num);
	}

	/// <summary>
	/// Removes the level object at the end of the frame and empties the static layers at once,
	/// so the next board starts clean. g_LevelManger is cleared with it.
	/// </summary>
	public void UnLoadScene()
	{
		HLHexagonMap.Init();
		if (Global.g_LevelManger == this)
		{
			Global.g_LevelManger = null;
		}
		Destroy(gameObject);
	}

	public bool IsBgComplete()
	{
		return _Map.IsBgComplete();
	}

	public bool IsExistLock()
	{
		return _Map.IsExistLock();
	}

	public bool IsExistShiKuai()
	{
		return _Map.IsExistShiKuai();
	}

	public bool IsExistZhuanQiang()
	{
		return _Map.IsExistZhuanQiang();
	}

	public bool IsExistZhaDan()
	{
		return _Map.IsExistZhaDan();
	}

	public bool IsExistBingKuai()
	{
		return _Map.IsExistBingKuai();
	}
}
