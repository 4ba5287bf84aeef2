/*
 * Runs the board's item effects, direction helpers and visual effects. DoItemXiaoGuo changes coin
 * cells for an item and starts paired PlayEffect animations. Their end callbacks,
 * OnClearXiaoGuoActionSelf, count zhibicount down and call DoItemXiaoGuoEffect once it reaches
 * zero, so the next effect waits for every animation. FxFromGrid and GridFromFx convert between a
 * neighbouring cell and a gMask direction on the column-staggered hex grid, and DrawLineAdd uses
 * them to draw or stretch touch-line segments. Rock fragments go into MyEffectList, which
 * UpdateForEffect sweeps about once a second and OnDisable empties.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class HLHexagonMap : UIWidgetContainer
{
    public enum LayerType
    {
        EdgeLayer 	= 0,                              // 边缘背景      
        BgLayer      = 1,                           // 背景层，除掉有消除方块的地方，其他地方是背景    
        
        ObjectLayer = 2,                              //动态道具层 //通常的方块层，    
        ObstacleLayer = 3,//障碍层                 //固定障碍层   


        ObjectLayer2 = 4,  //动态道具层，覆盖在障碍层上，//洛克档等情况
    }

    /// <summary>
    /// Chooses the effect by skname: item_10003 turns one coin into LaoTou, item_10004 turns up to
    /// three coins into ZhiBi, and item_10001 queues top-colour coins for a colour change. Any
    /// other skname does nothing and starts no follow-up effect.
    /// </summary>
    public void DoItemXiaoGuo(string skname)
    {
        // The coins inside the player grids within rows and columns 0..6: the cells 10003 and
        // 10004 draw from.
        int free = 0;
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (mObjectLayerList[i, j] != null && mObjectLayerList[i, j].oObjectType == OObjectType.OTypeYinBi && IsInPlayerGrids(i, j))
                {
                    free++;
                }
            }
        }
        if (skname == "item_10003")
	    {
		    int row = 0;
            int col = 0;
            // With a coin to draw, only a hit leaves this loop, so the loop keeps drawing until it
            // finds a YinBi cell inside the player grids.
            while (free > 0)
            {
                 row = UnityEngine.Random.Range(0, 7);
                 col = UnityEngine.Random.Range(0, 7);
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row,col].oObjectType == OObjectType.OTypeYinBi)
                {
                    if (!IsInPlayerGrids(row, col))
                    {
                        continue;
                    }
                    // The cell's type changes first, and UpdateForData refreshes its look before
                    // the animation plays on it.
                    mObjectLayerList[row, col].oObjectType = OObjectType.OTypeLaoTou;
				          mObjectLayerList[row,col].UpdateForData();

                    HGrid grid = mObjectLayerList[row,col];
                    grid.GetComponent<UIWidget>().depth = -1;
                    // Both effects below count this down, so the next item effect runs once.
                    zhibicount = 2;

				    //默认的特效
                    PlayEffect("default", "animation", grid.gameObject, mFab_LineItem_Shan2,null, new Global.AnimationCallBack(OnClearXiaoGuoActionSelf), 0, 0, true);

				    //元宝的特效
                    PlayEffect(getSkinName(grid,true), "animation", grid.gameObject, mFab_LineItem_Shan,null, new Global.AnimationCallBack(OnClearXiaoGuoActionSelf), 0, 0, true);
					objShadow.SetActive(true);
                    break;
                }
            }
            // With no coin to draw, nothing counts down and the next item effect runs at once.
            if (free == 0)
            {
                DoItemXiaoGuoEffect();
            }
	    }
	    else if (skname == "item_10004")
	    {
		    int row = 0;
            int col = 0;
            // Holds the grids already converted so that a later draw cannot pick the same cell
            // twice. Empty slots are null and never equal a non-null cell.
            HGrid[] picked = new HGrid[3];
            // Both effects of each pick call OnClearXiaoGuoActionSelf, which counts this down and
            // runs DoItemXiaoGuoEffect when it reaches zero. Fewer than three coins are all picked.
            zhibicount = 2 * Mathf.Min(3, free);
            int pickCount = 0;
		    while (pickCount < 3 && pickCount < free)
            {
                row = UnityEngine.Random.Range(0, 7);
                col = UnityEngine.Random.Range(0, 7);
                if (mObjectLayerList[row, col] != null && mObjectLayerList[row, col].oObjectType == OObjectType.OTypeYinBi && picked[0]!= mObjectLayerList[row, col] && picked[1] != mObjectLayerList[row, col] && picked[2] != mObjectLayerList[row, col])
                {
                    if (!IsInPlayerGrids(row, col))
                    {
                        continue;
                    }
                    mObjectLayerList[row, col].oObjectType = OObjectType.OTypeZhiBi;
                    // Random.Range with ints excludes the upper bound, so the index is 10 to 14.
                    mObjectLayerList[row, col].mZhiBiIndex = UnityEngine.Random.Range(10, 15);
                    mObjectLayerList[row,col].UpdateForData();

                    HGrid grid = mObjectLayerList[row,col];
                    grid.GetComponent<UIWidget>().depth = -1;

                    //默认的特效
                    PlayEffect("default", "animation", grid.gameObject, mFab_LineItem_Shan2,null, new Global.AnimationCallBack(OnClearXiaoGuoActionSelf), 0, 0, true);

                    //元宝的特效
                    PlayEffect(getSkinName(grid,true), "animation", grid.gameObject, mFab_LineItem_Shan,null, new Global.AnimationCallBack(OnClearXiaoGuoActionSelf), 0, 0, true);
                    
                    objShadow.SetActive(true);
                    picked[pickCount++] = grid;
                }
            }
            // With no coin, zhibicount was set to 0 above and no animation will call back, so the
            // next effect starts here.
            if (free == 0)
            {
                DoItemXiaoGuoEffect();
            }
	    }
        else if (skname == "item_10001")
        {
            // The target colour is one below maxColor. For example, a maxColor with value 4 gives
            // colour 3.
            int minColor = (int)maxColor-1;
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    if (mObjectLayerList[i, j] != null)
                    {
                        if ((mObjectLayerList[i, j].oObjectType == OObjectType.OTypeYinBi || mObjectLayerList[i, j].oObjectType == OObjectType.OTypeZhiBi || mObjectLayerList[i, j].oObjectType == OObjectType.OTypeLaoTou)
                            && mObjectLayerList[i,j].oColorType == maxColor)
                        {
                            if (!IsInPlayerGrids(i, j))
                            {
                                continue;
                            }
                            // Only oColorType1 is set, and the cell is queued in mXuanZhuanList.
                            // The cell's current oColorType is not changed here.
                            mObjectLayerList[i,j].oColorType1 = (OColorType)minColor;
                            mXuanZhuanList.Add(mObjectLayerList[i,j]);
                        }
                    }
                }
            }
            // An empty queue means no cell will finish a colour change, so nothing else would
            // start the next effect.
            if (mXuanZhuanList.Count == 0)
            {
                DoItemXiaoGuoEffect();
            }
        }
    }

    /// <summary>
    /// End callback for the item animations. If zhibicount is positive, the call counts down and
    /// triggers DoItemXiaoGuoEffect on reaching zero. If it is already zero, every call triggers
    /// it. For example, item_10004 with two coins sets 4, and only the fourth finished animation
    /// starts the next effect.
    /// </summary>
    public void OnClearXiaoGuoActionSelf(GameObject curobj, GameObject aniobj)
    {
        if (curobj != null)
        {
            UIWidget uiw = curobj.GetComponent<UIWidget>();
            if (uiw != null)
            {
                // A depth of -1 marks a cell DoItemXiaoGuo raised for its animation, and 2 puts it
                // back. Other depths are left alone.
                if (uiw.depth == -1)
                {
                    uiw.depth = 2;
                }
            }
        }
        if (aniobj)
        {
            Destroy(aniobj);
        }
        if (zhibicount > 0)
        {
            zhibicount--;
            if (zhibicount <= 0)
            {
                DoItemXiaoGuoEffect();
            }
        }
        else
        {
            DoItemXiaoGuoEffect();
        }
	    
    }

    /// <summary>
    /// Starts the item's effect chain, then adds a 1.5 timer that sets mIsGameOverFlag and clears
    /// winBattle.IsUseing when it fires.
    /// </summary>
    public void ItemFunction(int itemId,int num)
    {
        _ItemFunction.InitItemXiaoGuo(itemId, num);
        mTimeManager.AddTimer(new Timer(1.5f, delegate(Timer t, UnityEngine.Object obj)
        {
            mIsGameOverFlag = true;

            winBattle.IsUseing = false;
        }, null));
    }
    /// <summary>
    /// Returns the gMask direction from grid to the adjacent cell (iRow, iCol), or 0 if that cell
    /// is not one of its six neighbours. For example, for a grid in row 2, column 4, the cell in
    /// row 1, column 5 gives top_right.
    /// </summary>
    public int FxFromGrid(HGrid grid,int iRow, int iCol)
    {
        int fx = 0;
        // Columns are staggered by parity, so the row offset of a diagonal neighbour depends on
        // whether the column is even or odd. From an odd column 3, row 2, the top_right neighbour
        // is row 2, column 4.
        if (grid.colInMap % 2 == 0)
        {
            if ((grid.rowInMap + 1 == iRow) && (grid.colInMap == iCol))
            {
                fx = (int)gMask.bottom;
            }
            else if ((grid.rowInMap - 1 == iRow) && (grid.colInMap == iCol))
            {
                fx = (int)gMask.top;
            }
            else if ((grid.rowInMap == iRow) && (grid.colInMap + 1 == iCol))
            {
                fx = (int)gMask.bottom_right;
            }
            else if ((grid.rowInMap == iRow) && (grid.colInMap - 1 == iCol))
            {
                fx = (int)gMask.top_left;
            }
            else if ((grid.rowInMap - 1 == iRow) && (grid.colInMap + 1 == iCol))
            {
                fx = (int)gMask.top_right;
            }
            else if ((grid.rowInMap - 1 == iRow) && (grid.colInMap - 1 == iCol))
            {
                fx = (int)gMask.bottom_left;
            }
        }
        else
        {
            if ((grid.rowInMap + 1 == iRow) && (grid.colInMap == iCol))
            {
                fx = (int)gMask.bottom;
            }
            else if ((grid.rowInMap - 1 == iRow) && (grid.colInMap == iCol))
            {
                fx = (int)gMask.top;
            }
            else if ((grid.rowInMap + 1 == iRow) && (grid.colInMap + 1 == iCol))
            {
                fx = (int)gMask.bottom_right;
            }
            else if ((grid.rowInMap + 1 == iRow) && (grid.colInMap - 1 == iCol))
            {
                fx = (int)gMask.top_left;
            }
            else if ((grid.rowInMap == iRow) && (grid.colInMap + 1 == iCol))
            {
                fx = (int)gMask.top_right;
            }
            else if ((grid.rowInMap == iRow) && (grid.colInMap - 1 == iCol))
            {
                fx = (int)gMask.bottom_left;
            }
        }
        return fx;
    }
    /// <summary>
    /// The inverse of FxFromGrid. It gives the neighbour's row and column for a gMask direction,
    /// using the same parity rules, and each direction matches FxFromGrid's branch for it.
    /// </summary>
    public GridPostion GridFromFx(HGrid grid, int fangxiang)
    {
        int iRow = -1;
        int iCol = -1;

        if (grid.colInMap % 2 == 0)
        {
            if (fangxiang == (int)gMask.bottom)
            {
                iRow = grid.rowInMap + 1;
                iCol = grid.colInMap;
            }
            else if (fangxiang == (int)gMask.top)
            {
                iRow = grid.rowInMap - 1;
                iCol = grid.colInMap;
            }
            else if (fangxiang == (int)gMask.bottom_right)
            {
                iRow = grid.rowInMap;
                iCol = grid.colInMap + 1;
            }
            else if (fangxiang == (int)gMask.top_left)
            {
                iRow = grid.rowInMap;
                iCol = grid.colInMap - 1;
            }
            else if (fangxiang == (int)gMask.top_right)
            {
                iRow = grid.rowInMap - 1;
                iCol = grid.colInMap + 1;
            }
            else if (fangxiang == (int)gMask.bottom_left)
            {
                iRow = grid.rowInMap - 1;
                iCol = grid.colInMap - 1;
            }
        }
        else
        {
            if (fangxiang == (int)gMask.bottom)
            {
                iRow = grid.rowInMap + 1;
                iCol = grid.colInMap;
            }
            else if (fangxiang == (int)gMask.top)
            {
                iRow = grid.rowInMap - 1;
                iCol = grid.colInMap;
            }
            else if (fangxiang == (int)gMask.bottom_right)
            {
                iRow = grid.rowInMap + 1;
                iCol = grid.colInMap + 1;
            }
            else if (fangxiang == (int)gMask.top_left)
            {
                iRow = grid.rowInMap + 1;
                iCol = grid.colInMap - 1;
            }
            else if (fangxiang == (int)gMask.top_right)
            {
                iRow = grid.rowInMap;
                iCol = grid.colInMap + 1;
            }
            else if (fangxiang == (int)gMask.bottom_left)
            {
                iRow = grid.rowInMap;
                iCol = grid.colInMap - 1;
            }
        }

        // An unknown direction leaves both the row and the column at -1.
        return GridPostion.get().init(iRow, iCol, -1);
    }
    /// <summary>
    /// Adds to the touch line's drawing for the step from grid toward (iRow, iCol). A new segment
    /// starts at grid's position when there is no earlier entry or the path turns. When the path
    /// keeps going straight, an earlier segment is lengthened instead.
    /// </summary>
    public void DrawLineAdd(HGrid grid, int iRow, int iCol)
    {
        // The entry two from the end of mTouchLine is compared with grid. With fewer than two
        // entries there is nothing to continue, so a fresh segment is made.
        int prevIndex = mTouchLine.Count - 2;
        if (prevIndex < 0)
        {
            mFabLine.name = "Line_" + iRow + "x" + iCol;
            grid.mLine = NGUITools.AddChild(mGridPanel, mFabLine);
            grid.mLine.transform.localPosition = grid.transform.localPosition;
        }
        else
        {
            HGrid prev = mTouchLine[prevIndex];
            int prevFX = FxFromGrid(prev, grid.rowInMap, grid.colInMap);
            int curFX = FxFromGrid(grid, iRow, iCol);
            // The same direction into grid and out of it means the line runs straight through
            // grid, so no new segment is spawned.
            if (prevFX == curFX)
            {
                if (prev.mLine != null)
                {
                    // 50 * 1.86 truncates to 93, added to the sprite height for each straight
                    // step.
                    prev.mLine.GetComponentInChildren<UISprite>().height += (int)(50 * 1.86); 
                }
                else
                {
                    // When prev has no segment of its own, the search walks back through earlier
                    // entries to the nearest one that has a segment, and stretches that one.
                    int i = mTouchLine.Count - 2;
                    while (i >= 0)
                    {
                        i--;
                        prev = mTouchLine[i];
                        if (prev.mLine != null)
                        {
                                prev.mLine.GetComponentInChildren<UISprite>().height += (int)(50 * 1.86); 
                            break;
                        }
                    }
                }
            }
            else
            {
                mFabLine.name = "Line_" + iRow + "x" + iCol;
                grid.mLine = NGUITools.AddChild(mGridPanel, mFabLine);
                grid.mLine.transform.localPosition = grid.transform.localPosition;
            }
        }
    }

    /// <summary>
    /// Adds step to the used counter only when olt matches the level type: 0 or 2 for a step level,
    /// 1 or 2 for a time level. Any other level type adds nothing.
    /// </summary>
    public void CostStepOne(int olt, int step = 1)//OLT=0(步)1(秒)2(都有)
    {
        switch (levelType) 
		{
		case OLevelType.StepLevel:
			//设置剩余步数
			if(olt==0 || olt==2){
				CurlevelStepOrTime+=step;
			}
			break;
		case OLevelType.TimeLevel:
			//设置剩余时间
			if(olt==1 || olt==2){
				CurlevelStepOrTime+=step;
			}
			break;
		default:
			break;
		}

        // The remaining amount is shown only while it is not negative. For example, a limit of 20
        // with 19 used becomes 20 used and shows 0. A further call gives -1 and leaves the display
        // unchanged.
        if (levelStepOrTime - CurlevelStepOrTime >= 0)
        {
            Global.g_MainUI.GetwinBattle().GameStepUpdate(levelStepOrTime - CurlevelStepOrTime);
        }
    }

    /// <summary>
    /// End callback that restores a raised cell's depth and destroys the finished animation,
    /// without touching zhibicount.
    /// </summary>
    public void OnClearActionSelf(GameObject curobj, GameObject aniobj)
    {
        if (curobj != null)
        {
            UIWidget uiw = curobj.GetComponent<UIWidget>();
            if (uiw != null)
            {
                if (uiw.depth == -1)
                {
                    uiw.depth = 2;
                }
            }
        }
        if (aniobj)
        {
            Destroy(aniobj);
        }
    }

    /// <summary>
    /// Spawns fab under mEffectPanel at who's local position plus the offsets, configures its
    /// animation and attaches the callbacks, then returns the new object. Callers in this class
    /// pass their handler as endback.
    /// </summary>
    public GameObject PlayEffect(string skiname, string aniname, GameObject who, GameObject fab, Global.AnimationCallBack callback = null, Global.AnimationCallBack endback =null, float offsetX = 0,float offsetY = 0,bool isloop = false,bool loop = false)
    {
        // The key joins every argument into one string, and its hash is stored as mid on the
        // component. Identical arguments give the same mid.
        string effectKey = skiname + aniname + who + fab + (null != callback ? callback.Method.Name : string.Empty) + (null != endback ? endback.Method.Name : string.Empty) + offsetX + offsetY + isloop + loop;
        int mid = effectKey.GetHashCode();

        int cid = 0;
        GameObject fabObj = null;
        fabObj = NGUITools.AddChild(mEffectPanel, fab);

        // The prefab must carry AnimaitionEffectEvent, since the result is used without a null
        // check.
        AnimaitionEffectEvent comp = fabObj.GetComponent<AnimaitionEffectEvent>();
        comp.Init(skiname, aniname, isloop, loop);
        Vector3 position = who.transform.localPosition;
        position.x += offsetX;
        position.y += offsetY;
        // Only the mFab_BeiBan prefab is moved to z 0.3. All other effects keep who's z.
        if (mFab_BeiBan == fab)
        {
             position.z = 0.3f;
        }
        fabObj.transform.localPosition = position;


        // curobj is set to who, so the callback receives the cell the effect played on as its
        // first argument.
        comp.hitCall = callback;
        comp.endCall = endback;
        comp.mid = mid;
        comp.index = cid;
        comp.curobj = who;
        return fabObj;
    }

    /// <summary>
    /// Counts every bomb down by one and refreshes it. Each bomb that reaches zero or less adds one
    /// to isBoomStatus and is cleared after a 0.3 delay argument. The method returns false in every
    /// case.
    /// </summary>
    public bool CheckZhaDan()
    {
        List<HGrid> bombs = new List<HGrid>();
        for (int i = 0; i < rowCount; i++)
        {
            for (int j = 0; j < colCount; j++)
            {
                if (null != mObjectLayerList[i, j] && OObjectType.OTypeZhaDan == mObjectLayerList[i, j].oObjectType )
                {
                    bombs.Add(mObjectLayerList[i,j]);
                }
            }
        }
        if (bombs.Count > 0)
        {
            List<HGrid> newZhadanClear = new List<HGrid>();
            for (int i = 0; i < bombs.Count; i++)
            {
                bombs[i].zhaDanNum--;
                bombs[i].UpdateForData();
                if (bombs[i].zhaDanNum <=0)
                {
                    isBoomStatus++;
                    newZhadanClear.Add(bombs[i]);
                }
            }
            // Clearing runs after all bombs have been decremented, so each bomb is counted down
            // exactly once per call.
            for (int i = 0; i < newZhadanClear.Count; i++)
            {
                ClearOne(newZhadanClear[i], 0.3f);
            }
        }
        return false;
    }
    /// <summary>
    /// Adds num to every bomb's counter and refreshes it. Nothing is cleared here even if a counter
    /// drops to zero.
    /// </summary>
    public void AddZhaDanNum(int num)
    {
        List<HGrid> bombs = new List<HGrid>();
        for (int i = 0; i < rowCount; i++)
        {
            for (int j = 0; j < colCount; j++)
            {
                if (null != mObjectLayerList[i, j] && OObjectType.OTypeZhaDan == mObjectLayerList[i, j].oObjectType)
                {
                    bombs.Add(mObjectLayerList[i, j]);
                }
            }
        }
        if (bombs.Count > 0)
        {
            for (int i = 0; i < bombs.Count; i++)
            {
                bombs[i].zhaDanNum += num;
                bombs[i].UpdateForData();
            }
        }
    }
    /// <summary>
    /// Starts a 0.7 EaseInOut turn on every obstacle flagged zuDangIsRoution. Each obstacle
    /// restarts from zero rotation, so repeated calls never add up.
    /// </summary>
    void XuanZhuan()
    {
        for (int i = 0; i < rowCount; i++)
        {
            for (int j = 0; j < colCount; j++)
            {
                if(null != mObstacleLayerList[i,j] && mObstacleLayerList[i,j].zuDangIsRoution)
                {

                        mObstacleLayerList[i,j].gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                        // -60 degrees is one sixth of a full turn, one side of a hexagon.
                        TweenRotation tr = TweenRotation.Begin(mObstacleLayerList[i,j].gameObject, 0.7f, Quaternion.Euler(0, 0, -60));
                        tr.from.x = 0;
                        tr.from.y = 0;
                        tr.from.z = 0;
                        tr.to.x = 0;
                        tr.to.y = 0;
                        tr.to.z = -60;
                        tr.method = UITweener.Method.EaseInOut;
                        // The completion handler is added as one-shot, so a later tween on the
                        // same obstacle does not run it twice.
                        EventDelegate.Add(tr.onFinished, XuanZhuanEnd, true);
                    }
                }
            }
    }

    /// <summary>
    /// Runs when each rotation tween finishes. The obstacle's data rotates through HGrid.XuanZhuan
    /// and its rotation is reset to zero, so the turn shows through data rather than through
    /// transform. The tweened object must carry HGrid.
    /// </summary>
    void XuanZhuanEnd()
    {
        HGrid hgrid = UITweener.current.GetComponent<HGrid>();
        hgrid.XuanZhuan();
        hgrid.transform.localRotation = Quaternion.Euler(0, 0, 0);

        mIsChange = true;
    }
    /// <summary>
    /// Spawns six rock fragments at v and pushes each up and sideways with a random force scaled by
    /// test. All are tracked in MyEffectList for later cleanup.
    /// </summary>
    public void ShitouSmall(Vector3 v,string sname1="rock_hui Small1",string sname2 = "rock_hui Small2")
    {
        GameObject obj = NGUITools.AddChild(mEffectPanel, mFab_ShiTou_small);
        obj.transform.localPosition = v;
        UISprite si = obj.GetComponent<UISprite>();
        si.spriteName = sname1;
        si.MakePixelPerfect();
        // Int Random.Range excludes the maximum, so x is 20 to 29 and y is 120 to 159, both times
        // test.
        float x = UnityEngine.Random.Range(20, 30)*test;
        float y = UnityEngine.Random.Range(120, 160)*test;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(x,y));
        
        MyEffectList.Add(obj);

        obj = NGUITools.AddChild(mEffectPanel, mFab_ShiTou_small);
        obj.transform.localPosition = v;
        si = obj.GetComponent<UISprite>();
        si.spriteName = sname1;
        si.MakePixelPerfect();
        x = UnityEngine.Random.Range(-30, -20)*test;
        y = UnityEngine.Random.Range(120, 160)*test;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));
        
        MyEffectList.Add(obj);

        obj = NGUITools.AddChild(mEffectPanel, mFab_ShiTou_small);
        obj.transform.localPosition = v;
        si = obj.GetComponent<UISprite>();
        si.spriteName = sname1;
        si.MakePixelPerfect();
        x = UnityEngine.Random.Range(-10, 10)*test;
        y = UnityEngine.Random.Range(120, 160)*test;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));
        
        MyEffectList.Add(obj);

        // The remaining fragments use sname2 at a fixed 20 by 20 size. The first one is pushed
        // left or straight up, from -60 to 0, and the last two to the right, from 1 to 59.
        obj = NGUITools.AddChild(mEffectPanel, mFab_ShiTou_small);
        obj.transform.localPosition = v;
        si = obj.GetComponent<UISprite>();
        si.spriteName = sname2;
        si.width = 20;
        si.height = 20;
        x = UnityEngine.Random.Range(-60, 1)*test;
        y = UnityEngine.Random.Range(120, 160)*test;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));
        
        MyEffectList.Add(obj);

        obj = NGUITools.AddChild(mEffectPanel, mFab_ShiTou_small);
        obj.transform.localPosition = v;
        si = obj.GetComponent<UISprite>();
        si.spriteName = sname2;
        si.width = 20;
        si.height = 20;
        x = UnityEngine.Random.Range(1, 60) * test;
        y = UnityEngine.Random.Range(120, 160) * test;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));
        MyEffectList.Add(obj);
        obj = NGUITools.AddChild(mEffectPanel, mFab_ShiTou_small);
        obj.transform.localPosition = v;
        si = obj.GetComponent<UISprite>();
        si.spriteName = sname2;
        si.width = 20;
        si.height = 20;
        x = UnityEngine.Random.Range(1, 60) * test;
        y = UnityEngine.Random.Range(120, 160) * test;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));
        MyEffectList.Add(obj);
    }
    /// <summary>
    /// Spawns five 20 by 20 fragments of one sprite: one right, one left, and three around straight
    /// up, each tracked in MyEffectList.
    /// </summary>
    public void ShitouSmall2(Vector3 v, string sname = "rock_black Small2")
    {
        GameObject obj = NGUITools.AddChild(mEffectPanel, mFab_ShiTou_small);
        obj.transform.localPosition = v;
        UISprite si = obj.GetComponent<UISprite>();
        si.spriteName = sname;
        si.width = 20;
        si.height = 20;
        float x = UnityEngine.Random.Range(10, 30) * test;
        float y = UnityEngine.Random.Range(120, 160) * test;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));

        MyEffectList.Add(obj);

        obj = NGUITools.AddChild(mEffectPanel, mFab_ShiTou_small);
        obj.transform.localPosition = v;
        si = obj.GetComponent<UISprite>();
        si.spriteName = sname;
        si.width = 20;
        si.height = 20;
        x = UnityEngine.Random.Range(-30, -10) * test;
        y = UnityEngine.Random.Range(120, 160) * test;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));

        MyEffectList.Add(obj);

        obj = NGUITools.AddChild(mEffectPanel, mFab_ShiTou_small);
        obj.transform.localPosition = v;
        si = obj.GetComponent<UISprite>();
        si.spriteName = sname;
        si.width = 20;
        si.height = 20;
        x = UnityEngine.Random.Range(-10, 10) * test;
        y = UnityEngine.Random.Range(120, 160) * test;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));

        MyEffectList.Add(obj);

        obj = NGUITools.AddChild(mEffectPanel, mFab_ShiTou_small);
        obj.transform.localPosition = v;
        si = obj.GetComponent<UISprite>();
        si.spriteName = sname;
        si.width = 20;
        si.height = 20;
        x = UnityEngine.Random.Range(-30, 30) * test;
        y = UnityEngine.Random.Range(120, 160) * test;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));

        MyEffectList.Add(obj);

        obj = NGUITools.AddChild(mEffectPanel, mFab_ShiTou_small);
        obj.transform.localPosition = v;
        si = obj.GetComponent<UISprite>();
        si.spriteName = sname;
        si.width = 20;
        si.height = 20;
        x = UnityEngine.Random.Range(-30, 30) * test;
        y = UnityEngine.Random.Range(120, 160) * test;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));

        MyEffectList.Add(obj);
    }
    /// <summary>
    /// Maps the colour to an animation name and plays two removal effects on grid. A colour outside
    /// the four listed gives an empty name.
    /// </summary>
    void YingBiSmall(HGrid grid,OColorType color)
    {
        string aniName = string.Empty;
        if (color == OColorType.OColorRed)
        {
            aniName = "red";
        }
        if (color == OColorType.OColorBlue)
        {
            aniName = "blue";
        }
        if (color == OColorType.OColorGreed)
        {
            aniName = "green";
        }
        if (color == OColorType.OColorYello)
        {
            aniName = "yellow";
        }
        // OnClearActionSelf is the end callback here, so these effects do not count zhibicount
        // down.
        PlayEffect("default", aniName, grid.gameObject, mFab_Remove2, null, OnClearActionSelf);
        PlayEffect("default", aniName, grid.gameObject, mFab_Remove, null, OnClearActionSelf);
    }
    /// <summary>
    /// Sweeps MyEffectList about once a second: dt accumulates until the total passes 1, and the
    /// tick that sweeps resets it to 0 without adding dt. Fragments whose local y is below -520 are
    /// destroyed and removed.
    /// </summary>
    void UpdateForEffect(float dt)
    {
        if (oldUpdateForEffectTime > 1)
        {
            oldUpdateForEffectTime = 0;
            for (int i = 0; i < MyEffectList.Count; i++)
            {
                // Null entries are skipped but stay in the list.
                if (MyEffectList[i] != null)
                    if (((GameObject)MyEffectList[i]).transform.localPosition.y < -520)
                    {
                        Destroy(((GameObject)MyEffectList[i]));
                        // Stepping i back after RemoveAt keeps the element that slid into slot i
                        // from being skipped.
                        MyEffectList.RemoveAt(i);
                        i--;
                    }
            }
        }
        else
        {
            oldUpdateForEffectTime += dt;
        }
    }
    /// <summary>
    /// Destroys any fragments still tracked and empties the list, then restores mOldAudio as the
    /// main UI's clip and restarts the background audio.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < MyEffectList.Count; i++)
        {
            if (MyEffectList[i] != null)
                Destroy((GameObject)MyEffectList[i]);
        }
        MyEffectList.Clear();

        if (Global.g_MainUI != null)
        {
            AudioSource audios = Global.g_MainUI.GetComponent<AudioSource>();
            if (audios != null)
            {
                // Audio is restored only if the main UI exists and has an AudioSource.
                audios.clip = mOldAudio;
                Global.g_MainUI.SetBgAudio();
            }
        }
    }
}
