/*
 * Runs the effect of a used game item on the hex map. InitItemXiaoGuo queues one effect name if
 * the player still holds the item, adds a shadow over the map and calls DoItemXiaoGuoEffect. That
 * method plays the effect, and on completion the effect is dispatched by name to an Item_ method.
 * Items 12002 to 12006 each clear one random tile of a given kind and remove objBox and the shadow
 * themselves. Item_12001 instead lists background tiles, which UpdateBGXuanZhuan flips step by
 * step before it calls DoItemXiaoGuoEffect again to finish the sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ext_ItemFunction : HBase
{
    /// <summary>
    /// Shared by all flipping grids: false while they rotate toward the swap point, and true once a
    /// grid has passed it and had its background swapped, so that y &gt;= 0 then means the flip is
    /// finished.
    /// </summary>
    bool mBgXuanZhuanFlag = false;
    /// <summary>
    /// Holds effect names of the form "item_" plus the item id. InitItemXiaoGuo clears it before
    /// adding at most one entry, so it never holds more than one name.
    /// </summary>
    Queue<string> _XiaoGuo = new Queue<string>();
    /// <summary>
    /// Filled by Item_12001 and drained by UpdateBGXuanZhuan, which clears it and ends the item
    /// sequence once every listed grid has landed.
    /// </summary>
    List<HGrid> mBgXuanZhuanList = new List<HGrid>();//需要翻动的背景

    public Ext_ItemFunction(HLHexagonMap map)
        : base(map)
    {

    }

    #region 道具出现效果管理
    /// <summary>
    ///背景沙漏 道具特效方法
    /// </summary>
    /// <param name="itemid"></param>
    /// <param name="costnum"></param>
    public void InitItemXiaoGuo(int itemid, int costnum)
    {
        // Clearing first drops any name left over from an earlier use.
        _XiaoGuo.Clear();
        int itemnum = 0;
        //判断当前使用道具数量，如果道具为0，则不出现效果
        itemnum = Global.g_UserData.GetItemNum(itemid);//获取当前玩家道具数量
        // Only the held count is checked. When it is zero, nothing is queued and the shadow and
        // effect steps below are skipped.
        if (itemnum > 0)
        {
            _XiaoGuo.Enqueue("item_" + itemid);
        }

        if (_XiaoGuo.Count > 0)
        {
            // An earlier shadow is destroyed before a new one is added, so repeated use does not
            // leave the old one behind.
            if (_HexagonMap.objShadow != null)
            {
                GameObject.Destroy(_HexagonMap.objShadow);
            }
            _HexagonMap.objShadow = NGUITools.AddChild(_HexagonMap.gameObject, _HexagonMap.mFab_DaojuShadow);
            // NGUI draws higher depths on top, so 100000 places the shadow above widgets with
            // smaller depths.
            _HexagonMap.objShadow.GetComponent<UIWidget>().depth = 100000;
            _HexagonMap.isXiaoGuoRuning = true;
            DoItemXiaoGuoEffect();
        }
    }
    /// <summary>
    /// 道具生效方法
    /// </summary>
    private void DoItemXiaoGuoEffect()
    {
        // This branch is reached again after an item's work is done. With the queue empty, it
        // removes objBox and the shadow and ends the sequence.
        if (_XiaoGuo.Count <= 0)
        {
            NGUITools.Destroy(_HexagonMap.objBox);
            NGUITools.Destroy(_HexagonMap.objShadow);
            return;
        }
        string skname = _XiaoGuo.Dequeue();
        // The same effect name plays on two prefabs, but only this first call passes a completion
        // callback, so OnXiaoGuoActionComplete is wired to one of them.
        _HexagonMap.PlayEffect(skname, "animation", _HexagonMap.gameObject, _HexagonMap.mFab_Daoju, OnXiaoGuoActionComplete, _HexagonMap.OnClearActionSelf, 0, 0, false);

        _HexagonMap.PlayEffect(skname, "animation", _HexagonMap.gameObject, _HexagonMap.mFab_Daoju2, null, _HexagonMap.OnClearActionSelf, 0, 0, false);

        if (_HexagonMap.objShadow)
        {
            _HexagonMap.objShadow.SetActive(true);
        }
    }

    /// <summary>
    /// 道具执行函数
    /// </summary>
    /// <param name="curobj"></param>
    /// <param name="aniobj"></param>
    void OnXiaoGuoActionComplete(GameObject curobj, GameObject aniobj)
    {
        //判断道具类型进行分流
        string skname = aniobj.GetComponent<AnimaitionEffectEvent>().skname;
        // The name read back from the effect object is compared with the same "item_" prefix used
        // when queueing, so item 12003 runs Item_12003. An unmatched name only hides the shadow.
        if (skname == "item_" + 12001)
        {
            Item_12001(1);
        }
        else if (skname == "item_" + 12002)
        {
            Item_12002(1);
        }
        else if (skname == "item_" + 12003)
        {
            Item_12003(1);
        }
        else if (skname == "item_" + 12004)
        {
            Item_12004(1);
        }
        else if (skname == "item_" + 12005)
        {
            Item_12005(1);
        }
        else if (skname == "item_" + 12006)
        {
            Item_12006(1);
        }

        // Unity's bool test on an object is false once it has been destroyed, so this step is
        // skipped when the shadow is already gone.
        if (_HexagonMap.objShadow)
        {
            _HexagonMap.objShadow.SetActive(false);
        }
    }

    /// <summary>
    /// 12001道具效果
    /// </summary>
    /// <param name="num"></param>
    private void Item_12001(int num)
    {
        // Collects every background grid that can still turn yellow, in row-then-column order:
        // blue ones of either style, and transition ones still on mTransType 0.
        List<HGrid> candidates = new List<HGrid>();
        //先找出所有背景为蓝色或者为透明的格子的个数
        for (int i = 0; i < _HexagonMap.rowCount; i++)
        {
            for (int j = 0; j < _HexagonMap.colCount; j++)
            {
                if (HLHexagonMap.mBgLayerList[i, j] != null)
                {
                    if (HLHexagonMap.mBgLayerList[i, j].oBackType == OBackType.OBackBlue ||
                        HLHexagonMap.mBgLayerList[i, j].oBackType == OBackType.OBackBlue1)
                    {
                        candidates.Add(HLHexagonMap.mBgLayerList[i, j]);
                    }
                    else if (HLHexagonMap.mBgLayerList[i, j].oBackType == OBackType.OBackTrans &&
                        HLHexagonMap.mBgLayerList[i, j].mTransType == 0)
                    {
                        candidates.Add(HLHexagonMap.mBgLayerList[i, j]);
                    }
                }
            }
        }

        // With more than three candidates, three neighbours in scan order are picked. The int form
        // of Random.Range excludes its maximum, so with 10 candidates randomhex is 1 to 8, and
        // indices randomhex-1 to randomhex+1 stay within 0 to 9.
        if (candidates.Count > 3)
        {
            int randomhex = Random.Range(1, candidates.Count - 1);
            for (int i = randomhex - 1; i <= randomhex + 1; i++)
            {
                // A transition grid is targeted as OBackTrans, which UpdateBGXuanZhuan turns into
                // mTransType 1; every other candidate targets plain yellow.
                if (candidates[i].oBackType == OBackType.OBackTrans && candidates[i].mTransType == 0)
                {
                    candidates[i].oBackType1 = OBackType.OBackTrans;
                    mBgXuanZhuanList.Add(candidates[i]);
                }
                else
                {
                    candidates[i].oBackType1 = OBackType.OBackYello;
                    mBgXuanZhuanList.Add(candidates[i]);
                }
            }
        }
        else
        {
            // With three or fewer candidates, all of them flip; with none, the list stays empty.
            for (int i = 0; i < candidates.Count; i++)
            {
                if (candidates[i].oBackType == OBackType.OBackTrans && candidates[i].mTransType == 0)
                {
                    candidates[i].oBackType1 = OBackType.OBackTrans;
                    mBgXuanZhuanList.Add(candidates[i]);
                }
                else
                {
                    candidates[i].oBackType1 = OBackType.OBackYello;
                    mBgXuanZhuanList.Add(candidates[i]);
                }
            }
        }
        // With nothing to flip, the sequence ends at once. Otherwise UpdateBGXuanZhuan calls
        // DoItemXiaoGuoEffect after the flip completes.
        if (mBgXuanZhuanList.Count == 0)
        {
            DoItemXiaoGuoEffect();
        }
        // Cleared so the coming flip starts in its rising phase, where y >= 0 is not yet read as
        // finished.
        mBgXuanZhuanFlag = false;
        Global.g_MainUI.GetwinBattle().UpdateItemInfo();
    }

    /// <summary>
    /// 12002道具效果
    /// </summary>
    /// <param name="num"></param>
    public void Item_12002(int num)
    {
        // Picks one OTypeSuoTou object at random from the object layer and passes it to ClearOne
        // with 0.3f. If there are none, only the item info refresh and the teardown run.
        List<HGrid> candidates = new List<HGrid>();
        for (int i = 0; i < _HexagonMap.rowCount; i++)
        {
            for (int j = 0; j < _HexagonMap.colCount; j++)
            {
                if (HLHexagonMap.mObjectLayerList[i, j] != null)
                {
                    if (HLHexagonMap.mObjectLayerList[i, j].oObjectType == OObjectType.OTypeSuoTou)
                    {
                        candidates.Add(HLHexagonMap.mObjectLayerList[i, j]);
                    }
                }
            }
        }

        if (candidates.Count > 0)
        {
            // The int Range(0, Count) yields 0 to Count-1, which is always a valid index here.
            int randomhex = Random.Range(0, candidates.Count);
            _HexagonMap.ClearOne(candidates[randomhex], 0.3f);
        }
        Global.g_MainUI.GetwinBattle().UpdateItemInfo();
        // Unlike Item_12001, these items end the sequence here by destroying objBox and the shadow
        // directly, not by going back through DoItemXiaoGuoEffect.
        GameObject.Destroy(_HexagonMap.objBox);
        GameObject.Destroy(_HexagonMap.objShadow);
    }
    /// <summary>
    /// 12003道具效果
    /// </summary>
    /// <param name="num"></param>
    public void Item_12003(int num)
    {
        // Same pattern as Item_12002, matching both OTypeShiKuai and OTypeShiKuai2 tiles on the
        // object layer.
        List<HGrid> candidates = new List<HGrid>();
        for (int i = 0; i < _HexagonMap.rowCount; i++)
        {
            for (int j = 0; j < _HexagonMap.colCount; j++)
            {
                if (HLHexagonMap.mObjectLayerList[i, j] != null)
                {
                    if (HLHexagonMap.mObjectLayerList[i, j].oObjectType == OObjectType.OTypeShiKuai ||
                        HLHexagonMap.mObjectLayerList[i, j].oObjectType == OObjectType.OTypeShiKuai2)
                    {
                        candidates.Add(HLHexagonMap.mObjectLayerList[i, j]);
                    }
                }
            }
        }

        if (candidates.Count > 0)
        {
            int randomhex = Random.Range(0, candidates.Count);
            _HexagonMap.ClearOne(candidates[randomhex], 0.3f);
        }
        Global.g_MainUI.GetwinBattle().UpdateItemInfo();
        GameObject.Destroy(_HexagonMap.objBox);
        GameObject.Destroy(_HexagonMap.objShadow);
    }

    /// <summary>
    /// 12004道具效果
    /// </summary>
    /// <param name="num"></param>
    public void Item_12004(int num)
    {
        // Same pattern as Item_12002, targeting OTypeZhuanQiang tiles.
        List<HGrid> candidates = new List<HGrid>();
        for (int i = 0; i < _HexagonMap.rowCount; i++)
        {
            for (int j = 0; j < _HexagonMap.colCount; j++)
            {
                if (HLHexagonMap.mObjectLayerList[i, j] != null)
                {
                    if (HLHexagonMap.mObjectLayerList[i, j].oObjectType == OObjectType.OTypeZhuanQiang)
                    {
                        candidates.Add(HLHexagonMap.mObjectLayerList[i, j]);
                    }
                }
            }
        }

        if (candidates.Count > 0)
        {
            int randomhex = Random.Range(0, candidates.Count);
            _HexagonMap.ClearOne(candidates[randomhex], 0.3f);
        }
        Global.g_MainUI.GetwinBattle().UpdateItemInfo();
        GameObject.Destroy(_HexagonMap.objBox);
        GameObject.Destroy(_HexagonMap.objShadow);
    }

    /// <summary>
    /// 12005道具效果
    /// </summary>
    /// <param name="num"></param>
    public void Item_12005(int num)
    {
        // Same pattern as Item_12002, targeting OTypeZhaDan tiles.
        List<HGrid> candidates = new List<HGrid>();
        for (int i = 0; i < _HexagonMap.rowCount; i++)
        {
            for (int j = 0; j < _HexagonMap.colCount; j++)
            {
                if (HLHexagonMap.mObjectLayerList[i, j] != null)
                {
                    if (HLHexagonMap.mObjectLayerList[i, j].oObjectType == OObjectType.OTypeZhaDan)
                    {
                        candidates.Add(HLHexagonMap.mObjectLayerList[i, j]);
                    }
                }
            }
        }

        if (candidates.Count > 0)
        {
            int randomhex = Random.Range(0, candidates.Count);
            _HexagonMap.ClearOne(candidates[randomhex], 0.3f);
        }
        Global.g_MainUI.GetwinBattle().UpdateItemInfo();
        GameObject.Destroy(_HexagonMap.objBox);
        GameObject.Destroy(_HexagonMap.objShadow);
    }

    /// <summary>
    /// 12006道具效果
    /// </summary>
    /// <param name="num"></param>
    public void Item_12006(int num)
    {
        // Same pattern as Item_12002, but it scans the second object table, mObjectLayer2List, for
        // OTypeBingKuai tiles.
        List<HGrid> candidates = new List<HGrid>();
        for (int i = 0; i < _HexagonMap.rowCount; i++)
        {
            for (int j = 0; j < _HexagonMap.colCount; j++)
            {
                if (HLHexagonMap.mObjectLayer2List[i, j] != null)
                {
                    if (HLHexagonMap.mObjectLayer2List[i, j].oObjectType == OObjectType.OTypeBingKuai)
                    {
                        candidates.Add(HLHexagonMap.mObjectLayer2List[i, j]);
                    }
                }
            }
        }

        if (candidates.Count > 0)
        {
            int randomhex = Random.Range(0, candidates.Count);
            _HexagonMap.ClearOne(candidates[randomhex], 0.3f);
        }
        Global.g_MainUI.GetwinBattle().UpdateItemInfo();
        GameObject.Destroy(_HexagonMap.objBox);
        GameObject.Destroy(_HexagonMap.objShadow);
    }
    #endregion

    /// <summary>
    /// 背景色变化
    /// </summary>
    public void UpdateBGXuanZhuan()
    {
        // Does nothing while no flip is pending, so it can be called every time without effect.
        if (mBgXuanZhuanList.Count > 0)
        {
            // turning restarts at the list size on every call and drops only for grids that finish
            // during this call. Grids finished earlier are skipped, so the list clears only when
            // all of them finish in the same call.
            int turning = mBgXuanZhuanList.Count;
            for (int i = 0; i < mBgXuanZhuanList.Count; i++)
            {
                // oBackType1 set to None marks a grid whose flip is already done.
                if (mBgXuanZhuanList[i].oBackType1 != OBackType.None)
                {
                    Quaternion cur = mBgXuanZhuanList[i].transform.localRotation;
                    // The rotation is driven through the quaternion's raw y component, not an
                    // angle. Each pass adds 0.1. When y times ten truncates to 5, the grid swaps
                    // its background, jumps to -0.5 and then climbs back toward 0.
                    if ((int)(cur.y * 10) == 5)//翻动到90度
                    {
                        if (mBgXuanZhuanList[i].oBackType1 == OBackType.OBackTrans)
                        {
                            // A transition grid switches to its second style, so UpdateForData
                            // then shows bg_jiaoti_yellow instead of bg_jiaoti_blue.
                            mBgXuanZhuanList[i].mTransType = 1;
                            mBgXuanZhuanList[i].UpdateForData();
                        }
                        else
                        {
                            mBgXuanZhuanList[i].oBackType = mBgXuanZhuanList[i].oBackType1;
                            mBgXuanZhuanList[i].UpdateForData();
                        }

                        // Jumping to -0.5 lets the tile turn the rest of the way back to flat, now
                        // showing its new background.
                        cur.y = -0.5f;
                        mBgXuanZhuanFlag = true;
                        mBgXuanZhuanList[i].transform.localRotation = cur;
                    }
                    else if (mBgXuanZhuanFlag && cur.y >= 0)
                    {
                        // This branch is taken only after some grid has passed the swap point, so
                        // y >= 0 now means landed. The grid is set flat and marked None.
                        mBgXuanZhuanList[i].oBackType1 = OBackType.None;
                        cur.y = 0;
                        mBgXuanZhuanList[i].transform.localRotation = cur;
                        turning--;
                    }
                    else
                    {
                        cur.y += 0.1f;
                        mBgXuanZhuanList[i].transform.localRotation = cur;
                    }
                }
            }

            // All grids have landed, so the list is emptied. DoItemXiaoGuoEffect then finds the
            // queue empty and removes objBox and the shadow.
            if (turning == 0)
            {
                mBgXuanZhuanList.Clear();
                DoItemXiaoGuoEffect();


            }
        }
    }
}
