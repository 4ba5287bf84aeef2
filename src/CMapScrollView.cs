/*
 * Shows the level map as a vertical scroll built from a small pool of pages that are refilled from
 * CMapDataManger's map list as they wrap around. Awake loads the list and clones the pages, and
 * Start fills them from the page holding the player's highest level. The first Update stacks the
 * pages _Height apart, and MoveMapItem ignores drags until then. Drag events set a direction and
 * shift every page; when a page leaves one end it jumps 2×_Height to the other end, and
 * _CurMinIndex steps by one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//-----------------------------------------------------------------------
// 关卡地图组件类.
//-----------------------------------------------------------------------

	
public class CMapScrollView : winBase {
    /// <summary>
    /// Start replaces this with Global.g_MainUI, and OnClickItem sends its messages here.
    /// </summary>
    public GameMainUI _Main;
    #region 属性
    public GameObject mItemTemplate;        //模板实例,注意可能以后要分攤在每個item上,目前就一個地圖，所以不需要
    public int mMaxShowCount;               //最大显示数
    #endregion

    #region 私有变量
    private List<UIWidget> mItemList = new List<UIWidget>(); //预设可以移动区
    private List<MapDataItem> _DataList;    //city数据列表
    /// <summary>
    /// Set by InitObjPosition on the first Update; until then MoveMapItem ignores drags.
    /// </summary>
    private bool _bInitDone = false;
    /// <summary>
    /// Data index of the page resting lower on screen; the page above it shows index _CurMinIndex +
    /// 1.
    /// </summary>
    private int _CurMinIndex;               //当前地图页码数(最小)
    private int mMinIndex;
    private int mMaxCount;					// 滚动条地图页码页数
    /// <summary>
    /// Drag direction: 1 while delta.y is negative, 0 while it is positive. MoveMapItem handles the
    /// starting -1 like 0.
    /// </summary>
    private int _nDirectOrder = -1;
    /// <summary>
    /// Vertical distance between pages; a page that wraps jumps twice this value.
    /// </summary>
    private int _Height = 1278;
    #endregion

    #region 函数
    void Start() {
		_winStart = true;
        int nPageIndex = 0;
        int nUserMaxLevel = Global.g_UserData.GetUserMaxLevelID();
        // Players beyond level 15 start on the map page of their highest level; everyone else
        // starts on page 0.
        if (nUserMaxLevel > 15)
        {
            nPageIndex = CMapDataManger.i.GetSysLevelItem(nUserMaxLevel).mapindex;
        }
        ScrollToIndex(nPageIndex);

        _Main = Global.g_MainUI;
        Global.Log("Start");
    }

    void Update() {

        // Runs every frame but acts only once, so the page layout waits for the first frame after
        // Start.
        InitObjPosition();
    }
    public void ScrollToIndex(int nIndex) {

        _CurMinIndex = nIndex;
		// Refreshed here because the wrap and limit checks in MoveMapItem compare _CurMinIndex
		// against it.
		mMaxCount = _DataList.Count;

	
		Global.Log("ScrollToIndex:"+nIndex+"mMaxCount:"+mMaxCount);
        // Item i gets data index _CurMinIndex + i and is renamed to it, e.g. index 3 names the
        // pages 3 and 4. Items past the end of the list keep their previous label and data.
        for (int i=0;i<mItemList.Count; i++) {

            UIWidget item = mItemList[i];

            item.name = (i + _CurMinIndex).ToString();

			Global.Log("depth"+item.depth);
			item.depth = 0;
			GameObject go = item.gameObject;
            if (i + _CurMinIndex < _DataList.Count)
            {
                go.GetComponentInChildren<UILabel>().text = _DataList[i + _CurMinIndex].MapKey;
                
                // The MapKey label is filled in but scaled to zero, so it stays hidden.
                go.GetComponentInChildren<UILabel>().transform.localScale = new Vector3(0f, 0f, 0f);

            }

            CMapItem MapItem = go.GetComponent<CMapItem>();
            if (MapItem && i + _CurMinIndex < _DataList.Count)
            {
                MapItem.InitGameMapData(_DataList[i + _CurMinIndex]);
            }
        }
    }
	public override void ShowWindows()
	{
		// Only activates the GameObject; page content is not reloaded here.
		this.gameObject.SetActive(true);
	}

	void InitLoopScroolView()
    {
        int nIndex = 0;
        // The post-increment runs the body exactly mMaxShowCount times. MoveMapItem reads items 0
        // and 1, so at least two are needed.
        while(nIndex ++ < mMaxShowCount)
        {
            GameObject go = NGUITools.AddChild(this.gameObject,mItemTemplate);
            UIWidget item = go.gameObject.AddComponent<UIWidget>();
            
            item.name = mItemList.Count.ToString();
            mItemList.Add(item);
        }
    }

	//更新关卡信息
    public void UpdateLevelInfo(int nLevelid)
    {
        // Each page's CMapItem gets the level id until one returns true, so only the first page
        // that accepts it is updated.
        for (int i = 0; i < mItemList.Count; i++)
        {
            if (mItemList[i].gameObject.GetComponent<CMapItem>().UpdateLevelInfo(nLevelid))
            {
                break;
            }
        }

        // Only when the level is the player's current one and not the last does the next level
        // open and the header leave nLevelid. Each of these happens on the first page that accepts
        // it.
        if (nLevelid == Global.g_UserData.levelid && nLevelid < CMapDataManger.i.GetLevelNum())
        {
            for (int i = 0; i < mItemList.Count; i++)
            {
                if (mItemList[i].gameObject.GetComponent<CMapItem>().OpenLevelInfo(nLevelid + 1))
                {
                    break;
                }
            }
            for (int i = 0; i < mItemList.Count; i++)
            {
                if (mItemList[i].gameObject.GetComponent<CMapItem>().HideMyHeader(nLevelid))
                {
                    break;
                }
            }
        }
       
    }

    //头像之间移动
    public void   RefreshHead()
    {
        // Every pooled page must carry a CMapItem, because here and in UpdateLevelInfo the result
        // of GetComponent is used directly.
        for (int i = 0; i < mItemList.Count; i++)
        {
             mItemList[i].gameObject.GetComponent<CMapItem>().RefreshHead();
        }
    }
    public List<UIWidget> GetList()
    {
        return mItemList;
    }

    void Awake()
    {
        // The list must be loaded before Start calls ScrollToIndex, which reads its Count and
        // items.
        _DataList = CMapDataManger.i.GetMapList();
        Global.Log("Awake");
        InitLoopScroolView();
	}

	public void OnDrapBegin(GameObject go)
	{}

	public void OnDrapMove(Vector2 delta)
	{
        // A zero delta leaves the previous direction in place.
        if(delta.y>0)
        {
            _nDirectOrder = 0;
        }
        else if (delta.y < 0)
        {
            _nDirectOrder = 1;
        }
		MoveMapItem(delta); 

	}

	public void OnDrapEnd(GameObject go)
	{
        Global.Log("OnDrapEnd:"+go.name);
	}

	//移动地图图片
	public void MoveMapItem(Vector2 delta)
	{
		if(_bInitDone)
		{
            if(_nDirectOrder == 1)
            {
                //上移
                UIWidget dragBorder = mItemList[0].transform.localPosition.y < mItemList[1].transform.localPosition.y ? mItemList[0] : mItemList[1];
                UIWidget normalBorder = mItemList[0].transform.localPosition.y < mItemList[1].transform.localPosition.y ? mItemList[1] : mItemList[0];
                // On the page limited by player progress, or on the last page, upward drag stops
                // once the lower page reaches -50, so unopened or missing pages cannot be scrolled to.
                if (_CurMinIndex == (GetLimitedPage()) || _CurMinIndex == mMaxCount - 1)
				{
					if (dragBorder.transform.localPosition.y <= -50)
						return;
				}
            }
            
			//整体坐标向下移动，delta.Y<0
			Vector2 move = new Vector2(0,delta.y);
            // Every page moves by the same vertical delta, so the pages keep their _Height
            // spacing.
            for (int i = 0; i < mItemList.Count; i++)
            {
                UIWidget item = mItemList[i];
                Vector3 pos = item.transform.localPosition;
                pos += (Vector3)move;
               
                item.transform.localPosition = pos;
            }
            
            if (_nDirectOrder == 1)
            {
                //上移
                
                UIWidget dragBorder = mItemList[0].transform.localPosition.y < mItemList[1].transform.localPosition.y ? mItemList[0] : mItemList[1];
                UIWidget normalBorder = mItemList[0].transform.localPosition.y < mItemList[1].transform.localPosition.y ? mItemList[1] : mItemList[0];
                //界限,门是向上滑的
                if (dragBorder.transform.localPosition.y <= -1 * _Height)
                {
                   
                    // At the second-to-last page there is nothing left to bring in. The pages snap
                    // back instead, with the last page at y 0 and the one before it just below,
                    // and the index stays the same.
                    if (_CurMinIndex == (mMaxCount-2))
                    {
                       
                         Vector3 pos = normalBorder.transform.localPosition;
                         pos.y = 0f;
                         normalBorder.transform.localPosition = pos;

                           pos.y -= _Height;
                           dragBorder.transform.localPosition = pos;
                           return;
                      
                    }
                    // 往上滑
                    Vector3 pos1 = dragBorder.transform.localPosition;
                    // Example: pages at -1278 and 0 with _CurMinIndex 0. The lower page jumps to
                    // 1278, the index becomes 1, and the jumped page is filled with data 2, the
                    // one after the page now at 0.
                    pos1.y += (_Height * 2);
                    dragBorder.transform.localPosition = pos1;
                    _CurMinIndex += 1;
                    ActiveMapItem(dragBorder.gameObject, _CurMinIndex+1);
               
                }
            }
            else
            {
             //下移
				
                UIWidget dragBorder = mItemList[0].transform.localPosition.y > mItemList[1].transform.localPosition.y ? mItemList[0] : mItemList[1];
                UIWidget normalBorder = mItemList[0].transform.localPosition.y > mItemList[1].transform.localPosition.y ? mItemList[1] : mItemList[0];
                // Mirror case for upward drags: the upper page has moved a full _Height above its
                // rest place.
                if (dragBorder.transform.localPosition.y >= _Height)
                {

                    // On the first page the two pages snap back to 0 and _Height instead of
                    // wrapping, so no index below 0 is loaded.
                    if(_CurMinIndex == 0)
                    {
                      
                        Vector3 pos = normalBorder.transform.localPosition;
                        pos.y  = 0f;
                        normalBorder.transform.localPosition = pos;

                        pos.y += _Height;
                        dragBorder.transform.localPosition = pos;
                        return;
                    }
                    
                    Vector3 pos1 = dragBorder.transform.localPosition;
                    // Example: pages at 0 and 1278 with index 1 reach 1278 and 2556. The top page
                    // then moves to 0, the index becomes 0, and that page shows data 0.
                    pos1.y -= (_Height * 2);
                    dragBorder.transform.localPosition = pos1;
                    _CurMinIndex -= 1;
                    ActiveMapItem(dragBorder.gameObject,_CurMinIndex);
                   
                }
            
            }
		}
	}

    /// <summary>
    /// 根据用用关卡信息得到最限制其滑动的下一个mapid
    /// </summary>
    /// <returns></returns>
    public static int GetLimitedPage()
    {
        int nUserLevelInfo = Global.g_UserData.levelid;

        // Entries are checked in list order, and the first whose level is above the player's
        // current level gives the page. The result is -1 when none is.
        foreach( CCloudMapInfo one in CMapDataManger.i._cloudMapData)
        {
            if (nUserLevelInfo < one.level)
            {
                return one.mapindex;
            }
        }
        return -1;
    }

    /// <summary>
    /// 是否是关键关卡
    /// </summary>
    /// <param name="nLevel"></param>
    /// <returns></returns>
    public static bool IsKeyLevel(int nLevel )
    {
        // True as soon as any cloud entry's level equals nLevel.
        foreach( CCloudMapInfo one in CMapDataManger.i._cloudMapData)
        {
            if(nLevel == one.level)
            {
                return true ;
            }
        }
        return false ;
    }

    private void InitObjPosition()
    {
		if (!_bInitDone)
		{

            //该地图页上面的地图页坐标改变
            Vector3 pos;
			for (int i = 0; i < mItemList.Count; i++)
			{
				UIWidget item = mItemList[i];
                pos.x = 0;
                
                // Item i is placed at y = i × _Height, e.g. 0 and 1278 for two pages, matching the
                // data order ScrollToIndex gave them.
                pos.y = i * _Height;
                pos.z = 0;
				item.transform.localPosition = pos;
               
			}
			_bInitDone = true;
            
		}
    }

    public void ActiveMapItem(GameObject item,int nIndex)
    {
		Global.Log("当前索引："+ nIndex);
        CMapItem MapItem = item.GetComponent<CMapItem>();
        if(MapItem)
        {
            // nIndex must lie inside _DataList; a page without a CMapItem is left as it is.
            MapItem.InitGameMapData(_DataList[nIndex]);
        }

    }

    /// <summary>
    /// 点击关卡消息
    /// </summary>
    /// <param name="LevelItem"></param>
    public void OnClickItem(CLevelItemData LevelItem)
    {
         Global.Log("OnClickItem："+ LevelItem.name);
         // DontRequireReceiver lets the click pass silently when nothing on _Main's object handles
         // On_GuanQiaClick.
         _Main.SendMessage("On_GuanQiaClick",LevelItem,SendMessageOptions.DontRequireReceiver);
    }


    #endregion
}
