/*
 * Recycles a fixed set of mMaxShowCount grid items to show a longer list, with each item's name
 * holding the data index it currently shows. When exactly one end of the row is visible,
 * LateUpdate moves the item at the far end next to the visible end, renames it to the neighbouring
 * index and sends OnChangeItem so that mReceiver can refill it. UpdateList sets the list length
 * and the starting index, and restrictWithinPanel is turned on only at the data's ends.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIGrid))]
public class LoopScrollView : MonoBehaviour {
    public UIScrollView mScrollView;//滑动组件
    public GameObject mItemTemplate;
    public GameObject mReceiver;
    public int mMaxShowCount;
    UIGrid mGird;
    Vector4 mPosParam;
    Transform mCachedTransform;
    List<UIWidget> mItemList = new List<UIWidget>();
    int mMinIndex = 0;
    int mMaxCount = 0;
    UIGrid.Arrangement mGridType;

    void InitLoopScroolView() {
        int i = 0;
        // The post-increment runs the loop body mMaxShowCount times, naming the items 0, 1, 2 and
        // so on in order.
        while(i++ < mMaxShowCount) {
            var obj = NGUITools.AddChild(mGird.gameObject,mItemTemplate);
            UIWidget item = obj.gameObject.AddComponent<UIWidget>();
            item.name = mItemList.Count.ToString();
            mItemList.Add(item);
        }
        mGird.Reposition();
        mScrollView.ResetPosition();
    }

    void Awake() {
        mCachedTransform = transform;
        // The parent object must carry the UIScrollView.
        mScrollView = mCachedTransform.parent.GetComponent<UIScrollView>();
        mGird = GetComponent<UIGrid>();
        float cellWidth = mGird.cellWidth;
        float cellHeight = mGird.cellHeight;
        mGridType = mGird.arrangement;
        // The z and w flags zero out the offset on the axis the grid does not run along.
        mPosParam = new Vector4(cellWidth,cellHeight,mGird.arrangement == UIGrid.Arrangement.Horizontal ? 1 : 0,mGird.arrangement == UIGrid.Arrangement.Vertical ? 1 : 0);
        InitLoopScroolView();
    }

    public void UpdateList(int count,int nOffset) {
        mMinIndex = 0;
        mMaxCount = count;
        // Items whose index i plus nOffset reaches count are hidden; with count 3, nOffset 0 and
        // five items, items 3 and 4 are turned off.
        for(int i = 0;i<mItemList.Count;i++) {
            var item = mItemList[i];
            item.name = (i + nOffset).ToString();
            item.Invalidate(true);
            item.gameObject.SetActive(i + nOffset < count);
        }
    }

    public List<UIWidget> GetList() {
        return mItemList;
    }
    void SendMsg(GameObject go)
    {
        mReceiver.SendMessage("OnChangeItem", go, SendMessageOptions.DontRequireReceiver);
    }
    void LateUpdate() {
        if(mItemList.Count <= 1) {
            return;
        }
        int nEndIndex = -1;
        int nStartIndex = -1;
        int nDir = 0;
        var start = mItemList[0];
        var end = mItemList[mItemList.Count - 1];
        bool bStartVisible = start.isVisible;
        bool bEndVisible = end.isVisible;
        // If both ends are visible or both are hidden, no recycling is needed; this check also
        // guarantees that one of the branches below sets the indices.
        if (bStartVisible == bEndVisible) {
            return;
        }
        if(bStartVisible) {//向末尾滚动
            nEndIndex = mItemList.Count - 1;
            nStartIndex = 0;
            nDir = mGridType == UIGrid.Arrangement.Horizontal ? -1 : 1;
        }
        else if(bEndVisible) {//向开头滚动
            nEndIndex = 0;
            nStartIndex = mItemList.Count - 1;
            nDir = mGridType == UIGrid.Arrangement.Horizontal ? 1 : -1;
        }
        // Names must be integer strings, as set by InitLoopScroolView and UpdateList, or int.Parse
        // throws.
        int nEndValue = int.Parse(mItemList[nEndIndex].gameObject.name );
        int nStartValue = int.Parse(mItemList[nStartIndex].gameObject.name);
        // At the data ends, when the edge name is 0 or mMaxCount-1, restrictWithinPanel is turned
        // back on and the items are left where they are.
        if(nStartValue <= mMinIndex || nStartValue >= mMaxCount - 1) {
           mScrollView.restrictWithinPanel = true;
                return;
        }
        mScrollView.restrictWithinPanel = false;
        var item = mItemList[nEndIndex];
        // For example, in a vertical grid with names 5 to 9 and only the first item visible, item
        // 9 moves to item 5's position plus cellHeight in y, goes to index 0 and is renamed 4.
        var offset = new Vector3(nDir * mPosParam.x * mPosParam.z,nDir * mPosParam.y * mPosParam.w,0);
        item.cachedTransform.localPosition = mItemList[nStartIndex].cachedTransform.localPosition + offset;
        mItemList.RemoveAt(nEndIndex);
        mItemList.Insert(nStartIndex,item);
        item.name = nEndValue > nStartValue ? (nStartValue - 1).ToString() : (nStartValue + 1).ToString();
        //次序变化,通知脚本层更新数据
        SendMsg(item.gameObject);
    }
}
