/*
 * Renders one page of the level map. Awake builds a fixed pool of 30 level markers from the
 * MapPoint prefab and routes child click triggers to OnItemClick. InitGameMapData then swaps in
 * the page's background, hides the whole pool and fills the first slots from the page's level
 * list. Lookups by level id scan only active slots, so UpdateLevelInfo, OpenLevelInfo and
 * HideMyHeader act on the current page. Clicks and drags go out as messages, and ShowYun adds a
 * cloud layer on the page that CMapScrollView.GetLimitedPage reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CMapItem : UIWidgetContainer
{
	protected Vector3 _mMovePostion;

	private MapDataItem _PageMapData;

	public GameObject _receivemager;

	public GameObject _ItemPreb;

	public GameObject _Level_1;

	public GameObject _Level_2;

	public GameObject _Level_3;

	public GameObject _Level_4;

	public GameObject _Level_5;

	public GameObject _Level_6;

	public GameObject _Level_7;

	public GameObject _Level_8;

	public GameObject _Level_9;

	public GameObject _Level_10;

	public GameObject _Level_11;

	public GameObject _Level_12;

	public GameObject _Level_13;

	public GameObject _Level_14;

	public GameObject _Level_15;

	public GameObject _Level_16;

	public GameObject _Level_17;

	public GameObject _Level_18;

	public GameObject _Level_19;

	public GameObject _Level_20;

	public GameObject _Level_21;

	public GameObject _Level_22;

	public GameObject _Level_23;

	public GameObject _Level_24;

	public GameObject _Level_25;

	public GameObject _Level_26;

	public GameObject _Level_27;

	public GameObject _Level_28;

	public GameObject _Level_29;

	public GameObject _Level_30;

	private GameObject _Back;

	public GameObject _Lable;

	private bool _LevelItemPosInit;

	private Hashtable _Fab_Back = new Hashtable();

	private List<CLevelItem> _GameObjmanger = new List<CLevelItem>();

	public GameObject _Cloud;

	public GameObject mCloudTemplate;

	private void Awake()
	{
		Global.Log("CMapItem Awake");
		this._ItemPreb = GameManager.I._ResManager["MapPoint"];
		// The pool size caps a page at 30 levels, because InitGameMapData assigns levels to slots
		// by list index.
		for (int i = 0; i < 30; i++)
		{
			GameObject go = NGUITools.AddChild(base.gameObject, this._ItemPreb);
			this._GameObjmanger.Add(go.GetComponent<CLevelItem>());
		}
		// Triggers are gathered after the pool exists, so any trigger on the new markers is hooked
		// too.
		UIEventTrigger[] triggers = base.gameObject.GetComponentsInChildren<UIEventTrigger>();
		foreach (UIEventTrigger trigger in triggers)
		{
			EventDelegate.Add(trigger.onClick, new EventDelegate.Callback(this.OnItemClick));
		}
	}

	private void Start()
	{
		this._receivemager = base.transform.parent.gameObject;
	}

	private void OnItemClick()
	{
		// UIEventTrigger.current is the trigger that fired. Its object must carry a CLevelItem,
		// whose data is passed on.
		CLevelItemData levelItemData = UIEventTrigger.current.gameObject.GetComponent<CLevelItem>().LevelItemData;
		this._receivemager.SendMessage("OnClickItem", levelItemData, SendMessageOptions.DontRequireReceiver);
	}

	private void Update()
	{
	}

	private void SendMsg()
	{
		this._receivemager.SendMessage("OnChangeItem", base.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	private void OnDragStart()
	{
		Global.Log("OnDragStart");
		this._receivemager.SendMessage("OnDrapBegin", base.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	private void OnDrag(Vector2 delta)
	{
		this._receivemager.SendMessage("OnDrapMove", delta, SendMessageOptions.DontRequireReceiver);
	}

	private void OnDragEnd()
	{
		// Unlike the other drag messages, this one goes to this object and all its ancestors
		// rather than only to the captured parent.
		base.SendMessageUpwards("OnDrapEnd", base.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public bool UpdateLevelInfo(int nLevelid)
	{
		CLevelItem cLevelItem = this.FindItem(nLevelid);
		if (cLevelItem != null && cLevelItem.UpdateLevelInfo())
		{
			return true;
		}
		return false;
	}

	public bool OpenLevelInfo(int nLevelid)
	{
		CLevelItem cLevelItem = this.FindItem(nLevelid);
		if (cLevelItem != null)
		{
			cLevelItem.OpenLevel();
			// Each time a level opens, the cloud layer is shown or hidden by whether this page is
			// the limited page.
			if (CMapScrollView.GetLimitedPage() == this._PageMapData.MapIndex)
			{
				this.ShowYun(true);
			}
			else
			{
				this.ShowYun(false);
			}
			return true;
		}
		return false;
	}

	public bool HideMyHeader(int nLevelid)
	{
		CLevelItem cLevelItem = this.FindItem(nLevelid);
		if (cLevelItem != null)
		{
			cLevelItem.HideMyHeader();
			return true;
		}
		return false;
	}

	public void UpdateLevelPos()
	{
		// InitGameMapData resets this flag, so the body runs once per page load.
		if (this._LevelItemPosInit)
		{
			return;
		}
		this._LevelItemPosInit = true;
		for (int i = 0; i < this._GameObjmanger.Count; i++)
		{
			if (this._GameObjmanger[i].gameObject.activeSelf)
			{
			}
		}
	}

	public void RefreshHead()
	{
		for (int i = 0; i < this._GameObjmanger.Count; i++)
		{
			this._GameObjmanger[i].RefreshHead();
		}
	}

	public CLevelItem FindItem(int levelid)
	{
		for (int i = 0; i < this._GameObjmanger.Count; i++)
		{
			// Inactive slots still hold data from earlier pages, so they are skipped. The first
			// active match wins, and null means the level is not on this page.
			if (this._GameObjmanger[i].gameObject.activeSelf)
			{
				CLevelItem item = this._GameObjmanger[i].GetComponent<CLevelItem>();
				if (item.LevelItemData.levelid == levelid)
				{
					return item;
				}
			}
		}
		return null;
	}

	public void InitGameMapData(MapDataItem ItemData)
	{
		Global.Log("当前地图索引：" + ItemData.MapIndex);
		this._PageMapData = ItemData;
		// Background prefabs are cached by MapBKID. A Hashtable returns null for a missing key,
		// which triggers the first load.
		if (this._Fab_Back[ItemData.MapBKID] == null)
		{
			this._Fab_Back[ItemData.MapBKID] = GameManager.I._ResManager["mapback_" + ItemData.MapBKID];
		}
		if (this._Back)
		{
			// The previous page's background instance is removed before the new one is added at
			// depth 0.
			UnityEngine.Object.Destroy(this._Back);
			this._Back = null;
		}
		this._Back = NGUITools.AddChild(base.gameObject, (GameObject)this._Fab_Back[ItemData.MapBKID]);
		this._Back.GetComponent<UIWidget>().depth = 0;
		base.gameObject.GetComponentInChildren<UILabel>().text = ItemData.MapKey;
		this._LevelItemPosInit = false;
		// All slots are hidden first. With a list of 12 levels, slots 0 to 11 end up active and
		// slots 12 to 29 stay hidden.
		for (int i = 0; i < this._GameObjmanger.Count; i++)
		{
			this._GameObjmanger[i].gameObject.SetActive(false);
		}
		List<CLevelItemData> mapLevelList = this._PageMapData.GetMapLevelList();
		Global.Log("当前关卡列表：" + mapLevelList.Count);
		for (int j = 0; j < mapLevelList.Count; j++)
		{
			// Data is assigned before the name and star updates, because both read the slot's
			// level id.
			this._GameObjmanger[j].LevelItemData = mapLevelList[j];
			this._GameObjmanger[j].gameObject.SetActive(true);
			this._GameObjmanger[j].UpdateNameLable();
			this._GameObjmanger[j].UpdateStarStatus();
		}
		if (CMapScrollView.GetLimitedPage() == ItemData.MapIndex)
		{
			this.ShowYun(true);
		}
		else
		{
			this.ShowYun(false);
		}
	}

	public void ShowYun(bool bShow)
	{
		if (bShow)
		{
			// The cloud is built only once. Later calls just toggle its active state.
			if (this._Cloud == null)
			{
				this._Cloud = NGUITools.AddChild(base.gameObject, this.mCloudTemplate);
				Vector3 localPosition = this._Cloud.transform.localPosition;
				Vector3 raisedPosition = new Vector3(localPosition.x, localPosition.y + 50f, localPosition.z);
				this._Cloud.transform.localPosition = raisedPosition;
				for (int i = 1; i <= 13; i++)
				{
					// Random.Range with ints excludes the upper bound, so the offset is 1 to 49.
					// Each loop therefore lasts (50 + offset) / 100, from 0.51 to 0.99 seconds.
					int timeOffset = UnityEngine.Random.Range(1, 50);
					// GameObject.Find searches the whole scene for active objects named Sprite_1
					// to Sprite_13, not just this page's cloud.
					GameObject sprite = GameObject.Find("Sprite_" + i);
					Vector3 spritePosition = sprite.transform.localPosition;
					Vector3 target = new Vector3(spritePosition.x, spritePosition.y + 50f, spritePosition.z);
					Hashtable args = iTween.Hash(new object[]
					{
						"islocal",
						true,
						"position",
						target
					});
					args.Add("loopType", "pingPong");
					args.Add("easetype", iTween.EaseType.linear);
					args.Add("time", (50f + 1f * timeOffset) / 100f);
					args.Add("oncompletetarget", base.gameObject);
					iTween.MoveTo(sprite, args);
				}
			}
			else
			{
				this._Cloud.SetActive(true);
			}
		}
		else if (this._Cloud != null)
		{
			this._Cloud.SetActive(false);
		}
	}
}
