/*
 * Finishes the clearing of board pieces and applies the obstacle rules that follow from it, on a
 * hex grid whose neighbours depend on column parity. ClearOneStatus marks a piece and raises
 * mCurClearCount before its animation. OnClearActionComplete runs when the animation ends: it
 * lowers the counters, runs the per-type effect (bomb blast, lock release, same-colour wipe, timer
 * refund), removes the object and refills the board with DownCheck. The bomb and slab helpers look
 * at the six neighbours of a cell, and CheckLine chains same-coloured special pieces into
 * mCheckLine. Shared state includes mObjectLayerList, the clear counters, tempList, mCheckLine and
 * the per-column lock and stone flags, and GoLose and OnWangClear feed into the game-over flow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public partial class HLHexagonMap : UIWidgetContainer
{
    /// <summary>
    /// Callback for the end of a clear animation on curobj. It settles the counters, runs the rule
    /// for the piece's type, removes the object unless that type must stay, and refills the board
    /// through DownCheck. curobj must carry an HGrid, because grid is used below without a null
    /// check.
    /// </summary>
    private void OnClearActionComplete(GameObject curobj, GameObject aniobj)
    {
        // The counter drops before the null check, so each animation counted by ClearOneStatus is
        // balanced even when its object is already gone.
        mCurClearCount--;
        if (curobj == null)
        {
            return;
        }
        HGrid grid = curobj.GetComponent<HGrid>();

        // Pieces found in mTouchItem are not removed when their animation ends; they are only
        // reset to status 0 in the else branch further down.
        bool isTouchItem = false;
        if (null != mTouchItem)
        {

            foreach (HGrid one in mTouchItem)
            {
                if (one == grid)
                {
                    isTouchItem = true;
                    // The break right after the removal ends the enumeration, so the changed
                    // collection is not iterated any further.
                    mTouchItem.Remove(one);
                    break;
                }
            }
        }

        // Of the slabs, nets, locks, ice and the second slab type, only a slab that died from a
        // flying piece (mIsFlyDie) reports completion. Nets, locks and ice never call
        // CompleteEvent here, while every other type always does.
        if (grid.oObjectType == OObjectType.OTypeShiKuai || grid.oObjectType == OObjectType.OTypeWangGe ||
            grid.oObjectType == OObjectType.OTypeSuoTou || grid.oObjectType == OObjectType.OTypeBingKuai
            || grid.oObjectType == OObjectType.OTypeShiKuai2)
        {
            if (grid.oObjectType == OObjectType.OTypeShiKuai && grid.mIsFlyDie)
            {
                CompleteEvent(grid.rowInMap, grid.colInMap, false);
            }
            else if (grid.oObjectType == OObjectType.OTypeShiKuai2 && grid.mIsFlyDie)
            {
                CompleteEvent(grid.rowInMap, grid.colInMap, false);
            }
        }
        else
        {
            CompleteEvent(grid.rowInMap, grid.colInMap, false);
        }

        // This runs for every completed piece, touch item or not, before the type rules below.
        ClearZhiBiFlyList();

        if (!isTouchItem)
        {
            // A ZhiBi with status 2 skips the fly and particle effects. Like a WenHao, it keeps
            // its object after this method.
            if (grid.oObjectType == OObjectType.OTypeZhiBi && grid.mClearStaus != 2)
            {
                //粒子

                DataObject dataconfig = (DataObject)grid.mConfig;
                //小块飞向纸币
                ZhiBiFlyFromFangXiang(grid, dataconfig.mZhiBiIndex);

                // The integer Random.Range excludes its upper bound, so effectCount is 1 to 3. That
                // never exceeds the four entries of offsets.
                int effectCount = UnityEngine.Random.Range(1, 4);
                Vector2[] offsets = new Vector2[4];
                offsets[0].x = 50; offsets[0].y = 20;
                offsets[1].x = -50; offsets[1].y = -20;
                offsets[2].x = 20; offsets[2].y = 10;
                offsets[3].x = -20; offsets[3].y = -10;



                // Slots start at -1, outside the range 1 to 6, so unfilled slots never match a
                // drawn index in the check below.
                int[] animIndexes = new int[effectCount];
                for (int i = 0; i < effectCount; i++)
                {
                    animIndexes[i] = -1;
                }

                int count = 0;
                while (count < effectCount)
                {
                    // This picks distinct animation indices from 1 to 6. Because effectCount is at most 3,
                    // the rejection loop always finds free values and ends.
                    int animIndex = UnityEngine.Random.Range(1, 7);
                    bool taken = false;
                    for (int i = 0; i < effectCount; i++)
                    {
                        if (animIndexes[i] == animIndex)
                        {
                            taken = true;
                            break;
                        }

                    }
                    if (taken == false)
                    {
                        animIndexes[count] = animIndex;
                        count++;
                    }
                }

                // Effect kk uses offsets[kk]. For example, with effectCount 2, the effects
                // sit at (50,20) and (-50,-20) from the grid. Colours other than the four listed
                // play no effect.
                for (int kk = 0; kk < effectCount; kk++)
                {

                    if (grid.oColorType == OColorType.OColorBlue)
                    {
                        PlayEffect("blue", "animation" + animIndexes[kk].ToString(), grid.gameObject, mFab_ZBDL, null,
                            OnClearActionSelf, offsets[kk].x, offsets[kk].y);
                    }
                    else if (grid.oColorType == OColorType.OColorGreed)
                    {
                        PlayEffect("green", "animation" + animIndexes[kk].ToString(), grid.gameObject, mFab_ZBDL, null,
                            OnClearActionSelf, offsets[kk].x, offsets[kk].y);
                    }
                    else if (grid.oColorType == OColorType.OColorRed)
                    {
                        PlayEffect("red", "animation" + animIndexes[kk].ToString(), grid.gameObject, mFab_ZBDL, null,
                            OnClearActionSelf, offsets[kk].x, offsets[kk].y);
                    }
                    else if (grid.oColorType == OColorType.OColorYello)
                    {
                        PlayEffect("yellow", "animation" + animIndexes[kk].ToString(), grid.gameObject, mFab_ZBDL, null,
                            OnClearActionSelf, offsets[kk].x, offsets[kk].y);

                    }
                }

            }
            else if (grid.oObjectType == OObjectType.OTypeSuoTou)
            {
                // Clearing the flag lets IsLock report a lock again on its next call.
                if (bIsExistSuoTou)
                {
                    bIsExistSuoTou = false;
                }
            }
            else if (grid.oObjectType == OObjectType.OTypeLaoTou)
            {
                // The same-colour wipe overwrites CurClearNum. The decrement at the end of this
                // method then counts this LaoTou off it.
                ClearTongSe(grid, grid.oColorType);
            }
            else if (grid.oObjectType == OObjectType.OTypeZhaDan)
            {
                // Resetting this column's flag lets IsStone(cc) find a ZhuanQiang in the column
                // again.
                bIsExistStone[grid.colInMap] = false;
                ZhaDanBaoZha(grid.rowInMap, grid.colInMap);
                // Ice handling runs after the blast has already passed its neighbours to ClearOne.
                _BingKuai.ClearBingKuaiCheck(grid.rowInMap, grid.colInMap);
                _BingKuai.ClearBingKuai();
                // isBoomStatus counts down once per finished bomb. For example, starting from 2,
                // the second bomb takes it to 0 and schedules GoLose one second later. At 0 it
                // stays 0 and nothing is scheduled. Invoke finds the method by its string name, so
                // the string must match GoLose.
                if (isBoomStatus > 0)
                {
                    isBoomStatus--;
                    if (isBoomStatus == 0)
                    {
                        Invoke("GoLose", 1f);
                        Debug.Log("GoLose1");
                    }
                }
            }
            else if (grid.oObjectType == OObjectType.OTypeTimer)
            {
                // A timer gives time back only while the game is playing. In any other status the
                // timer is just removed further down.
                if (CurGameStatus == GameStatus.game_playing)
                {
                    // The steps or seconds are given back at once, before the board settles and the
                    // game-over check runs; the display receives them when the enlarge tween finishes.
                    // For example, with levelStepOrTime 30, CurlevelStepOrTime 20 and zhaDanNum 5,
                    // the current value becomes 15 and the display receives 15.
                    CurlevelStepOrTime -= grid.zhaDanNum;
                    GameObject sc = GameObject.Find("TorS");
                    PlayEffect("default", "1", sc, mFab_TimeOrStep, null, OnClearActionSelf);

                    GameObject scObj = GameObject.Find("Spr_Background_time/lab_time");
                    // The 0.1 second enlarge leads into a 0.3 second shrink back to normal size,
                    // which starts in the finish callback.
                    TweenScale scale = TweenScale.Begin(scObj, 0.1f, new Vector3(1.3f, 1.3f, 1.3f));
                    scale.method = UITweener.Method.EaseInOut;

                    EventDelegate oDele = new EventDelegate(() =>
                    {
                        TweenScale.Begin(scObj, 0.3f, new Vector3(1, 1, 1)).method = UITweener.Method.EaseInOut;

                        Global.g_MainUI.GetwinBattle().GameStepUpdate(levelStepOrTime - CurlevelStepOrTime);

                    });
                    // With oneShot set, the callback is dropped after its first run, so the
                    // display update happens once per tween.
                    oDele.oneShot = true;
                    scale.AddOnFinished(oDele);
                }

            }
            else if (grid.oObjectType == OObjectType.OTypeBingKuai)
            {
                // Only stage-3 ice that was hit by a flying piece clears the object-layer piece in
                // its own cell, passing the same 0.3f used by every ClearOne call here.
                if (grid.bingKuaiIndex == 3)
                {

                    if (grid.mIsFlyDie)
                    {
                        ClearOne(mObjectLayerList[grid.rowInMap, grid.colInMap], 0.3f);

                    }
                }
            }
            else if (grid.oObjectType == OObjectType.OTypeWenHao)
            {
                Debug.Log("消除问号");
                _WenHao.WenHaoEffect(grid);
                

            }


            // ZhiBi and WenHao objects stay in the scene; every other type is deactivated and then
            // destroyed.
            if (grid != null && grid.oObjectType!=OObjectType.OTypeZhiBi && grid.oObjectType != OObjectType.OTypeWenHao)
            {
                // Leaving the layer now (OnDisable) lets the DownCheck below fill the cell.
                grid.gameObject.SetActive(false);
                GameObject.Destroy(grid.gameObject);

            }


        }
        else
        {
            // A touch item survives its animation and goes back to status 0, so it can be cleared
            // again.
            grid.mClearStaus = 0;
        }
        // These steps run for every completed piece, whether or not it was a touch item.
        mIsChange = true;
        grid.mIsFlyDie = false;
        DownCheck();
        CurClearNum--;
        // The flag is raised only by the completion that brings CurClearNum to exactly 0. For
        // example, after ClearTongSe sets it to 5, the fifth completion raises the flag.
        if (CurClearNum == 0)
        {
            mIsGameOverFlag = true;
        }
    }

    /// <summary>
    /// Runs at most once per game, because mIsGameEndStatus moves from 0 to 1 inside the guard. It
    /// sets the lose status, plays the sound and two defeat effects, and the second effect calls
    /// DoGameOver when it ends.
    /// </summary>
    private void GoLose()
    {
        if (mIsGameEndStatus == 0)
        {

            CurGameStatus = GameStatus.game_over_lose;
            PlaySound(mLoseSound, 1.0f, 1.0f);
            PlayEffect("victory_c", "defeat_e", gameObject, mFab_WinOrLose2, null, OnClearActionSelf);
            PlayEffect("victory_c", "defeat_e", gameObject, mFab_WinOrLose, DoGameOver, OnClearActionSelf);
            mIsGameEndStatus = 1;

            // Any earlier box is destroyed first, so after this call objBox refers to the single
            // new box under the main UI.
            if (objBox)
            {
                NGUITools.Destroy(objBox);
            }
            objBox = NGUITools.AddChild(Global.g_MainUI.gameObject, mFab_DaojuBox);
            // Depth 100000 puts the box above widgets with a lower depth in the same panel.
            objBox.GetComponent<UIWidget>().depth = 100000;
        }

    }
    //清理网格
    public void OnWangClear()
    {
        // Clears every net on the board. The game-over flag is raised only when at least one net
        // was found, so a board without nets leaves it unchanged.
        bool found = false;
        for (int rr = 0; rr < rowCount; rr++)
        {
            for (int cc = 0; cc < colCount; cc++)
            {
                if (mObjectLayerList[rr, cc] != null && mObjectLayerList[rr, cc].oObjectType == OObjectType.OTypeWangGe)
                {
                    found = true;
                    ClearOne(mObjectLayerList[rr, cc], 0.3f);
                }

            }
        }
        if (found)
        {
            mIsGameOverFlag = true;
        }
        

    }

    /// <summary>
    /// This returns true only on the call that first finds an OTypeSuoTou in column cc. That call
    /// sets bIsExistSuoTou, so later calls return false for every column until the flag is reset.
    /// An out-of-range column returns false.
    /// </summary>
    public bool IsLock(int cc)
    {
        if (bIsExistSuoTou)
        {
            return false;
        }

        if (cc < 0 || cc >= colCount)
        {
            return false;
        }
        bool found = false;
        for (int rr = 0; rr < rowCount; rr++)
        {
            if (mObjectLayerList[rr, cc] == null)
            {
                continue;
            }

            if (mObjectLayerList[rr, cc].oObjectType == OObjectType.OTypeSuoTou)
            {
                found = true;
                bIsExistSuoTou = true;
                break;
            }
        }
        return found;
    }
    /// <summary>
    /// Works like IsLock but keeps one flag per column in bIsExistStone. It returns true only on
    /// the first call that finds a ZhuanQiang in column cc, and the flag is cleared when a bomb in
    /// that column completes. The range check comes first because the flag array is indexed by cc.
    /// </summary>
    public bool IsStone(int cc)
    {
        if (cc < 0 || cc >= colCount)
        {
            return false;
        }
        if (bIsExistStone[cc])
        {
            return false;
        }
        bool found = false;
        for (int rr = 0; rr < rowCount; rr++)
        {
            if (mObjectLayerList[rr, cc] == null)
            {
                continue;
            }
            if (mObjectLayerList[rr, cc].oObjectType == OObjectType.OTypeZhuanQiang)
            {
                found = true;
                bIsExistStone[cc] = true;
                break;
            }

        }
        return found;

    }

    /// <summary>
    /// Opens a lock when a key sits at (rr, cc) directly under a lock at (rr-1, cc). It clears the
    /// key, any locks beside the upper cell and the upper lock itself, and returns whether this
    /// happened. rr must be at least 1 and both indices in range, since neither is checked before
    /// the array reads.
    /// </summary>
    public bool UnLock(int rr, int cc)
    {
        bool FlagUnLock = false;
        if (mObjectLayerList[rr, cc] == null || mObjectLayerList[rr - 1, cc] == null)
        {
            return FlagUnLock;
        }
        if (mObjectLayerList[rr, cc].oObjectType == OObjectType.OTypeYaoShi &&
            mObjectLayerList[rr - 1, cc].oObjectType == OObjectType.OTypeSuoTou)
        {
            ClearOne(mObjectLayerList[rr, cc], 0.3f);
            FlagUnLock = true;

        }

        if (FlagUnLock)
        {
            // Directions 5 and 1 are the codes CheckLine uses for the neighbours in the columns to
            // the left and right, so locks on either side of the upper cell clear with it. A side
            // cell off the board is skipped through IsIndexInvalid.
            GridPostion tmp = GridFromFx(mObjectLayerList[rr - 1, cc], 5);
            if (!IsIndexInvalid(tmp.row, tmp.col) && null != mObjectLayerList[tmp.row, tmp.col] &&
                mObjectLayerList[tmp.row, tmp.col].oObjectType == OObjectType.OTypeSuoTou)
            {
                ClearOne(mObjectLayerList[tmp.row, tmp.col], 0.3f);
            }

            tmp.SetNull();
            tmp = GridFromFx(mObjectLayerList[rr - 1, cc], 1);
            if (!IsIndexInvalid(tmp.row, tmp.col) && null != mObjectLayerList[tmp.row, tmp.col] &&
                mObjectLayerList[tmp.row, tmp.col].oObjectType == OObjectType.OTypeSuoTou)
            {
                ClearOne(mObjectLayerList[tmp.row, tmp.col], 0.3f);
            }


            ClearOne(mObjectLayerList[rr - 1, cc], 0.3f);
        }

        return FlagUnLock;
    }
    /// <summary>
    /// Counts, over all rows of column cc, the cells that have a background but no object. For
    /// example, a column with 7 background cells, 2 of them empty, returns 2.
    /// </summary>
    public int IsCheckIsKong(int rr,int cc)
    {
        int emptyCount = 0;
        for (int dd = 0; dd < rowCount; dd++)
        {
            if (mBgLayerList[dd, cc]!=null && mObjectLayerList[dd,cc]==null)
            {
                emptyCount++;
            }
        }
        return emptyCount;

    }
    //清理石板
    private void ClearShiBanExe(HGrid hg)
    {
        // A red or green slab clears at once. A blue one turns green and plays a small rock
        // effect, so blue takes two hits. Any other colour is left unchanged.
        if (hg.oColorType == OColorType.OColorRed)
        {
            ClearOne(hg,0.3f);
        }
        else if (hg.oColorType == OColorType.OColorBlue)
        {
            hg.oColorType = OColorType.OColorGreed;
            hg.UpdateForData();

            ShitouSmall2(hg.transform.localPosition, "rock_black Small2");
        }
        else if (hg.oColorType == OColorType.OColorGreed)
        {
            ClearOne(hg,0.3f);
        }
    }

    /// <summary>
    /// A linear scan that keeps tempList free of duplicates, since one slab can neighbour several
    /// cleared cells.
    /// </summary>
    private bool ClearShiBanIsExists(HGrid hg)
    {

        for (int kk = 0; kk < tempList.Count; kk++)
        {
            if (tempList[kk] == hg)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Applies one hit to each slab collected in tempList, unless a cell listed in mZhiBiFlyList
    /// still holds that slab. The list is emptied afterwards, so a skipped slab is hit only if it
    /// is collected again.
    /// </summary>
    public void ClearShiBan()
    {
        for (int i = 0; i < tempList.Count; i++)
        {
            // Both inner loops stop at the first fly-list cell whose current object is this slab.
            bool flying = false;
            for (int k = 0; k < mZhiBiFlyList.Count; k++)
            {
                for (int n = 0; n < mZhiBiFlyList[k].Count; n++)
                {
                    int row, col;
                    row = mZhiBiFlyList[k][n].row;
                    col = mZhiBiFlyList[k][n].col;
                    if (mObjectLayerList[row, col] == tempList[i])
                    {
                        flying = true;
                        break;
                    }

                }
                if (flying)
                {
                    break;
                }
            }
            //表示没有飞小片
            if (flying == false)
            {
                ClearShiBanExe(tempList[i]);
            }
        }
        tempList.Clear();
    }
    //判断是否存在 石板
    private bool IsStone(int rr, int cc)
    {
        // True only for a ShiKuai or ShiKuai2 with status 0, so slabs already being cleared are
        // not collected twice. This overload checks a single cell and is separate from the
        // per-column IsStone above.
        if (mObjectLayerList[rr, cc] != null)
        {
            if (mObjectLayerList[rr, cc].oObjectType == OObjectType.OTypeShiKuai ||
                        mObjectLayerList[rr, cc].oObjectType == OObjectType.OTypeShiKuai2)
            {
                if (mObjectLayerList[rr, cc].mClearStaus == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
    //石板
    public void ClearShiBan(int rr, int cc)
    {
        // Collects slabs among the six hex neighbours of (rr, cc) into tempList, for ClearShiBan()
        // to hit. In an even column the diagonal neighbours lie in row rr-1, and in an odd column
        // in row rr+1. For example, (3,2) checks (4,2), (2,2), (3,3), (3,1), (2,3) and (2,1),
        // while (3,1) checks (4,1), (2,1), (4,2), (4,0), (3,2) and (3,0).
        int row = rr, col = cc;

        if (cc % 2 == 0)
        {
            row = rr + 1; col = cc;
            // Only the changed index is range-checked; the other is the caller's own index and
            // must already be in range.
            if (row >= 0 && row < rowCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }

            }
            row = rr - 1; col = cc;
            if (row >= 0 && row < rowCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }

            }

            row = rr; col = cc + 1;
            if (col >= 0 && col < colCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }

            }
            row = rr; col = cc - 1;
            if (col >= 0 && col < colCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }
            }



            row = rr - 1; col = cc + 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }

            }

            row = rr - 1; col = cc - 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }

            }

        }
        else
        {
            row = rr + 1; col = cc;
            if (row >= 0 && row < rowCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }

            }

            row = rr - 1; col = cc;
            if (row >= 0 && row < rowCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }

            }

            row = rr + 1; col = cc + 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }

            }

            row = rr + 1; col = cc - 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }

            }

            row = rr; col = cc + 1;
            if (col >= 0 && col < colCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }

            }
            row = rr; col = cc - 1;
            if (col >= 0 && col < colCount)
            {
                if (IsStone(row, col) && !ClearShiBanIsExists(mObjectLayerList[row, col]))
                {
                    tempList.Add(mObjectLayerList[row, col]);
                }
            }

        }
    }
    //炸弹消除自身周围的网格
    public void ZhaDanBaoZha(int rr, int cc)
    {
        // Clears the same six parity-based neighbours as ClearShiBan(rr, cc). It skips empty
        // cells, pieces already clearing (status not 0), keys, locks and nets, so the blast leaves
        // those in place.
        int row = rr, col = cc;
        if (cc % 2 == 0)
        {
            row = rr + 1; col = cc;
            if (row >= 0 && row < rowCount)
            {

                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0 &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }
            }
            row = rr - 1; col = cc;
            if (row >= 0 && row < rowCount)
            {
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0 &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }

            }

            row = rr; col = cc + 1;
            if (col >= 0 && col < colCount)
            {
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0 &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }

            }
            row = rr; col = cc - 1;
            if (col >= 0 && col < colCount)
            {
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0 &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }

            }



            row = rr - 1; col = cc + 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount)
            {
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0&&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }

            }

            row = rr - 1; col = cc - 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount)
            {
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0 &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }

            }
        }
        else
        {
            row = rr + 1; col = cc;
            if (row >= 0 && row < rowCount)
            {
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0 &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }
            }

            row = rr - 1; col = cc;
            if (row >= 0 && row < rowCount)
            {
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0 &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }

            }

            row = rr + 1; col = cc + 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount)
            {
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0 &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }

            }

            row = rr + 1; col = cc - 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount)
            {
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0 &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }

            }

            row = rr; col = cc + 1;
            if (col >= 0 && col < colCount)
            {
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0 &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }

            }
            row = rr; col = cc - 1;
            if (col >= 0 && col < colCount)
            {
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].mClearStaus == 0 &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeSuoTou &&
                    mObjectLayerList[row, col].oObjectType != OObjectType.OTypeWangGe)
                {
                    ClearOne(mObjectLayerList[row, col], 0.3f);
                }

            }
        }
    }

    /// <summary>
    /// True when the piece now at (rr, cc) is already in mCheckLine. The chain uses this so that no
    /// piece is added twice.
    /// </summary>
    public bool CheckLineExists(int rr, int cc)
    {
        for (int i = 0; i < mCheckLine.Count; i++)
        {
            if (mObjectLayerList[rr, cc] == mCheckLine[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Accepts the piece at (nRowSrc, nColSrc) as the next chain link only if all of these hold: it
    /// is a YinBi, ZhiBi, LaoTou, ZhaDan, Timer or WenHao of colour tColorType; it is not yet in
    /// mCheckLine; IsZuDangForFX finds it reachable from (nInRow, nInCol) in direction nFx; and no
    /// ice lies over it in the second layer.
    /// </summary>
    private bool IsCheckLineFlag(OColorType tColorType, int nInRow, int nInCol, int nRowSrc, int nColSrc, int nFx)
    {
        if (mObjectLayerList[nRowSrc, nColSrc] != null)
        {
            if (mObjectLayerList[nRowSrc, nColSrc].oObjectType == OObjectType.OTypeYinBi ||
                mObjectLayerList[nRowSrc, nColSrc].oObjectType == OObjectType.OTypeZhiBi ||
                mObjectLayerList[nRowSrc, nColSrc].oObjectType == OObjectType.OTypeLaoTou ||
                mObjectLayerList[nRowSrc, nColSrc].oObjectType == OObjectType.OTypeZhaDan ||
                mObjectLayerList[nRowSrc, nColSrc].oObjectType == OObjectType.OTypeTimer ||
                mObjectLayerList[nRowSrc, nColSrc].oObjectType == OObjectType.OTypeWenHao)
            {
                if (!CheckLineExists(nRowSrc, nColSrc) && tColorType == mObjectLayerList[nRowSrc, nColSrc].oColorType &&
                    !IsZuDangForFX(nInRow, nInCol, nRowSrc, nColSrc, nFx)
                    && (mObjectLayer2List[nRowSrc, nColSrc] == null || (mObjectLayer2List[nRowSrc, nColSrc] != null 
                    && mObjectLayer2List[nRowSrc, nColSrc].oObjectType != OObjectType.OTypeBingKuai)))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Walks a path of matching neighbours, adding each one to mCheckLine and recursing from it,
    /// and returns true once the list holds three entries. It takes the first match in the fixed
    /// order 0, 3, 1, 5, 2, 4 and returns that branch's result without trying the others, so a dead
    /// end gives false even if another branch would succeed. The cell at (rr, cc) must hold a
    /// piece, since its colour is read first.
    /// </summary>
    public bool CheckLine(int rr, int cc)
    {
        // Recursion stays shallow because each step adds a distinct piece and this check stops the
        // walk at three.
        if (mCheckLine.Count >= 3)
        {
            return true;
        }
        int row = rr, col = cc;
        OColorType tColorType = mObjectLayerList[row, col].oColorType;
        // Direction 0 is always row rr+1 and direction 3 is always row rr-1. In an even column, 1
        // and 2 are (rr, cc+1) and (rr-1, cc+1), and 5 and 4 are (rr, cc-1) and (rr-1, cc-1). In
        // an odd column, 1 and 5 move to row rr+1, while 2 and 4 stay in row rr.
        if (cc % 2 == 0)
        {
            row = rr + 1; col = cc;
            if (row >= 0 && row < rowCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 0))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }

            row = rr - 1; col = cc;
            if (row >= 0 && row < rowCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 3))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }

            row = rr; col = cc + 1;
            if (col >= 0 && col < colCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 1))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }

            row = rr; col = cc - 1;
            if (col >= 0 && col < colCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 5))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }

            row = rr - 1; col = cc + 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 2))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }

            row = rr - 1; col = cc - 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 4))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }

        }
        else
        {
            row = rr + 1; col = cc;
            if (row >= 0 && row < rowCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 0))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }

            row = rr - 1; col = cc;
            if (row >= 0 && row < rowCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 3))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }

            row = rr + 1; col = cc + 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 1))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }

            row = rr + 1; col = cc - 1;
            if (row >= 0 && row < rowCount && col >= 0 && col < colCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 5))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }

            row = rr; col = cc + 1;
            if (col >= 0 && col < colCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 2))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }

            row = rr; col = cc - 1;
            if (col >= 0 && col < colCount && IsCheckLineFlag(tColorType, rr, cc, row, col, 4))
            {
                mCheckLine.Add(mObjectLayerList[row, col]);
                return CheckLine(row, col);
            }


        }
        return false;
    }

    /// <summary>
    /// Asks IsZuDangForFangXiang for both cells in the same direction. The move is allowed only
    /// when the source code is 0 or 1 and the destination code is 0 or 2. For example, source 1
    /// with destination 2 is open, while source 2, or destination 1, is blocked.
    /// </summary>
    private bool IsZuDangForFX(int rr,int cc,int rr1,int cc1,int fangxiang)
    {
        int srcZuDang = IsZuDangForFangXiang(rr, cc, fangxiang);
        int dstZuDang = IsZuDangForFangXiang(rr1, cc1, fangxiang);
        bool blocked = true;
        if (srcZuDang ==0 || srcZuDang ==1)
        {
            if (dstZuDang == 0 || dstZuDang == 2)
            {
                blocked = false;
            }
        }

        return blocked;
    }
    /// <summary>
    /// Clears every other same-coloured piece on the board that has a background, is not already
    /// clearing and has no ice over it, except keys, locks, both slab types, nets and ZhuanQiang.
    /// It then passes the count and the ZhiBi and LaoTou tallies to ValueCount. A wiped LaoTou that
    /// is not a touch item runs this wipe again when its own animation ends, which overwrites
    /// CurClearNum once more.
    /// </summary>
    public void ClearTongSe(HGrid grid, OColorType color)
    {
        int clearCount = 0;
        int zhibi = 0;
        int laotou = 0;
        for (int rr = 0; rr < rowCount; rr++)
        {
            for (int cc = 0; cc < colCount; cc++)
            {
                if (mBgLayerList[rr, cc] != null && mObjectLayerList[rr, cc] != null && grid != mObjectLayerList[rr, cc] && mObjectLayerList[rr, cc].mClearStaus == 0 &&
                    mObjectLayerList[rr, cc].oColorType == color && mObjectLayerList[rr, cc].oObjectType != OObjectType.OTypeYaoShi &&
                    mObjectLayerList[rr, cc].oObjectType != OObjectType.OTypeSuoTou && mObjectLayerList[rr, cc].oObjectType != OObjectType.OTypeShiKuai &&
                    mObjectLayerList[rr, cc].oObjectType != OObjectType.OTypeWangGe && mObjectLayerList[rr, cc].oObjectType != OObjectType.OTypeZhuanQiang
                    && mObjectLayerList[rr, cc].oObjectType != OObjectType.OTypeShiKuai2 && (mObjectLayer2List[rr, cc] == null || (mObjectLayer2List[rr, cc] != null
                    && mObjectLayer2List[rr, cc].oObjectType != OObjectType.OTypeBingKuai)))
                {
                    clearCount++;
                    if (mObjectLayerList[rr, cc].oObjectType == OObjectType.OTypeZhiBi)
                    {
                        zhibi++;
                    }
                    if (mObjectLayerList[rr, cc].oObjectType == OObjectType.OTypeLaoTou)
                    {
                        laotou++;
                    }
                    ClearOne(mObjectLayerList[rr, cc],0.3f);

                }
            }
        }


        // This overwrites, rather than adds to, CurClearNum: the wiped pieces and the LaoTou itself,
        // whose completion counts down next, so it reaches 0 and raises mIsGameOverFlag even when
        // nothing was wiped.
        CurClearNum = clearCount + 1;
        // CurClearNumTotal keeps the starting value while CurClearNum counts down as the
        // animations complete.
        CurClearNumTotal = CurClearNum;
        ValueCount(clearCount, zhibi, laotou, false);

    }
    /// <summary>
    /// This must run before a clear animation starts, because it increments mCurClearCount, which
    /// OnClearActionComplete decrements. Status 1 also excludes the grid from the bomb and
    /// same-colour scans.
    /// </summary>
    public void ClearOneStatus(HGrid grid)
    {
        // A null grid leaves every counter and flag unchanged.
        if (null == grid)
        {
            return;
        }
        // The slab check in IsStone(rr, cc) also skips status 1, so a slab that is already
        // clearing is not collected again.
        grid.mClearStaus = 1;
        mCurClearCount++;
        mIsClear = true;
    }



}
