/*
 * Clears single tiles on a hexagon map and drives automatic clearing and start-of-level item
 * effects. ClearOne plays the clear sound and hides most tiles. While the game is running it also
 * plays a background colour transition. It then sends each object type to OnClearActionComplete,
 * either as an effect callback or through a timer that calls OnClearActionComplete_Timer. A set of
 * scans over rowCount by colCount reads mBgLayerList, mObjectLayerList and mObjectLayer2List to
 * count unfinished backgrounds or find remaining obstacles. AutoClear refreshes mListZhiBi through
 * CheckZhiBi and hands over to FlyZhiBi, which either converts random tiles or works through the
 * first three listed ones, and TempCheckLine walks a chain of same-coloured neighbours into
 * mTempCheckLine, while item effects are taken one by one from the listXiaoGuo queue with a box
 * and shadow shown around them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HLHexagonMap : UIWidgetContainer
{
    #region 数据

    /// <summary>
    /// Runs in a fixed order: sound, ClearOneStatus, hiding, background effect, then the
    /// object-type branch that schedules completion, and last the extra YingBiSmall call for YinBi
    /// tiles.
    /// </summary>
    public void ClearOne(HGrid grid, float second = 0.3f)
    {
        // 消除一个
        if (null == grid)
        {
            // A null grid returns before any sound or effect, so nothing is scheduled for it.
            return;
        }
        // The sound plays for every non-null grid, whatever its type or background.
        PlaySound(mClearSound, 1.0f, 1.0f);

        // ClearOneStatus runs before the type checks below, which all read grid.oObjectType and
        // grid.oColorType.
        ClearOneStatus(grid);

        // Only WenHao, LaoTou, ZhiBi, YaoShi and Timer tiles stay active at this point. Every
        // other type, bombs and locks included, is hidden before its effect is played on the same
        // GameObject.
        if (grid.oObjectType == OObjectType.OTypeWenHao)
        {
            // 问号物体
        }
        else if (grid.oObjectType == OObjectType.OTypeLaoTou)
        {
            // 老头物体
        }
        else if (grid.oObjectType == OObjectType.OTypeZhiBi)
        {
            // 纸壁特殊处理
        }
        else if (grid.oObjectType == OObjectType.OTypeYaoShi)
        {
            // 钥匙特殊处理
        }
        else if (grid.oObjectType == OObjectType.OTypeTimer)
        {
            // 计时器特殊处理
        }
        else
        {
            if (null != grid)
            {
                grid.gameObject.SetActive(false);
            }
        }

        // The background cell at the tile's row and column is read without a null check, so every
        // cleared tile needs a matching entry in mBgLayerList.
        HGrid tempBg = mBgLayerList[grid.rowInMap, grid.colInMap];
        bool isNoColor = false; // 如果消除的类型是前景是石头、冰块、铁丝网这类东西不能还原颜色
        // Stone, second stone, net, lock and ice tiles set isNoColor, which suppresses every
        // background transition below. For example, clearing a stone on an OBackBlue cell plays no
        // blue2yellow effect.
        if (grid.oObjectType == OObjectType.OTypeShiKuai ||
            grid.oObjectType == OObjectType.OTypeWangGe ||
            grid.oObjectType == OObjectType.OTypeSuoTou ||
             grid.oObjectType == OObjectType.OTypeBingKuai ||
             grid.oObjectType == OObjectType.OTypeShiKuai2)
        {
            isNoColor = true;
        }
        // The background type picks the clip. OBackBlue1 plays blue2blue, OBackBlue plays
        // blue2yellow, OBackTrans with mTransType 0 plays jiaoti_blue2yellow and with mTransType 1
        // plays jiaoti_yellow2blue. An OBackYello cell, or a Trans cell with any other mTransType,
        // plays nothing.
        if (tempBg.oBackType == OBackType.OBackBlue1 && !isNoColor)
        {
            // Background effects play only while CurGameStatus is game_playing. In any other state
            // the object-type branch below still schedules completion.
            if (CurGameStatus == GameStatus.game_playing)
            {
                // Two layers are played for every background transition: the mFab_BeiBan2 one
                // carries no completion callback and only the mFab_BeiBan one is paired with it.
                // Neither passes OnClearActionComplete, so completion for these tiles comes from
                // the object-type branch further down.
                PlayEffect("blue2blue", "animation", grid.gameObject, mFab_BeiBan2, null, OnClearActionSelf);
                PlayEffect("blue2blue", "animation", grid.gameObject, mFab_BeiBan,
                     null, OnClearActionSelf);
            }
        }
        else if (tempBg.oBackType == OBackType.OBackBlue && !isNoColor)
        {
            if (CurGameStatus == GameStatus.game_playing)
            {
                PlayEffect("blue2yellow", "animation", grid.gameObject, mFab_BeiBan2, null, OnClearActionSelf);
                PlayEffect("blue2yellow", "animation", grid.gameObject, mFab_BeiBan,
                     null, OnClearActionSelf);
            }
        }
        else if (tempBg.oBackType == OBackType.OBackYello)
        {
        }
        else if (tempBg.oBackType == OBackType.OBackTrans && tempBg.mTransType == 0 && !isNoColor)
        {
            // mTransType 0 marks a transition cell that BgCount and IsBgComplete still count as
            // unfinished.
            if (CurGameStatus == GameStatus.game_playing)
            {
                PlayEffect("jiaoti_blue2yellow", "animation", grid.gameObject, mFab_BeiBan2, null, OnClearActionSelf);
                PlayEffect("jiaoti_blue2yellow", "animation", grid.gameObject, mFab_BeiBan,
                     null, OnClearActionSelf);
            }
        }
        else if (tempBg.oBackType == OBackType.OBackTrans && tempBg.mTransType == 1 && !isNoColor)
        {
            // mTransType 1 is the transition state that BgCount and IsBgComplete treat as
            // finished.
            if (CurGameStatus == GameStatus.game_playing)
            {
                PlayEffect("jiaoti_yellow2blue", "animation", grid.gameObject, mFab_BeiBan2, null, OnClearActionSelf);
                PlayEffect("jiaoti_yellow2blue", "animation", grid.gameObject, mFab_BeiBan,
                     null, OnClearActionSelf);
            }
        }

        // Every cleared tile should reach OnClearActionComplete exactly once. It gets there either
        // as the effect's completion callback or through a timer that calls
        // OnClearActionComplete_Timer. Adding a branch without one of these leaves the clear
        // unfinished.
        if (grid.oObjectType == OObjectType.OTypeZhaDan)
        {
            // Every bomb colour plays the same "blue" clip. A colour outside the four listed plays
            // nothing and never reaches OnClearActionComplete.
            if (grid.oColorType == OColorType.OColorRed)
            {
                PlayEffect("blue", "animation", grid.gameObject, mFab_ZD2,
                    OnClearActionComplete, OnClearActionSelf);
            }
            else if (grid.oColorType == OColorType.OColorBlue)
            {
                PlayEffect("blue", "animation", grid.gameObject, mFab_ZD2,
                    OnClearActionComplete, OnClearActionSelf);
            }
            else if (grid.oColorType == OColorType.OColorGreed)
            {
                PlayEffect("blue", "animation", grid.gameObject, mFab_ZD2,
                    OnClearActionComplete, OnClearActionSelf);
            }
            else if (grid.oColorType == OColorType.OColorYello)
            {
                PlayEffect("blue", "animation", grid.gameObject, mFab_ZD2,
                    OnClearActionComplete, OnClearActionSelf);
            }
        }
        else if (grid.oObjectType == OObjectType.OTypeWangGe)
        {
            // Net tiles complete through the callback of the single mFab_ZuDangWang effect.
            PlayEffect("default", "animation", grid.gameObject, mFab_ZuDangWang,
                  OnClearActionComplete, OnClearActionSelf);
        }
        else if (grid.oObjectType == OObjectType.OTypeYaoShi)
        {
            // Keys play no effect here and complete after a 0.01 second timer.
            mTimeManager.AddTimer(new Timer(0.01f, OnClearActionComplete_Timer, grid));
        }
        else if (grid.oObjectType == OObjectType.OTypeSuoTou)
        {
            // Locks play two layers, and only the mFab_Unlock layer carries OnClearActionComplete,
            // so the clear finishes once.
            PlayEffect("zuzai", "animation", grid.gameObject, mFab_Unlock2, null, OnClearActionSelf);
            PlayEffect("zuzai", "animation", grid.gameObject, mFab_Unlock,
                 OnClearActionComplete, OnClearActionSelf);
        }
        else if (grid.oObjectType == OObjectType.OTypeLaoTou)
        {
            // A LaoTou tile found in mTouchItem, compared by reference, skips its sound and
            // coloured effect and completes after a 0.1 second timer instead. A null mTouchItem
            // counts as not touched.
            bool isTouchItem = false;
            if (mTouchItem != null)
            {
                foreach (var item in mTouchItem)
                {
                    if (item == grid)
                    {
                        isTouchItem = true;
                        break;
                    }
                }
            }


            if (isTouchItem == false)
            {
                PlayLaoTouSound(grid.oObjectType, grid.oColorType, true);
                // The four colour checks are separate ifs, not else-ifs. A colour outside these
                // four plays nothing and never reaches OnClearActionComplete.
                if (grid.oColorType == OColorType.OColorRed)
                {
                    PlayEffect("green", "red", grid.gameObject, mFab_LaoTou2, null, OnClearActionSelf);
                    PlayEffect("green", "red", grid.gameObject, mFab_LaoTou,
                          OnClearActionComplete, OnClearActionSelf);
                }

                if (grid.oColorType == OColorType.OColorGreed)
                {
                    PlayEffect("green", "green", grid.gameObject, mFab_LaoTou2, null, OnClearActionSelf);
                    PlayEffect("green", "green", grid.gameObject, mFab_LaoTou,
                          OnClearActionComplete, OnClearActionSelf);
                }

                if (grid.oColorType == OColorType.OColorYello)
                {
                    PlayEffect("green", "yellow", grid.gameObject, mFab_LaoTou2, null, OnClearActionSelf);
                    PlayEffect("green", "yellow", grid.gameObject, mFab_LaoTou,
                          OnClearActionComplete, OnClearActionSelf);
                }

                if (grid.oColorType == OColorType.OColorBlue)
                {
                    PlayEffect("green", "blue", grid.gameObject, mFab_LaoTou2, null, OnClearActionSelf);
                    PlayEffect("green", "blue", grid.gameObject, mFab_LaoTou,
                          OnClearActionComplete, OnClearActionSelf);
                }
            }
            else
            {
                mTimeManager.AddTimer(new Timer(0.1f, OnClearActionComplete_Timer, grid));
            }
        }
        else if (grid.oObjectType == OObjectType.OTypeShiKuai)
        {
            // Stones complete after 0.1 seconds whatever their colour. Blue and green share one
            // pair of debris names, red uses another, and any other colour spawns no debris.
            mTimeManager.AddTimer(new Timer(0.1f, OnClearActionComplete_Timer, grid));


            if (grid.oColorType == OColorType.OColorBlue)
            {
                ShitouSmall(grid.transform.localPosition, "rock_black Small1", "rock_black Small2");
            }
            else if (grid.oColorType == OColorType.OColorGreed)
            {
                ShitouSmall(grid.transform.localPosition, "rock_black Small1", "rock_black Small2"); ;
            }
            else if (grid.oColorType == OColorType.OColorRed)
            {
                ShitouSmall(grid.transform.localPosition, "rock_hui Small1", "rock_hui Small2"); ;
            }
        }
        else if (grid.oObjectType == OObjectType.OTypeShiKuai2)
        {
            // Handled the same as OTypeShiKuai: a 0.1 second completion timer, plus debris picked
            // by colour at the tile's current local position.
            mTimeManager.AddTimer(new Timer(0.1f, OnClearActionComplete_Timer, grid));


            if (grid.oColorType == OColorType.OColorBlue)
            {
                ShitouSmall(grid.transform.localPosition, "rock_black Small1", "rock_black Small2");
            }
            else if (grid.oColorType == OColorType.OColorGreed)
            {
                ShitouSmall(grid.transform.localPosition, "rock_black Small1", "rock_black Small2"); ;
            }
            else if (grid.oColorType == OColorType.OColorRed)
            {
                ShitouSmall(grid.transform.localPosition, "rock_hui Small1", "rock_hui Small2"); ;
            }
        }
        else if (grid.oObjectType == OObjectType.OTypeZhiBi)
        {
            // ZhiBi tiles complete after 0.01 seconds with no effect played here.
            mTimeManager.AddTimer(new Timer(0.01f, OnClearActionComplete_Timer, grid));
        }
        else if (grid.oObjectType == OObjectType.OTypeTimer)
        {
            // Assigning transform.parent keeps the world position, so the localPosition values
            // read below are in mEffectPanel's space.
            grid.transform.parent = mEffectPanel.transform;
            grid.gameObject.layer = 9;
            // Turning the object off and on again runs its components' OnDisable and OnEnable
            // under the new parent.
            grid.gameObject.SetActive(false);
            grid.gameObject.SetActive(true);


            // First a 0.2 second hop of +1 on x and +10 on y, with z set to 0. For example, (100,
            // 50) moves to (101, 60).
            var tween = TweenPosition.Begin(grid.gameObject, 0.2f, new Vector3(grid.transform.localPosition.x + 1f, grid.transform.localPosition.y + 10f, 0));
            tween.method = UITweener.Method.EaseInOut;
            EventDelegate onfinish = new EventDelegate(() =>
            {
                // When the hop ends, the tile flies to the fixed point (-240, -404, 0) over 0.4
                // seconds.
                var tweenFly = TweenPosition.Begin(grid.gameObject, 0.4f, new Vector3(-240, -404, 0));
                tweenFly.method = UITweener.Method.EaseInOut;
                EventDelegate onFlyFinish = new EventDelegate(() =>
                {
                    // Completion is scheduled only after the fly ends, so a Timer tile finishes
                    // about 0.2 + 0.4 + 0.01 seconds after ClearOne.
                    grid.gameObject.SetActive(false);
                    mTimeManager.AddTimer(new Timer(0.01f, OnClearActionComplete_Timer, grid));
                });
                // TweenPosition.Begin reuses the TweenPosition already on the object. oneShot
                // keeps each finish handler from firing again when the next tween on that
                // component ends.
                onFlyFinish.oneShot = true;
                tweenFly.AddOnFinished(onFlyFinish);
                // The scale tween runs alongside the fly for the same 0.4 seconds, halving x and
                // y.
                TweenScale.Begin(grid.gameObject, 0.4f, new Vector3(0.5f, 0.5f, 0));
            });
            onfinish.oneShot = true;
            if (grid.oObjectType == OObjectType.OTypeTimer)
            {
                tween.AddOnFinished(onfinish);
            }
        }
        else if (grid.oObjectType == OObjectType.OTypeBingKuai)
        {
            // Ice runs its own effect through _BingKuai and completes after 0.1 seconds.
            _BingKuai.BingEffect(grid);

            mTimeManager.AddTimer(new Timer(0.1f, OnClearActionComplete_Timer, grid));
        }
        else
        {
            //默认
            mTimeManager.AddTimer(new Timer(0.4f, OnClearActionComplete_Timer, grid));
        }
        // YinBi is not in the branch chain above, so it completes through the default 0.4 second
        // timer and also gets YingBiSmall with its colour.
        if (grid.oObjectType == OObjectType.OTypeYinBi)
        {
            YingBiSmall(grid, grid.oColorType);
        }
    }
    #endregion

    #region 自动消除

    /// <summary>
    /// True when no background cell is left unfinished. Null and OBackYello cells are skipped,
    /// OBackTrans cells fail only while mTransType is 0, and any other type fails at once. It holds
    /// exactly when BgCount returns 0.
    /// </summary>
    public bool IsBgComplete()
    {
        for (int r = 0; r < rowCount; r++)
        {
            for (int c = 0; c < colCount; c++)
            {

                if (null != mBgLayerList[r, c] && mBgLayerList[r, c].oBackType != OBackType.OBackYello)
                {
                    if (mBgLayerList[r, c].oBackType == OBackType.OBackTrans)
                    {
                        if (mBgLayerList[r, c].mTransType == 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Scans the object layer row by row and stops at the first lock tile (OTypeSuoTou).
    /// </summary>
    public bool IsExistLock()
    {
        for (int r = 0; r < rowCount; r++)
        {
            for (int c = 0; c < colCount; c++)
            {

                if (null != mObjectLayerList[r, c] && mObjectLayerList[r, c].oObjectType == OObjectType.OTypeSuoTou)
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// 是否存在石块
    /// </summary>
    /// <returns></returns>
    public bool IsExistShiKuai()
    {
        // Both stone types count, and the scan stops at the first one found.
        for (int r = 0; r < rowCount; r++)
        {
            for (int c = 0; c < colCount; c++)
            {

                if (null != mObjectLayerList[r, c])
                {
                    if (mObjectLayerList[r, c].oObjectType == OObjectType.OTypeShiKuai || mObjectLayerList[r, c].oObjectType == OObjectType.OTypeShiKuai2)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Stops at the first OTypeZhuanQiang found in mObjectLayerList.
    /// </summary>
    public bool IsExistZhuanQiang()
    {
        for (int r = 0; r < rowCount; r++)
        {
            for (int c = 0; c < colCount; c++)
            {

                if (null != mObjectLayerList[r, c] && mObjectLayerList[r, c].oObjectType == OObjectType.OTypeZhuanQiang)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Stops at the first bomb found in mObjectLayerList.
    /// </summary>
    public bool IsExistZhaDan()
    {
        for (int r = 0; r < rowCount; r++)
        {
            for (int c = 0; c < colCount; c++)
            {

                if (null != mObjectLayerList[r, c] && mObjectLayerList[r, c].oObjectType == OObjectType.OTypeZhaDan)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Ice is looked up in mObjectLayer2List, unlike the other scans, which read mObjectLayerList.
    /// </summary>
    public bool IsExistBingKuai()
    {
        for (int r = 0; r < rowCount; r++)
        {
            for (int c = 0; c < colCount; c++)
            {

                if (null != mObjectLayer2List[r, c] && mObjectLayer2List[r, c].oObjectType == OObjectType.OTypeBingKuai)
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// 背景总数  刚开始用于记步数   消一个这个数量减一
    /// </summary>
    /// <returns></returns>
    public int BgCount()
    {
        // Uses the same rules as IsBgComplete. For example, 3 blue cells, 1 Trans cell with
        // mTransType 0, 1 Trans cell with mTransType 1 and 2 yellow cells give 4.
        int count = 0;
        for (int r = 0; r < rowCount; r++)
        {
            for (int c = 0; c < colCount; c++)
            {

                if (null != mBgLayerList[r, c] && mBgLayerList[r, c].oBackType != OBackType.OBackYello)
                {
                    if (mBgLayerList[r, c].oBackType == OBackType.OBackTrans)
                    {
                        if (mBgLayerList[r, c].mTransType == 0)
                        {
                            count++;
                        }
                    }
                    else
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// 智能清除步数
    /// </summary>
    /// <param name="step">需要消除指定个数模式（已经废除）</param>
    public bool AutoClear(int step)
    {
        // CheckZhiBi must run first because FlyZhiBi's no-step path reads mListZhiBi. While any
        // ZhiBi or LaoTou tile exists, step is replaced by 0, so existing tiles are handled and no
        // new ones are made.
        CheckZhiBi();
        if (mListZhiBi.Count > 0)
        {
            // Returns true when FlyZhiBi flew or cleared nothing, for example when the list is
            // empty and step is 0.
            return FlyZhiBi(0) == 0;
        }
        else
        {
            return FlyZhiBi(step) == 0;
        }
    }

    /// <summary>
    /// 找停止点的算法
    /// </summary>
    public bool TempCheckLineExists(int rr, int cc)
    {
        // Matches by reference, first against the current chain in mTempCheckLine and then against
        // every earlier chain in mAllCheckLine. A tile already in any chain is never added twice.
        for (int i = 0; i < mTempCheckLine.Count; i++)
        {
            if (mObjectLayerList[rr, cc] == mTempCheckLine[i])
            {
                return true;
            }
        }
        for (int k = 0; k < mAllCheckLine.Count; k++)
        {
            for (int i = 0; i < mAllCheckLine[k].Count; i++)
            {
                if (mObjectLayerList[rr, cc] == mAllCheckLine[k][i])
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Builds one path, not a flood fill: it appends the first matching neighbour to mTempCheckLine
    /// and recurses from it. A neighbour matches when it is a YinBi, ZhiBi or LaoTou with the
    /// starting tile's colour and is not yet in any chain. Every path ends in return false, so the
    /// collected chain is the useful result. The starting cell must hold an object, since its
    /// colour is read without a null check.
    /// </summary>
    public bool TempCheckLine(int rr, int cc)
    {
        int tor = rr;
        int toc = cc;
        OColorType ColorType = mObjectLayerList[tor, toc].oColorType; // 自己的颜色

        // 当前物体是第二排需要进入
        if (toc % 2 == 0)
        {
            //上
            tor = rr + 1; toc = cc;
            // Even columns check the same column at rows rr+1 and rr-1, then row rr at columns
            // cc+1 and cc-1, then the diagonals in row rr-1. From (2, 4) the order is (3,4),
            // (1,4), (2,5), (2,3), (1,5), (1,3).
            if (tor >= 0 && tor < rowCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    // The Exists check comes before recursion, and this is what stops the walk
                    // from looping back over tiles it has already collected.
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }

            // 下
            tor = rr - 1; toc = cc;
            if (tor >= 0 && tor < rowCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }

            //左
            tor = rr; toc = cc + 1;
            // Same-row neighbours only need the column checked, because rr is already a valid row.
            if (toc >= 0 && toc < colCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }

            //右
            tor = rr; toc = cc - 1;
            if (toc >= 0 && toc < colCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }

            //左上
            tor = rr - 1; toc = cc + 1;
            if (tor >= 0 && tor < rowCount && toc >= 0 && toc < colCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }

            //右下
            tor = rr - 1; toc = cc - 1;
            if (tor >= 0 && tor < rowCount && toc >= 0 && toc < colCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }
        }
        else
        {
            // 上
            tor = rr + 1; toc = cc;
            // Odd columns take their diagonals from row rr+1 instead. From (2, 3) the order is
            // (3,3), (1,3), (3,4), (3,2), (2,4), (2,2).
            if (tor >= 0 && tor < rowCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }

            // 下
            tor = rr - 1; toc = cc;
            if (tor >= 0 && tor < rowCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }

            // 左上
            tor = rr + 1; toc = cc + 1;
            if (tor >= 0 && tor < rowCount && toc >= 0 && toc < colCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }

            // 右上
            tor = rr + 1; toc = cc - 1;
            if (tor >= 0 && tor < rowCount && toc >= 0 && toc < colCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }

            //左
            tor = rr; toc = cc + 1;
            if (toc >= 0 && toc < colCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }

            //右
            tor = rr; toc = cc - 1;
            if (toc >= 0 && toc < colCount && mObjectLayerList[tor, toc] != null)
            {
                if (mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeYinBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeZhiBi
                    || mObjectLayerList[tor, toc].oObjectType == OObjectType.OTypeLaoTou)
                {
                    if (!TempCheckLineExists(tor, toc) && ColorType == mObjectLayerList[tor, toc].oColorType)
                    {
                        mTempCheckLine.Add(mObjectLayerList[tor, toc]);
                        return TempCheckLine(tor, toc);
                    }
                }
            }
        }
        // Reached when no neighbour qualifies, which ends the chain.
        return false;
    }
    /// <summary>
    /// 检查纸壁 写在 推送用
    /// </summary>
    public void CheckZhiBi()
    {
        // Replaces mListZhiBi with a fresh list on every call, filled in row-major order with
        // every ZhiBi and LaoTou tile. FlyZhiBi(0) later acts only on the first three entries.
        mListZhiBi = new List<HGrid>();
        for (int r = 0; r < rowCount; r++)
        {
            for (int c = 0; c < colCount; c++)
            {

                if (null != mObjectLayerList[r, c])
                {
                    if (mObjectLayerList[r, c].oObjectType == OObjectType.OTypeZhiBi || mObjectLayerList[r, c].oObjectType == OObjectType.OTypeLaoTou)
                    {
                        mListZhiBi.Add(mObjectLayerList[r, c]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 纸壁 封装
    /// </summary>
    /// <param name="step"></param>
    /// <returns></returns>
    public int FlyZhiBi(int step)
    {
        // With step above 0 it converts up to three random tiles into ZhiBi and flies them.
        // Otherwise it handles the first three entries of mListZhiBi. The return value counts the
        // tiles that flew or were cleared.
        int count = 0;
        // 需要制造步数
        if (step > 0)
        {
            // At most min(step, 3) tiles are made. Step 5 makes three and leaves step at 2, and
            // step 2 makes two and skips the third pass.
            for (int i = 0; i < 3; i++)
            {
                // 制造纸壁
                if (step > 0)
                {
                    // 循环 直到 找到 非纸壁的 物体即制造
                    int r = 0;
                    int c = 0;
                    while (true)
                    {
                        // Integer Random.Range excludes its upper bound, so rows and columns 0 to
                        // 6 are tried. The loop repeats until it lands on a non-null tile that is
                        // not already ZhiBi, so such a tile must exist in that range.
                        r = UnityEngine.Random.Range(0, 7);
                        c = UnityEngine.Random.Range(0, 7);
                        if (mObjectLayerList[r, c] != null && mObjectLayerList[r, c].oObjectType != OObjectType.OTypeZhiBi)
                        {
                            mObjectLayerList[r, c].oObjectType = OObjectType.OTypeZhiBi;
                            // Integer Random.Range gives an mZhiBiIndex from 10 to 14.
                            mObjectLayerList[r, c].mZhiBiIndex = UnityEngine.Random.Range(10, 15);
                            mObjectLayerList[r, c].UpdateForData();
                            break;
                        }
                    }
                    // The tile was just made ZhiBi, so this only filters out tiles whose
                    // mClearStaus is 2.
                    if (mObjectLayerList[r, c].oObjectType == OObjectType.OTypeZhiBi && mObjectLayerList[r, c].mClearStaus != 2)
                    {
                        count++;
                        DataObject tempDataObj = (DataObject)mObjectLayerList[r, c].mConfig;
                        // The fly index comes from mConfig cast to DataObject, and the cast throws
                        // if mConfig is another type.
                        ZhiBiFlyFromFangXiang(mObjectLayerList[r, c], tempDataObj.mZhiBiIndex);
                    }
                    // step drops by one for each tile made, even when that tile did not fly.
                    step--;
                }
            }
            // Steps are charged once for the whole batch, with count holding only the tiles that
            // actually flew.
            CostStepOne(2, count);
             
        }
        else
        {
            // 不需要制造纸壁  直接 处理
            for (int i = 0; i < 3; i++)
            {
                // Only indices 0 to 2 are looked at, so with five listed tiles the last two wait
                // for a later call.
                if (i < mListZhiBi.Count)
                {
                    // ZhiBi tiles with mClearStaus 2 are skipped, as are LaoTou tiles with any
                    // mClearStaus other than 0. Skipped tiles do not add to count.
                    if (mListZhiBi[i].oObjectType == OObjectType.OTypeZhiBi && mListZhiBi[i].mClearStaus != 2)
                    {
                        count++;
                        DataObject tempDataObj = (DataObject)mListZhiBi[i].mConfig;
                        ZhiBiFlyFromFangXiang(mListZhiBi[i], tempDataObj.mZhiBiIndex);
                    }
                    if (mListZhiBi[i].oObjectType == OObjectType.OTypeLaoTou && mListZhiBi[i].mClearStaus == 0)
                    {
                        count++;
                        // LaoTou tiles are cleared directly through ClearOne, which plays their
                        // sound and schedules their completion.
                        ClearOne(mListZhiBi[i], 0.3f);
                    }
                }
            }
        }
        return count;
    }


    #endregion

    #region 物品效果

    /// <summary>
    /// 游戏开始时道具效果
    /// </summary>
    public void InitItemXiaoGuo()
    {
        // Rebuilds the queue from scratch. Items 10003, 10004 and 10001 are enqueued in that fixed
        // order, each only if Global reports a using count above 0.
        listXiaoGuo.Clear();

        //本关中使用的道具
        int usingNum = 0;
        usingNum = Global.GetUsingItemNum(10003);
        if (usingNum > 0)
        {
            listXiaoGuo.Enqueue("item_" + 10003);
        }

        usingNum = Global.GetUsingItemNum(10004);
        if (usingNum > 0)
        {
            listXiaoGuo.Enqueue("item_" + 10004);
        }

        usingNum = Global.GetUsingItemNum(10001);
        if (usingNum > 0)
        {
            listXiaoGuo.Enqueue("item_" + 10001);
        }



        // The box and shadow are created only when there are effects to show. Any left from an
        // earlier call are destroyed first, so only one of each exists, and both sit at depth
        // 100000.
        if (listXiaoGuo.Count > 0)
        {
            if (objBox != null)
                NGUITools.Destroy(objBox);
            objBox = NGUITools.AddChild(gameObject, mFab_DaojuBox);
            objBox.GetComponent<UIWidget>().depth = 100000;

            if (objShadow != null)
                NGUITools.Destroy(objShadow);

            objShadow = NGUITools.AddChild(gameObject, mFab_DaojuShadow);
            objShadow.GetComponent<UIWidget>().depth = 100000;

            DoItemXiaoGuoEffect();

            // Set after the first effect starts. Later effects are chained through
            // OnXiaoGuoActionComplete and DoItemXiaoGuo.
            isXiaoGuoRuning = true;
        }
    }

    /// <summary>
    /// 执行道具效果
    /// </summary>
    public void DoItemXiaoGuoEffect()
    {
        // An empty queue ends the sequence and removes the box and shadow created by
        // InitItemXiaoGuo.
        if (listXiaoGuo.Count <= 0)
        {
            NGUITools.Destroy(objBox);
            NGUITools.Destroy(objShadow);
            return;
        }

        // The dequeued string is used as the effect name for both layers.
        string name = listXiaoGuo.Dequeue();

        // Only the mFab_Daoju layer carries OnXiaoGuoActionComplete, so each item's effect moves
        // the sequence on once.
        PlayEffect(name, "animation", this.gameObject, mFab_Daoju,
          OnXiaoGuoActionComplete, OnClearActionSelf);

        PlayEffect(name, "animation", this.gameObject, mFab_Daoju2, null, OnClearActionSelf);


        // The shadow is shown for each effect and hidden again in OnXiaoGuoActionComplete.
        objShadow.SetActive(true);
    }

    void OnXiaoGuoActionComplete(GameObject curobj, GameObject aniobj)
    {
        // aniobj must carry AnimaitionEffectEvent. Its skname supplies the name that is passed on,
        // because the queue entry has already been dequeued.
        AnimaitionEffectEvent tempevent = aniobj.GetComponent<AnimaitionEffectEvent>();

        string name = tempevent.skname;

        DoItemXiaoGuo(name);
        objShadow.SetActive(false);
    }
    #endregion


}
