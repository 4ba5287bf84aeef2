/*
 * Turns touch input on the hexagon board into a line of linked same-colour cells, and clears and
 * scores that line when the finger is released. OnGridStart starts the line at the touched cell.
 * OnGridMove maps each finger position to a cell and extends or retracts the line. OnGridEnd
 * clears the line if it holds at least three cells and scores the per-type counters gathered on
 * the way. The three handlers share mTouchLine (the ordered cells), mTouchItem (cells turned into
 * special types during the drag), mIsDragFlag and the counters, so a drag must start with
 * OnGridStart before Move or End can act on it. Helpers convert between scene coordinates and
 * row/col on a layout where odd columns sit half a cell higher.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Hexagon Map
/// </summary>
public partial class HLHexagonMap : UIWidgetContainer
{
	public void OnGridStart(HGrid obj)
	{
		// Ignore new touches while cells are flying or being cleared.
		if (mIsFly || mIsClear)
		{
			return;
		}
		if (mIsGameEndStatus != 0)
		{
			//游戏已经结束了
			return;
		}
        // A tutorial step finished by the last release is only advanced here, on the next touch,
        // with Next(0), and then the tutorial is dropped.
        if(mIsNewPlayerComplete)
        {
            mIsNewPlayerComplete = false;
            mNewPlayer.Next(0);
            mNewPlayer = null;
        }
		//空白处
		if (IsIndexInvalid(obj.rowInMap, obj.colInMap))
		{
			return;
		}
		// The line is stored as the map's own HGrid from mObjectLayerList, not the passed object,
		// so later index and identity checks compare against map cells.
		mIsDragFlag = true;
        mTouchLine = new List<HGrid>();
        mTouchLine.Add(mObjectLayerList[obj.rowInMap, obj.colInMap]);
        //购物车中添加初始值
        mLineYingbiCount = 0;
        if(obj.oObjectType == OObjectType.OTypeYinBi)
        {
            mLineYingbiCount++;
        }
        mLineZhibiCount = 0;
        if (obj.oObjectType == OObjectType.OTypeZhiBi)
        {
            mLineZhibiCount++;
        }
        mLineLaotouCount = 0;
        if (obj.oObjectType == OObjectType.OTypeLaoTou)
        {
            mLineLaotouCount++;
        }
        // mTouchItem is only created when null, so items left from an earlier drag carry over
        // unless an out-of-play path has set it to null.
        if(null == mTouchItem)
        {
            mTouchItem = new List<HGrid>();
        }
		//设定选中list
		GridSelect(mObjectLayerList[obj.rowInMap, obj.colInMap]);
		//连线音效
		PlayConnectSound(mTouchLine.Count);
	}

	/// <summary>
	/// Finds a substitute cell when the finger is on a cell that is not adjacent to, or not the
	/// same colour as, the line's last cell. It takes the neighbours of curPos and the neighbours
	/// of grid, and keeps the cells common to both that are on the board, are neither endpoint and
	/// are not already in the line. For example, with curPos (2,2) and grid (2,4), both in even
	/// columns, the common cells are (2,3) and (1,3). It then keeps those matching grid's colour
	/// and returns the one whose local position is nearest to pos, but only if that distance is
	/// under 60; otherwise it returns (-1,-1).
	/// </summary>
	public GridPostion SmartLine(Vector3 pos, HGrid grid, GridPostion curPos)
	{
		int row = curPos.row;
		int col = curPos.col;
		int[] resRow = new int[6];
		int[] resCol = new int[6];
		// Neighbour table for an even column: same column one row up and down, (row, col±1) and
		// (row-1, col±1).
		if (col % 2 == 0)
		{
			resRow[0] = row + 1;
			resCol[0] = col;
			resRow[1] = row - 1;
			resCol[1] = col;
			resRow[2] = row;
			resCol[2] = col + 1;
			resRow[3] = row;
			resCol[3] = col - 1;
			resRow[4] = row - 1;
			resCol[4] = col + 1;
			resRow[5] = row - 1;
			resCol[5] = col - 1;
		}
		else
		{
			// An odd column sits half a cell higher, so its side neighbours are (row+1, col±1) and
			// (row, col±1).
			resRow[0] = row + 1;
			resCol[0] = col;
			resRow[1] = row - 1;
			resCol[1] = col;
			resRow[2] = row + 1;
			resCol[2] = col + 1;
			resRow[3] = row + 1;
			resCol[3] = col - 1;
			resRow[4] = row;
			resCol[4] = col + 1;
			resRow[5] = row;
			resCol[5] = col - 1;
		}
		row = grid.rowInMap;
		col = grid.colInMap;
		// The same six-neighbour table, built around the line's last cell instead of the touched
		// cell.
		int[] paddingRow = new int[7];
		int[] paddingCol = new int[7];
		if (col % 2 == 0)
		{
			paddingRow[0] = row + 1;
			paddingCol[0] = col;
			paddingRow[1] = row - 1;
			paddingCol[1] = col;
			paddingRow[2] = row;
			paddingCol[2] = col + 1;
			paddingRow[3] = row;
			paddingCol[3] = col - 1;
			paddingRow[4] = row - 1;
			paddingCol[4] = col + 1;
			paddingRow[5] = row - 1;
			paddingCol[5] = col - 1;
		}
		else
		{
			paddingRow[0] = row + 1;
			paddingCol[0] = col;
			paddingRow[1] = row - 1;
			paddingCol[1] = col;
			paddingRow[2] = row + 1;
			paddingCol[2] = col + 1;
			paddingRow[3] = row + 1;
			paddingCol[3] = col - 1;
			paddingRow[4] = row;
			paddingCol[4] = col + 1;
			paddingRow[5] = row;
			paddingCol[5] = col - 1;
		}
		List<GridPostion> listResult = new List<GridPostion>();

		// Intersects the two neighbour sets; any cell found in both touches both the last cell and
		// the finger's cell, so it can bridge them.
		for (int i = 0; i < 6; i++)
		{
			if(resRow[i] == grid.rowInMap && resCol[i] == grid.colInMap)
				continue;
			if(resRow[i] == curPos.row && resCol[i] == curPos.col)
				continue;
			if (IsIndexInvalid(resRow[i], resCol[i]))
				continue;
			for (int j = 0; j < 6; j++)
			{
				if(paddingRow[j] == grid.rowInMap && paddingCol[j] == grid.colInMap)
					continue;
				if(paddingRow[j] == curPos.row && paddingCol[j] == curPos.col)
					continue;
				if (IsIndexInvalid(paddingRow[j], paddingCol[j]))
					continue;
				if (resRow[i] == paddingRow[j] && resCol[i] == paddingCol[j])
				{
					bool inLine = false;
					for (int k = 0; k < mTouchLine.Count; k ++ )
					{
						if (mTouchLine[k].rowInMap == resRow[i] && mTouchLine[k].colInMap == resCol[i])
						{
							inLine = true;
							break;
						}
					}
					// The break stops the inner loop once a match is added, so a cell enters
					// listResult at most once.
					if (!inLine)
					{
						listResult.Add(GridPostion.get().init(resRow[i], resCol[i]));
						break;
					}
				}
			} 
		}
		
		List<GridPostion> listSameColor = new List<GridPostion>();
		for (int n = 0; n < listResult.Count; n++)
		{
			// A null map slot is skipped before its colour is read.
			if (mObjectLayerList[listResult[n].row, listResult[n].col] != null 
			    && mObjectLayerList[listResult[n].row, listResult[n].col].oColorType == grid.oColorType)
			{
				listSameColor.Add(listResult[n]);
			}
		}

		if (listSameColor.Count > 0)
		{
			int tmpRow = listSameColor[0].row;
			int tmpCol = listSameColor[0].col;
			// Seeds the search with the first candidate, then keeps the strictly nearest; on a tie
			// the earlier candidate wins.
			float tmpdx = pos.x - mObjectLayerList[tmpRow, tmpCol].transform.localPosition.x;
			float tmpdy = pos.y - mObjectLayerList[tmpRow, tmpCol].transform.localPosition.y;
			int resultRow = tmpRow;
			int resultCol = tmpCol;
			float nearestDistance = Mathf.Sqrt(tmpdx * tmpdx + tmpdy * tmpdy);
			for (int i = 0; i < listSameColor.Count; i++)
			{
				tmpRow = listSameColor[i].row;
				tmpCol = listSameColor[i].col;
				tmpdx = pos.x - mObjectLayerList[tmpRow, tmpCol].transform.localPosition.x;
				tmpdy = pos.y - mObjectLayerList[tmpRow, tmpCol].transform.localPosition.y;
				float tempDistance = Mathf.Sqrt(tmpdx * tmpdx + tmpdy * tmpdy);
				if (tempDistance < nearestDistance)
				{
					resultRow = tmpRow;
					resultCol = tmpCol;
					nearestDistance = tempDistance;
				}
			}

			if(nearestDistance < 60)
			{
				return GridPostion.get().init(resultRow, resultCol);
			}
		}
		return GridPostion.get().init(-1, -1);
	}

	/// <summary>
	/// 移动
	/// </summary>
	/// <param name="obj"></param>
	public void OnGridMove(HGrid obj, Vector3 pos)
	{
        //道具使用时释放
        if (CurGameStatus != GameStatus.game_playing)
        {
            // When the game is not in the playing state, any drag in progress is abandoned:
            // connector objects are destroyed and dragging stops.
            if (null != mTouchLine)
            {
                foreach (HGrid grid in mTouchLine)
                {
                    if (grid.mLine != null)
                    {
                        Destroy(grid.mLine.gameObject);
                    }
                }
                mTouchLine = null;
                mIsDragFlag = false;
            }
            //购物车中的则清除
            if(null != mTouchItem)
            {
                // Each converted cell goes back to OTypeYinBi, its effect is removed and its
                // widget depth goes from the -1 used while the effect shows back to 2.
                foreach(HGrid grid in mTouchItem)
                {
                    if(grid.mLineItem != null)
                    {
                        Destroy(grid.mLineItem);
                        grid.mLineItem = null;
                        grid.GetComponent<UIWidget>().depth = 2;
                    }
                    grid.oObjectType = OObjectType.OTypeYinBi;
                    grid.UpdateForData();
                }
            }
            return;
        }
		// Only a drag begun by OnGridStart may go on; this also keeps the mTouchLine reads below
		// from meeting null.
		if (!mIsDragFlag)
			return;
		if (IsIndexInvalid(obj.rowInMap, obj.colInMap))
		{
			return;
		}
		//最后面的棋子
		HGrid lastGrid = mTouchLine[mTouchLine.Count - 1];
		//玩家滑动到的位置
		GridPostion curPos = ScenePostionToGridPostion(pos);
		int curCol = curPos.col;
		int curRow = curPos.row;
		if (!IsIndexInvalid(curRow, curCol) && !IsIndexInvalid(lastGrid.rowInMap, lastGrid.colInMap))
		{
			if (lastGrid.rowInMap != curRow || lastGrid.colInMap != curCol)
			{
				// The raw cell is used only if it is adjacent to the last cell and the same
				// colour; otherwise SmartLine may redirect to a bridging cell, or return (-1,-1),
				// which the next block rejects.
				if (!IsHexagonIndex(lastGrid.rowInMap, lastGrid.colInMap, curRow, curCol)
				    || (lastGrid.oColorType != mObjectLayerList[curRow, curCol].oColorType))
				{
					GridPostion smartPos = SmartLine(pos, lastGrid, curPos);
					curCol = smartPos.col;
					curRow = smartPos.row;
					// The chosen row and column were copied into locals first, so the pooled
					// position objects can be released here.
					smartPos.SetNull();
				}
			}
		}
		//清空
		curPos.SetNull();

		if (!IsIndexInvalid(curRow, curCol) && !IsIndexInvalid(lastGrid.rowInMap, lastGrid.colInMap))
		{
			if (lastGrid.rowInMap != curRow || lastGrid.colInMap != curCol)
			{
				//滑动的是蜂窝 + 是同种类型
				if (IsHexagonIndex(lastGrid.rowInMap, lastGrid.colInMap, curRow, curCol)
				    && _BingKuai.IsHexagonIndex(lastGrid.rowInMap, lastGrid.colInMap, curRow, curCol) 
				    && (lastGrid.oColorType == mObjectLayerList[curRow, curCol].oColorType))
				{
					// The cell is already in the line, so this can only be a retreat. Because the
					// cell differs from the last one, the line holds at least two cells and Count
					// - 2 is a valid index.
					if (IsIndexExist(curRow, curCol)) //连线中已存在的棋子
					{
						//撤回
						HGrid grid = mTouchLine[mTouchLine.Count - 2];
						// Only moving back onto the previous cell undoes a step: its outgoing
						// connector is removed and the last cell dropped. Touching any older cell
						// changes nothing, so the line cannot loop onto itself.
						if (curRow == grid.rowInMap && curCol == grid.colInMap && grid.mLine != null)
						{
							Destroy(grid.mLine);
							grid.mLine = null;
							mTouchLine.RemoveAt(mTouchLine.Count - 1);
							//连线音效
							PlayConnectSound(mTouchLine.Count);
                            // If the removed cell had been turned into a special type on this
                            // drag, it is reverted to OTypeYinBi and taken out of mTouchItem.
                            if (lastGrid.oObjectType != OObjectType.OTypeYinBi)
                            {
                                foreach(HGrid tmp in mTouchItem)
                                {
                                    if(tmp == lastGrid)
                                    {
                                        if (lastGrid.mLineItem != null)
                                        {
                                            Destroy(lastGrid.mLineItem);
                                            lastGrid.mLineItem = null;
                                            lastGrid.GetComponent<UIWidget>().depth = 2;
                                        }
                                        lastGrid.oObjectType = OObjectType.OTypeYinBi;
                                        lastGrid.UpdateForData();
                                        mTouchItem.Remove(lastGrid);
                                        break;
                                    }
                                }
                            }
                            // Counters were raised by the cell's type when it was added, before
                            // any conversion. A converted cell has just been reverted to
                            // OTypeYinBi, so the matching counter is decremented.
                            if (lastGrid.oObjectType == OObjectType.OTypeYinBi)
                            {
                                mLineYingbiCount--;
                            }
                            if (lastGrid.oObjectType == OObjectType.OTypeZhiBi)
                            {
                                mLineZhibiCount--;
                            }
                            if (lastGrid.oObjectType == OObjectType.OTypeLaoTou)
                            {
                                mLineLaotouCount--;
                            }
						}
						return;
					}
					else
					{
						//设定选中list
						GridSelect(mObjectLayerList[curRow, curCol]);
						//出现连线
						if (null == lastGrid.mLine)
						{
							mFabLine.name = "Line_" + curRow + "x" + curCol;
							lastGrid.mLine = NGUITools.AddChild(mGridPanel, mFabLine);
							lastGrid.mLine.transform.localPosition = lastGrid.transform.localPosition;
							// The connector's two sprites are chosen by the line's colour; any
							// other colour keeps the prefab's sprites.
							if (lastGrid.oColorType == OColorType.OColorRed)
							{
								lastGrid.mLine.transform.FindChild("background").GetComponent<UISprite>().spriteName = "line4";
								lastGrid.mLine.transform.FindChild("line").GetComponent<UISprite>().spriteName = "line4_1";
							}
							else if (lastGrid.oColorType == OColorType.OColorBlue)
							{
								lastGrid.mLine.transform.FindChild("background").GetComponent<UISprite>().spriteName = "line1";
								lastGrid.mLine.transform.FindChild("line").GetComponent<UISprite>().spriteName = "line1_1";
							}
							else if (lastGrid.oColorType == OColorType.OColorGreed)
							{
								lastGrid.mLine.transform.FindChild("background").GetComponent<UISprite>().spriteName = "line3";
								lastGrid.mLine.transform.FindChild("line").GetComponent<UISprite>().spriteName = "line3_1";
							}
							else if (lastGrid.oColorType == OColorType.OColorYello)
							{
								lastGrid.mLine.transform.FindChild("background").GetComponent<UISprite>().spriteName = "line2";
								lastGrid.mLine.transform.FindChild("line").GetComponent<UISprite>().spriteName = "line2_1";
							}
							mTouchLine.Add(mObjectLayerList[curRow, curCol]);
							//连线音效
							PlayConnectSound(mTouchLine.Count);
                            if (mObjectLayerList[curRow, curCol].oObjectType == OObjectType.OTypeYinBi)
                            {
                                mLineYingbiCount++;
                            }
                            if (mObjectLayerList[curRow, curCol].oObjectType == OObjectType.OTypeZhiBi)
                            {
                                mLineZhibiCount++;
                            }
                            if (mObjectLayerList[curRow, curCol].oObjectType == OObjectType.OTypeLaoTou)
                            {
                                mLineLaotouCount++;
                            }
						}
						// FxFromGrid gives the step's direction; each value turns the connector in
						// 60-degree steps: 0 to 0°, 1 to -60°, 2 to -120°, 3 to 180°, 4 to 120°, 5
						// to 60°.
						int fx = FxFromGrid(lastGrid, curRow, curCol);
						if (fx == 0)
						{
							if (null != lastGrid.mLine)
							{
								lastGrid.mLine.transform.localRotation = Quaternion.Euler(0, 0, 0);
							}
						}
						else if (fx == 3)
						{
							if (null != lastGrid.mLine)
							{
								lastGrid.mLine.transform.localRotation = Quaternion.Euler(0, 0, 180);
							}
						}
						else if (fx == 1)
						{
							if (null != lastGrid.mLine)
							{
								lastGrid.mLine.transform.localRotation = Quaternion.Euler(0, 0, -60);
							}
						}
						else if (fx == 5)
						{
							if (null != lastGrid.mLine)
							{
								lastGrid.mLine.transform.localRotation = Quaternion.Euler(0, 0, 60);
							}
						}
						else if (fx == 2)
						{
							if (null != lastGrid.mLine)
							{
								lastGrid.mLine.transform.localRotation = Quaternion.Euler(0, 0, -120);
							}
						}
						else if (fx == 4)
						{
							if (null != lastGrid.mLine)
							{
								lastGrid.mLine.transform.localRotation = Quaternion.Euler(0, 0, 120);
							}
						}
                        //老头出现和拼字
                        int touchlinecount = 0;
                        foreach (HGrid grid in mTouchLine)
                        {
                            if (grid.oObjectType == OObjectType.OTypeYinBi)
                            {
                                touchlinecount++;
                            }
                            else
                            {
                                foreach (HGrid grid2 in mTouchItem)
                                {
                                    if (grid == grid2)
                                    {
                                        touchlinecount++;
                                        break;
                                    }
                                }
                            }
                        }
                        
                        // Thresholds repeat every three items: with 0 items a conversion happens
                        // at counts 4, 7 and 10; once three items exist, at 14, 17 and 20. Only a
                        // cell still of type OTypeYinBi is converted.
                        int curitem = mTouchItem.Count / 3;
                        if (touchlinecount == (curitem * 10 + 4))
                        {
                            if (mObjectLayerList[curRow, curCol].oObjectType == OObjectType.OTypeYinBi)
                            {
                                mTouchItem.Add(mObjectLayerList[curRow, curCol]);
                                mObjectLayerList[curRow, curCol].oObjectType = OObjectType.OTypeZhiBi;
                                // The first conversion stores fx as mZhiBiIndex, the second stores
                                // 10 + fx; getSkinName turns these into sprite suffixes.
                                mObjectLayerList[curRow, curCol].mZhiBiIndex = fx;
                                mObjectLayerList[curRow, curCol].UpdateForData();
                                if (null == mObjectLayerList[curRow, curCol].mLineItem)
                                {
                                    string skinname = getSkinName(mObjectLayerList[curRow, curCol]);
                                    mObjectLayerList[curRow, curCol].mLineItem = PlayEffect(skinname, "animation", mObjectLayerList[curRow, curCol].gameObject, mFab_LineItem);
                                    // The depth stays at -1 while the effect shows; every path
                                    // that removes the effect sets it back to 2.
                                    mObjectLayerList[curRow, curCol].GetComponent<UIWidget>().depth = -1;
                                }
                            }
                        }
                        else if (touchlinecount == (curitem * 10 + 7))
                        {
                            if (mObjectLayerList[curRow, curCol].oObjectType == OObjectType.OTypeYinBi)
                            {
                                mTouchItem.Add(mObjectLayerList[curRow, curCol]);
                                mObjectLayerList[curRow, curCol].oObjectType = OObjectType.OTypeZhiBi;
                                mObjectLayerList[curRow, curCol].mZhiBiIndex = 10 + fx;
                                mObjectLayerList[curRow, curCol].UpdateForData();
                                if (null == mObjectLayerList[curRow, curCol].mLineItem)
                                {
                                    string skinname = getSkinName(mObjectLayerList[curRow, curCol]);
                                    mObjectLayerList[curRow, curCol].mLineItem = PlayEffect(skinname, "animation", mObjectLayerList[curRow, curCol].gameObject, mFab_LineItem);
                                    mObjectLayerList[curRow, curCol].GetComponent<UIWidget>().depth = -1;
                                }
                            }
                        }
                        else if (touchlinecount ==(curitem * 10 + 10))
                        {
                            if (mObjectLayerList[curRow, curCol].oObjectType == OObjectType.OTypeYinBi)
                            {
                                mTouchItem.Add(mObjectLayerList[curRow, curCol]);
                                mObjectLayerList[curRow, curCol].oObjectType = OObjectType.OTypeLaoTou;
                                mObjectLayerList[curRow, curCol].UpdateForData();
                                if (null == mObjectLayerList[curRow, curCol].mLineItem)
                                {
                                    string skinname = getSkinName(mObjectLayerList[curRow, curCol]);
                                    mObjectLayerList[curRow, curCol].mLineItem = PlayEffect(skinname, "animation", mObjectLayerList[curRow, curCol].gameObject, mFab_LineItem);
                                    mObjectLayerList[curRow, curCol].GetComponent<UIWidget>().depth = -1;
                                }
                            }
                        }
					}
				}
			}
		}
	}

    /// <summary>
    /// Builds a sprite name from the cell's colour and type; with isshanguang set it builds the
    /// name for the shine effect. An unlisted colour leaves the base name empty.
    /// </summary>
    public string getSkinName(HGrid grid, bool isshanguang = false)
    {
        string name = string.Empty;
        if (grid.oColorType == OColorType.OColorBlue)
        {
            name = isshanguang ? "blue_Shine_" : "blue";
        }
        else if (grid.oColorType == OColorType.OColorRed)
        {
            name = isshanguang ? "red_Shine_" : "red";
        }
        else if (grid.oColorType == OColorType.OColorGreed)
        {
            name = isshanguang ? "green_Shine_" : "green";
        }
        else if (grid.oColorType == OColorType.OColorYello)
        {
            name = isshanguang ? "yellow_Shine_" : "yellow";
        }

        // For OTypeZhiBi a suffix is chosen from mZhiBiIndex. For example, a blue cell with index
        // 11 gives "blue4", and "blue_Shine_8" when isshanguang is set. Indices outside the listed
        // values add no suffix.
        if (grid.oObjectType == OObjectType.OTypeZhiBi)
        {
            if (grid.mZhiBiIndex == 0)
            {
                if (isshanguang)
                {
                    name += "1";
                }
                else
                {
                    name += "6";
                }
            }
            else if (grid.mZhiBiIndex == 1)
            {
                if (isshanguang)
                {
                    name += "2";
                }
                else
                {
                    name += "7";
                }
            }
            else if (grid.mZhiBiIndex == 2)
            {
                if (isshanguang)
                {
                    name += "3";
                }
                else
                {
                    name += "8";
                }
            }
            else if (grid.mZhiBiIndex == 3)
            {
                if (isshanguang)
                {
                    name += "4";
                }
                else
                {
                    name += "9";
                }
            }
            else if (grid.mZhiBiIndex == 4)
            {
                if (isshanguang)
                {
                    name += "5";
                }
                else
                {
                    name += "10";
                }
            }
            else if (grid.mZhiBiIndex == 5)
            {
                if (isshanguang)
                {
                    name += "6";
                }
                else
                {
                    name += "11";
                }
            }
            else if (grid.mZhiBiIndex == 10)
            {
                if (isshanguang)
                {
                    name += "7";
                }
                else
                {
                    name += "3";
                }
            }
            else if (grid.mZhiBiIndex == 11)
            {
                if (isshanguang)
                {
                    name += "8";
                }
                else
                {
                    name += "4";
                }
            }
            else if (grid.mZhiBiIndex == 12)
            {
                if (isshanguang)
                {
                    name += "9";
                }
                else
                {
                    name += "5";
                }
            }
            else if (grid.mZhiBiIndex == 13)
            {
                if (isshanguang)
                {
                    name += "7";
                }
                else
                {
                    name += "3";
                }
            }
            else if (grid.mZhiBiIndex == 14)
            {
                if (isshanguang)
                {
                    name += "8";
                }
                else
                {
                    name += "4";
                }
            }
            else if (grid.mZhiBiIndex == 15)
            {
                if (isshanguang)
                {
                    name += "9";
                }
                else
                {
                    name += "5";
                }
            }
        }
        else if(grid.oObjectType == OObjectType.OTypeLaoTou)
        {
            if(isshanguang)
            {
                if (grid.oColorType == OColorType.OColorBlue)
                {
                    name = "blue1";
                }
                else if (grid.oColorType == OColorType.OColorRed)
                {
                    name = "red1";
                }
                else if (grid.oColorType == OColorType.OColorGreed)
                {
                    name = "green1";
                }
                else if (grid.oColorType == OColorType.OColorYello)
                {
                    name = "yellow1";
                }
            }
            else
            {
                name += "2";
            }
        }
        return name;
    }

	/// <summary>
	/// 松开
	/// </summary>
	/// <param name="obj"></param>
	public void OnGridEnd(HGrid obj)
	{
		// Records the millisecond part of the clock at entry; newt records it again at exit.
		oldt = System.DateTime.Now.Millisecond;
        
        //道具使用时释放
        if (CurGameStatus != GameStatus.game_playing)
        {
            // As in OnGridMove, release outside the playing state removes connectors and reverts
            // converted cells. Here mTouchItem is also set to null, so OnGridStart will make a
            // fresh list.
            if (null != mTouchLine)
            {
                foreach (HGrid grid in mTouchLine)
                {
                    if (grid.mLine != null)
                    {
                        Destroy(grid.mLine.gameObject);
                    }
                }
            }
            //购物车中的则清除
            if (null != mTouchItem)
            {
                foreach (HGrid grid in mTouchItem)
                {
                    if (grid.mLineItem != null)
                    {
                        Destroy(grid.mLineItem);
                        grid.mLineItem = null;
                        grid.GetComponent<UIWidget>().depth = 2;
                    }
                    grid.oObjectType = OObjectType.OTypeYinBi;
                    grid.UpdateForData();
                }
                mTouchItem = null;
            }
            return;
        }
		if (!mIsDragFlag)
			return;
		// The drag flag is cleared before the index check, so even an early return ends the drag.
		mIsDragFlag = false;
		if (IsIndexInvalid(obj.rowInMap, obj.colInMap))
		{
			return;
		}
		bool cleared = false;
        foreach(HGrid grid in mTouchLine) 
		{
			//线条消除
			if (grid.mLine != null)
			{
				Destroy(grid.mLine.gameObject);
			}

			// Connectors are always destroyed, but the cells are cleared only when the line holds
			// three or more. Each cleared cell also runs ClearShiBan and the _BingKuai check at
			// its own position.
			if ((mTouchLine.Count >= 3))
			{
				cleared = true;
                ClearOne(grid,0.3f);

				ClearShiBan(grid.rowInMap, grid.colInMap);
                _BingKuai.ClearBingKuaiCheck(grid.rowInMap, grid.colInMap);
			}
		}
        // Every listed item with an effect swaps it for two shine effects and plays its sound;
        // this loop runs whether or not the line was cleared.
        foreach (HGrid grid in mTouchItem)
        {
            if(grid.mLineItem != null)
            {
                Destroy(grid.mLineItem);
                grid.mLineItemShanGuang = PlayEffect("default", "animation", grid.gameObject, mFab_LineItem_Shan2, null, OnClearActionSelf, 0, 0, true);
                grid.mLineItemShanGuang = PlayEffect(getSkinName(grid, true), "animation", grid.gameObject, mFab_LineItem_Shan, null, OnClearActionSelf, 0, 0, true);
                PlayLaoTouSound(grid.oObjectType, grid.oColorType);
            }
        }
		//消除命中，分数计算
		if (cleared)
		{
			//记录步骤
			CostStepOne(0,1);
			CurClearNum = mTouchLine.Count;
			CurClearNumTotal = CurClearNum;
			ValueCount(mLineYingbiCount,mLineZhibiCount,mLineLaotouCount,true);
            mLineYingbiCount = 0;
            mLineZhibiCount = 0;
            mLineLaotouCount = 0;

			//找病灶
			ClearShiBan();
            _BingKuai.ClearBingKuai();
			mIsGridTouchEnd = true;

		}
        // Dropping the line reference means the next drag must begin with OnGridStart.
        mTouchLine = null;
		//当是新手系统，向前到下一步
        if (mNewPlayer != null)
        {
            // The tutorial gets CurClearNum, which keeps its earlier value when nothing was
            // cleared. A true result sets mIsNewPlayerComplete, which OnGridStart acts on at the
            // next touch.
            if(mNewPlayer.Next(CurClearNum))
            {
                mIsNewPlayerComplete = true;
            }
        }
		newt = System.DateTime.Now.Millisecond;
	}


	#region
	/// <summary>
	/// 判断点是否在逻辑层格子上
	/// </summary>
	/// <returns><c>true</c>, if point in grid was checked, <c>false</c> otherwise.</returns>
	/// <param name="point">Point.</param>
	/// <param name="iRow">I row.</param>
	/// <param name="iCol">I col.</param>
	private bool CheckPointInGrid(Vector3 point, int iRow, int iCol)
	{
		// Exact point-in-hexagon test against the cell's local position, for a hexagon whose left
		// and right corners are at ±gridWidth/2.
		if (IsIndexInvalid(iRow, iCol) || mObjectLayerList[iRow, iCol] == null)
		{
			//索引错误
			return false;
		}
		Vector3 pos = mObjectLayerList[iRow, iCol].transform.localPosition;

		float gridWidth = this.gridWidth;
		float gridHeight = this.gridHeight;
		
		float dx = point.x - pos.x;
		if (Mathf.Abs(dx) > gridWidth / 2)
		{
			return false;
		}
		
		float dy = point.y - pos.y;
		if (Mathf.Abs(dy) > gridHeight / 2)
		{
			return false;
		}
		
		// The middle band, within a quarter width of the centre, has full height, so a point
		// inside the bounding box here is inside the hexagon.
		if (Mathf.Abs(dx) <= gridWidth / 4)
		{
			return true;
		}
		
		// In the outer bands the allowed height shrinks linearly to zero at the side corners. With
		// width 100 and height 80, dx = 40 gives (50-40)/25*40 = 16, so |dy| may be at most 16.
		float offsetLength = (gridWidth / 2 - Mathf.Abs(dx)) / (gridWidth / 4) * (gridHeight / 2);
		if (Mathf.Abs(dy) > offsetLength)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// 场上坐标转换成格子索引
	/// </summary>
	/// <returns>The postion to grid postion.</returns>
	/// <param name="v">V.</param>
	private GridPostion ScenePostionToGridPostion(Vector3 v)
	{
		// Columns are 0.75 of a cell width apart, matching GridPostionToScenePostion. With width
		// 100 and zero offset, x = 160 gives 2.13, so column 2. The int cast truncates toward
		// zero, so small negatives also give 0.
		double colFractor = (v.x - mOffsetX) / (gridWidth) / 0.75;
		
		int col = (int)colFractor;
		if (col >= colCount)
		{
			col = colCount - 1;
		}
		
		double rowFractor = 0;
		int row = 0;
		if (col % 2 == 0)
		{
			rowFractor = (v.y - mOffsetY) / gridHeight;
			row = (int)rowFractor;
		}
		else
		{
			// Odd columns are raised by half a cell, so that half is removed before dividing by
			// the row height.
			rowFractor = (v.y - mOffsetY - gridHeight / 2) / (gridHeight);
			row = (int)rowFractor;
		}
		
		if (row >= rowCount)
		{
			row = rowCount - 1;
		}
		
		// The truncated estimate can be off by one near cell edges, so the estimate and its six
		// neighbours are each checked with the exact hexagon test.
		int[] resultRow = new int[7];
		int[] resultCol = new int[7];
		
		resultRow[0] = row;
		resultCol[0] = col;
		
		if (col % 2 == 0)
		{
			resultRow[1] = row + 1;
			resultCol[1] = col;
			resultRow[2] = row - 1;
			resultCol[2] = col;
			resultRow[3] = row;
			resultCol[3] = col + 1;
			resultRow[4] = row;
			resultCol[4] = col - 1;
			resultRow[5] = row - 1;
			resultCol[5] = col + 1;
			resultRow[6] = row - 1;
			resultCol[6] = col - 1;
		}
		else
		{
			resultRow[1] = row + 1;
			resultCol[1] = col;
			resultRow[2] = row - 1;
			resultCol[2] = col;
			resultRow[3] = row + 1;
			resultCol[3] = col + 1;
			resultRow[4] = row + 1;
			resultCol[4] = col - 1;
			resultRow[5] = row;
			resultCol[5] = col + 1;
			resultRow[6] = row;
			resultCol[6] = col - 1;
		}
		
		// The first cell containing the point wins; if none does, for instance off the board or
		// out of range, (-1,-1) is returned.
		for (int i = 0; i < 7; i++)
		{
			if (CheckPointInGrid(v, resultRow[i], resultCol[i]) == true)
			{
				return GridPostion.get().init(resultRow[i], resultCol[i]);
			}
		}
		
		return GridPostion.get().init(-1, -1);
	}
	
	/// <summary>
	/// 格子索引转换为场上坐标
	/// </summary>
	/// <returns></returns>
	private Vector2 GridPostionToScenePostion(int row, int col)
	{
		// Inverse of the mapping above. With width 100, height 80 and zero offsets, row 1 in
		// column 3 gives x = 300 - 75 = 225 and y = 80 + 40 = 120.
		Vector2 v = new Vector2();
		if (col % 2 == 0)
		{
			v.y = mOffsetY + row * gridHeight;
		}
		else
		{
			v.y = mOffsetY + row * gridHeight + gridHeight / 2;
		}
		
		v.x = mOffsetX + (col * gridWidth - col * (gridWidth / 4));

		return v;
	}
	
	/// <summary>
	/// 格子索引是否错误
	/// </summary>
	/// <returns></returns>
	private bool IsIndexInvalid(int row, int col)
	{
		// True for any row or column outside 0..rowCount-1 or 0..colCount-1, including the (-1,-1)
		// used for "no cell".
		if (row < 0 || col < 0 || row >= rowCount || col >= colCount)
			return true;
		else
			return false;
	}

	/// <summary>
	/// 格子索引是否存在
	/// </summary>
	/// <returns></returns>
	private bool IsIndexExist(int row, int col)
	{
		// Linear scan of the current line; mTouchLine must not be null, since foreach over null
		// throws.
		foreach(HGrid grid in mTouchLine)
		{
			if (grid.rowInMap == row && grid.colInMap == col)
				return true;
		}
		return false;
	}
	#endregion
}
