/*
 * Moves pieces down a row-and-column hexagon board, where a lower row index sits lower on screen,
 * and checks which neighbouring moves walls and pieces allow. DownCheck books pieces in
 * mObjectLayerList into empty cells below them and queues them in mMoveList. DownMove then steps
 * each queued piece and each newly spawned piece in mNewObject down by downSpeedY per call. When a
 * piece lands, DownMove calls DownCheck again so the rest of the column follows, and plays a short
 * bounce flagged by mIsDouing. Once nothing is falling, DownMove refills the board after game
 * over, recolours pieces through SetRef and OnResetComplete when no move is found, and runs a
 * deferred XuanZhuan after a touch ends.
 */
using UnityEngine;

/// <summary>
/// 六边形地图
/// </summary>
public partial class HLHexagonMap : UIWidgetContainer
{
	/// <summary>
	/// 对象是否可以动.
	/// 根据障碍物判断
	/// </summary>
	private bool IsHexagonIndex(int nRowSrc, int nColSrc, int nRowTouch, int nColTouch)
	{
		//偶数 列
		if(nColSrc%2 == 0)
		{
			// Neighbour offsets depend on column parity. An even column's six neighbours are
			// (r±1,c), (r,c±1) and (r-1,c±1); an odd column's are (r±1,c), (r,c±1) and (r+1,c±1).
			// Each branch blocks the move if the source obstacle has a wall on the side facing the
			// target, the target obstacle has the opposite wall (index plus 3, modulo 6), or the
			// target piece reports IsNoTouch. Side 0 faces row+1 and side 3 faces row-1.
			if(nRowSrc+1 == nRowTouch && nColSrc == nColTouch)
			{
				// Example: moving from (3,2) to (4,2) is blocked by source side 0, target side 3,
				// or an untouchable target piece. A null obstacle cell blocks nothing.
				if( (mObstacleLayerList[nRowSrc,nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[0]) 
				   || 
				   (mObstacleLayerList[nRowTouch,nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[3]) 
				   || 
				   (mObjectLayerList[nRowTouch,nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
			else if(nRowSrc-1 == nRowTouch && nColSrc == nColTouch)
			{
				if( (mObstacleLayerList[nRowSrc, nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[3]) 
				   || 
				   (mObstacleLayerList[nRowTouch, nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[0]) 
				   || 
				   (mObjectLayerList[nRowTouch, nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
			else if(nRowSrc == nRowTouch && nColSrc+1 == nColTouch)
			{
				// In an even column (r,c+1) is the upper-right neighbour, so sides 1 and 4 are
				// tested; (r-1,c+1), the lower-right one, uses sides 2 and 5.
				if( (mObstacleLayerList[nRowSrc, nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[1]) 
				   || 
				   (mObstacleLayerList[nRowTouch, nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[4]) 
				   || 
				   (mObjectLayerList[nRowTouch, nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
			else if(nRowSrc == nRowTouch && nColSrc-1 == nColTouch)
			{
				if( (mObstacleLayerList[nRowSrc, nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[5]) 
				   || 
				   (mObstacleLayerList[nRowTouch, nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[2]) 
				   || 
				   (mObjectLayerList[nRowTouch, nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
			else if(nRowSrc-1 == nRowTouch && nColSrc+1 == nColTouch)
			{
				if( (mObstacleLayerList[nRowSrc, nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[2]) 
				   || 
				   (mObstacleLayerList[nRowTouch, nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[5]) 
				   || 
				   (mObjectLayerList[nRowTouch, nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
			else if(nRowSrc-1 == nRowTouch && nColSrc-1 == nColTouch)
			{
				if( (mObstacleLayerList[nRowSrc, nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[4]) 
				   || 
				   (mObstacleLayerList[nRowTouch, nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[1]) 
				   || 
				   (mObjectLayerList[nRowTouch, nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
		}
		else	//奇数
		{
			// Odd columns use the same side index for each direction as even columns, but their
			// side neighbours are shifted one row up.
			if(nRowSrc+1 == nRowTouch && nColSrc == nColTouch)
			{
				if( (mObstacleLayerList[nRowSrc, nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[0]) 
				   || 
				   (mObstacleLayerList[nRowTouch, nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[3]) 
				   || 
				   (mObjectLayerList[nRowTouch, nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
			else if(nRowSrc-1 == nRowTouch && nColSrc == nColTouch)
			{
				if( (mObstacleLayerList[nRowSrc, nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[3]) 
				   || 
				   (mObstacleLayerList[nRowTouch, nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[0]) 
				   || 
				   (mObjectLayerList[nRowTouch, nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
			else if(nRowSrc+1 == nRowTouch && nColSrc+1 == nColTouch)
			{
				// Example: in an odd column, (3,5) to (4,6) is the upper-right neighbour, tested
				// with source side 1 and target side 4.
				if( (mObstacleLayerList[nRowSrc, nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[1]) 
				   || 
				   (mObstacleLayerList[nRowTouch, nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[4]) 
				   || 
				   (mObjectLayerList[nRowTouch, nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
			else if(nRowSrc+1 == nRowTouch && nColSrc-1 == nColTouch)
			{
				if( (mObstacleLayerList[nRowSrc, nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[5]) 
				   || 
				   (mObstacleLayerList[nRowTouch, nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[2]) 
				   || 
				   (mObjectLayerList[nRowTouch, nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
			else if(nRowSrc== nRowTouch && nColSrc+1 == nColTouch)
			{
				if( (mObstacleLayerList[nRowSrc, nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[2]) 
				   || 
				   (mObstacleLayerList[nRowTouch, nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[5]) 
				   || 
				   (mObjectLayerList[nRowTouch, nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
			else if(nRowSrc== nRowTouch && nColSrc-1 == nColTouch)
			{
				if( (mObstacleLayerList[nRowSrc, nColSrc]!= null && 
				     mObstacleLayerList[nRowSrc, nColSrc].zuDang[4]) 
				   || 
				   (mObstacleLayerList[nRowTouch, nColTouch]!= null && 
				 	mObstacleLayerList[nRowTouch, nColTouch].zuDang[1]) 
				   || 
				   (mObjectLayerList[nRowTouch, nColTouch]!= null && 
				 	mObjectLayerList[nRowTouch, nColTouch].IsNoTouch()) )
				{
					return false;
				}
				return true;
			}
		}
		// The same cell, distant cells and any pair not matched above return false. Indexes are
		// not range-checked, so both cells must lie inside the arrays.
		return false;
	}
	
	/// <summary>
	/// 某个块 是否是 存在 某个方向的障碍物
	/// </summary>
	/// <param name="nRow"></param>
	/// <param name="nCol"></param>
	/// <param name="nFangXiang"></param>
	/// <returns></returns>
	private int IsZuDangForFangXiang(int nRow,int nCol, int nFangXiang)
	{
		// The result encodes the two walls on the axis of nFangXiang. It is 1 if the opposite side
		// ((nFangXiang+3)%6) has a wall, 2 if side nFangXiang has one, and 3 if both do. Example:
		// direction 2 on a cell with only zuDang[5] set returns 1.
		switch(nFangXiang)
		{
		case 0:	//上
			if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[3] &&
			   mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[0])
			{
				return 3;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[3])
			{
				return 1;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[0])
			{
				return 2;
			}
			break;
		case 1:	//右上
			if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[4] &&
			   mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[1])
			{
				return 3;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[4])
			{
				return 1;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[1])
			{
				return 2;
			}
			break;
		case 2: //右下
			if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[5] &&
			   mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[2])
			{
				return 3;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[5])
			{
				return 1;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[2])
			{
				return 2;
			}
			break;
		case 3:	//下
			if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[0] &&
			   mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[3])
			{
				return 3;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[0])
			{
				return 1;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[3])
			{
				return 2;
			}
			break;
		case 4: //左下.
			if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[1] &&
			   mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[4])
			{
				return 3;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[1])
			{
				return 1;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[4])
			{
				return 2;
			}
			break;
		case 5:	//左上
			if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[2] &&
			   mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[5])
			{
				return 3;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[2])
			{
				return 1;
			}
			else if(mObstacleLayerList[nRow,nCol]!= null && mObstacleLayerList[nRow,nCol].zuDang[5])
			{
				return 2;
			}
			break;
		}
		// An empty obstacle cell, no wall on that axis, or a direction outside 0 to 5 gives 0.
		return 0;
	}


	/// <summary>
	/// 选中效果缩放
	/// </summary>
	/// <param name="grid"></param>
	private void GridSelect(HGrid grid)
	{
		// Scales the piece up to 1.2 over 0.2 seconds; OnFinished then scales it back to 1.
		TweenScale tween = TweenScale.Begin(grid.gameObject, 0.2f, new Vector3(1.2f,1.2f,1.2f));
		tween.method = UITweener.Method.EaseInOut;
		EventDelegate.Add(tween.onFinished, OnFinished);
	}
	
	void OnFinished() 
	{
		// UITweener.current is the tweener whose finish callback is running, so this shrinks
		// whichever piece was just scaled up.
		TweenScale tween = TweenScale.Begin(UITweener.current.gameObject, 0.2f, new Vector3(1f,1f,1f));
		tween.method = UITweener.Method.EaseInOut;
	}





	//判断某列是否移动到底部.
	bool IsColEnd(int rr,int cc)
	{
		// Returns true when no background cell exists below row rr in column cc, so the piece
		// rests at its column's bottom; rr 0 returns true at once. Example: rr 3 with
		// mBgLayerList[1,cc] set returns false.
		for(int r=rr-1;r>=0;r--)
		{
			if(mBgLayerList[r,cc]==null)
			{
				continue;
			}
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// 下落效果.
	/// </summary>
	void DownMove()
	{
		for(int i = 0; i < mMoveList.Count; i++)
		{
			// Pieces in the middle of a bounce (mIsDouing) are skipped, so the bounce tween and
			// this step never move the same piece together.
			if(mMoveList[i].mIsMoveY && !mMoveList[i].mIsDouing)
			{
				if(mMoveList[i] == null)
				{
					mMoveList.RemoveAt(i--);
					continue;
				}
				
				Vector3 pos = mMoveList[i].transform.localPosition;
				// rowInMap already holds the destination set by DownCheck; only the transform is
				// still travelling there.
				pos.y -= downSpeedY;
				mMoveList[i].transform.localPosition = pos;
				if(mMoveList[i].mLineItemShanGuang!=null)
				{
					mMoveList[i].mLineItemShanGuang.transform.localPosition=new Vector3(pos.x,pos.y,mMoveList[i].mLineItemShanGuang.transform.localPosition.z);
				}
				Vector2 cellPos = GridPostionToScenePostion(mMoveList[i].rowInMap, mMoveList[i].colInMap);
				// Landing is detected when the integer parts of the current y and the target
				// cell's y are equal.
				if((int)cellPos.y == (int)pos.y)
				{
					HGrid hgrid=mMoveList[i];
					mMoveList[i].mIsMoveY = false;
					if(mMoveList[i].mLineItemShanGuang != null)
					{
						mMoveList[i].mLineItemShanGuang =  null;
					}
					// flagYaoshiClear suppresses the landing bounce for the pieces handled below.
					bool flagYaoshiClear=false;
					if(mMoveList[i].oObjectType==OObjectType.OTypeYaoShi)
					{
						// A key piece at the bottom of its column is cleared after 0.5 seconds.
						// Moving mClearStaus from 0 to 1 stops a later landing from scheduling it
						// twice. A key that lands anywhere else calls UnLock on its cell instead,
						// and it gets no bounce in either case.
						if(IsColEnd(mMoveList[i].rowInMap,mMoveList[i].colInMap))
						{
							if(mMoveList[i].mClearStaus==0)
							{
								mMoveList[i].mClearStaus=1;	//这是消除动画播放后的消除，需要特殊加一个非该行为的动画播放.
								mTimeManager.AddTimer(new Timer(0.5f,
								                                new Timer.EventHandler(OnClearActionComplete_Timer_Nothing),
								                                mMoveList[i]));
							}
						}
						else
						{
							UnLock(mMoveList[i].rowInMap,mMoveList[i].colInMap);
						}
						flagYaoshiClear=true;
					}
					// Timer pieces are handled only at the column bottom; elsewhere they land
					// normally and bounce.
					if(mMoveList[i].oObjectType==OObjectType.OTypeTimer)
					{
						if(IsColEnd(mMoveList[i].rowInMap,mMoveList[i].colInMap))
						{
							if(mMoveList[i].mClearStaus==0)
							{
								mMoveList[i].mClearStaus=1;	//这是消除动画播放后的消除，需要特殊加一个非该行为的动画播放.
								mTimeManager.AddTimer(new Timer(0.5f,
								                                new Timer.EventHandler(OnClearActionComplete_Timer_Nothing),
								                                mMoveList[i]));
							}
							flagYaoshiClear=true;
						}
					}
					// RemoveAt with i-- keeps the loop on the entry that shifts into this index.
					mMoveList.RemoveAt(i--);
					// DownCheck runs after each landing so pieces above, and this piece itself,
					// can start their next step. If it set mIsMoveY again, the bounce is skipped.
					DownCheck();
					if(!flagYaoshiClear)
					{
						if(hgrid.mIsMoveY==false)
						{
							DownOneBegin(hgrid);
						}
					}
				}
			}
		}
		
		// New pieces fall from above the board through the scene heights of rows 8, 7 and 6 in
		// their column and join the board at row 6.
		for(int i = 0; i < mNewObject.Count; i++)
		{
			Vector3 pos = mNewObject[i].transform.localPosition;
			pos.y -= downSpeedY;
			mNewObject[i].transform.localPosition = pos;
			
			Vector2 cellPos = GridPostionToScenePostion(8, mNewObject[i].colInMap);
			if((int)cellPos.y == (int)pos.y)
			{
				// mNewObjectDown holds one new piece per column between the row 8 and row 7
				// heights. A later piece reaching row 8 is pushed back up by one step and waits,
				// so new pieces in a column stay about a row apart.
				if(mNewObjectDown[mNewObject[i].colInMap]!=null)
				{
					pos.y+=downSpeedY;
					mNewObject[i].transform.localPosition=pos;
					continue;
				}
				mNewObjectDown[mNewObject[i].colInMap]=mNewObject[i];
			}
			cellPos = GridPostionToScenePostion(7, mNewObject[i].colInMap);
			if((int)cellPos.y == (int)pos.y)
			{
				// Reaching the row 7 height frees the column's slot for the next new piece.
				mNewObjectDown[mNewObject[i].colInMap]=null;
			}
			cellPos = GridPostionToScenePostion(6, mNewObject[i].colInMap);
			if((int)cellPos.y == (int)pos.y)
			{
				// While row 6 is still occupied, the piece is held at this height.
				if(mObjectLayerList[6,mNewObject[i].colInMap]!=null)
				{
					pos.y+=downSpeedY;
					mNewObject[i].transform.localPosition=pos;
				}
				else
				{
					HGrid hgrid=mNewObject[i];
					mNewObject[i].mIsMoveY = false;
					// The piece becomes a board piece only here. Keys call UnLock on arrival, and
					// DownCheck may then move the piece further down.
					mNewObject[i].rowInMap = 6;
					mObjectLayerList[mNewObject[i].rowInMap, mNewObject[i].colInMap] = mNewObject[i];
					if(mNewObject[i].oObjectType==OObjectType.OTypeYaoShi)
					{
						UnLock(mNewObject[i].rowInMap,mNewObject[i].colInMap);
					}
					mNewObject.RemoveAt(i--);
					DownCheck();
					if(hgrid.mIsMoveY==false)
					{
						DownOneBegin(hgrid);
					}
				}
			}
		}
		if(mIsGameOverFlag==true)
		{
			// Refilling waits until nothing is falling. If no column needed a piece, the flag is
			// cleared and IsGameOver runs.
			if(mMoveList.Count==0 && mNewObject.Count==0)
			{
				bool created=false;
				// mCloneGridTemp is reused as a template for every column. Its own row and column
				// are saved here and restored after the loop.
				HGrid template=mCloneGridTemp;
				int savedRow=template.rowInMap;
				int savedCol=template.colInMap;
				for(int i=0;i<colCount;i++)
				{
					template.colInMap=i;
					// IsCreateOneObjForGrid gives the number of pieces column i needs; the loop
					// creates that many from the template with its column set to i.
					int missing=IsCreateOneObjForGrid(i);
					while(missing>0)
					{
						CreateOneObjForGrid(template);
						missing--;
						created=true;
					}
				}
				template.rowInMap=savedRow;
				template.colInMap=savedCol;
				if(created==false)
				{
					mIsGameOverFlag=false;
					IsGameOver();
				}
			}
		}
		// Looks for any cell where CheckLine finds a possible move. mIsChange is cleared first, so
		// the scan runs once for each change.
		if(mIsChange==true && mMoveList.Count==0 && mNewObject.Count==0 && CurGameStatus==GameStatus.game_playing)
		{
			mIsChange=false;
			bool flagFind=false;
			for(int r=0;r<rowCount;r++)
			{
				for(int c=0;c<colCount;c++)
				{
					// mCheckLine is emptied before every CheckLine call so each call starts with
					// an empty list.
					if(mBgLayerList[r,c]!=null && mObjectLayerList[r,c]!=null)
					{
						//找可以旋转的块.
						mCheckLine.Clear();
						if(CheckLine(r,c))
						{
							mIsChange =false;
							flagFind=true;
							break;
						}
					}
				}
				if(flagFind)
				{
					break;
				}
			}
			// With no possible move anywhere, SetRef runs after 0.5 seconds to recolour the
			// pieces.
			if(!flagFind)
			{
				Invoke("SetRef",0.5f);
			}
		}


		// A XuanZhuan requested when a touch ended is held back until falling and spawning have
		// finished.
		if(mIsGridTouchEnd==true && mMoveList.Count==0 && mNewObject.Count==0 && CurGameStatus==GameStatus.game_playing )
		{
			mIsGridTouchEnd =false;
			XuanZhuan();
		}
	}
		
	
	/// <summary>
	/// Starts the recolour by playing two arrow effects and lowering the depth of every
	/// recolourable piece; OnResetComplete does the recolour when the first effect ends.
	/// </summary>
	public void SetRef()
	{
		// Only the first effect has a completion callback, so the recolour in OnResetComplete runs
		// once even though two arrow effects play.
		PlayEffect ("jiantou_e",
		            "animation",
		            gameObject,
		            mFab_Jiantou,
		            OnResetComplete,
		            OnClearActionSelf,
		            0,0,false,false);
		PlayEffect ("jiantou_e",
		            "animation",
		            gameObject,
		            mFab_Jiantou2,
		            null,
		            OnClearActionSelf,
		            0,0,false,false);
		//先把需要换颜色的depth弄低.
		for(int r=0;r<rowCount;r++)
		{
			for(int c=0;c<colCount;c++)
			{
				if(mObjectLayerList[r,c]==null)
				{
					continue;
				}
				// Only these five piece types are recoloured; OnResetComplete tests the same set.
				if(mObjectLayerList[r,c].oObjectType==OObjectType.OTypeYinBi ||
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeZhiBi ||
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeLaoTou ||
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeZhaDan || 
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeTimer)
				{
					// Depth -1 keeps these pieces behind the arrow effect while it plays.
					// OnResetComplete restores the depth to 2.
					mObjectLayerList[r,c].GetComponent<UIWidget>().depth=-1;
				}
			}
		}
	}
	//动画播放完.
	public void OnResetComplete(GameObject curobj, GameObject aniobj)
	{
		//调整颜色
		for(int r=0;r<rowCount;r++)
		{
			for(int c=0;c<colCount;c++)
			{
				if(mObjectLayerList[r,c]==null)
				{
					continue;
				}
				if(mObjectLayerList[r,c].oObjectType==OObjectType.OTypeYinBi ||
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeZhiBi ||
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeLaoTou ||
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeZhaDan ||
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeTimer)
				{
					// Random.Range with int bounds excludes the upper bound, so colours run from 1
					// to maxColor. With maxColor 5, a piece gets 1 to 5 and never 0.
					mObjectLayerList[r,c].oColorType=(OColorType)Random.Range(1,((int)maxColor+1));
					mObjectLayerList[r,c].UpdateForData();
				}
			}
		}

		for(int r=0;r<rowCount;r++)
		{
			for(int c=0;c<colCount;c++)
			{
				if(mObjectLayerList[r,c]==null)
				{
					continue;
				}
				if(mObjectLayerList[r,c].oObjectType==OObjectType.OTypeYinBi ||
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeZhiBi ||
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeLaoTou ||
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeZhaDan ||
				   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeTimer)
				{
					mObjectLayerList[r,c].GetComponent<UIWidget>().depth=2;
				}
			}
		}

		// Setting mIsChange makes DownMove look for a move again once nothing is falling. The
		// colours are random, so another recolour can follow.
		mIsChange =true;
	}
	
	/// <summary>
	/// Bounce after landing: the piece moves 5 units up over 0.075 seconds, DownOneEnd moves it 5
	/// units back down, and DownOneEndComplete clears mIsDouing. DownMove skips the piece while
	/// mIsDouing is set.
	/// </summary>
	void DownOneBegin(HGrid hgrid)
	{
		hgrid.mIsDouing=true;
		Vector3 objPos=hgrid.transform.localPosition;
		TweenPosition tween =TweenPosition.Begin(hgrid.gameObject,0.075f,new Vector3(objPos.x,objPos.y+5f,objPos.z));
		tween.method =UITweener.Method.EaseInOut;
		EventDelegate onFinish=new EventDelegate(DownOneEnd);
		// oneShot removes the delegate after it fires. TweenPosition.Begin reuses the tweener
		// already on the object, so a kept delegate would fire again on later tweens.
		onFinish.oneShot =true;
		tween.AddOnFinished(onFinish);
	}
	void DownOneEnd()
	{
		// UITweener.current is the upward tween that just finished, so the downward tween acts on
		// the same piece.
		Vector3 objPos=UITweener.current.transform.localPosition;
		TweenPosition tween =TweenPosition.Begin(UITweener.current.gameObject,0.075f,new Vector3(objPos.x,objPos.y-5f,objPos.z));
		tween.method =UITweener.Method.EaseInOut;
		EventDelegate onFinish=new EventDelegate(DownOneEndComplete);
		onFinish.oneShot =true;
		tween.AddOnFinished(onFinish);
	}
	void DownOneEndComplete()
	{
		// The tweened object carries an HGrid, since DownOneBegin only starts these tweens on
		// HGrid objects.
		HGrid hgrid=UITweener.current.GetComponent<HGrid>();
		hgrid.mIsDouing=false;
	}
	
	/// <summary>
	/// 下沉及填补.
	/// </summary>
	void DownCheck()
	{
		// Nothing is moved or cleared while mIsFly or mIsClear is set; later calls from DownMove
		// try again.
		if(mIsFly || mIsClear)
		{
			return;
		}
		//行循环：找出哪些棋子下沉，哪些棋子加入下落列表.
		for(int r = 1; r < rowCount; r++)
		{
			// Rows go upward from 1, so after a piece leaves row r, the piece above it can see the
			// emptied cell and be moved in the same pass.
			for(int c = 0; c < colCount; c++)
			{
				if(mObjectLayerList[r, c] != null)	//有棋子.
				{
					if( !mObjectLayerList[r, c].mIsMoveY && //目前棋子不是正在下落中.
						!IsIndexInvalid(r - 1 ,c) &&			//上一格的不是空格.
						mObjectLayerList[r - 1, c] == null && //上格的格子是空的.
						!mObjectLayerList[r, c].IsNoMove())
					{
						bool checkFlag=false;
						// A piece held by an immovable second-layer item stays where it is.
						if(mObjectLayer2List[r,c]!=null)	//存在冰块层的.
						{
							if(mObjectLayer2List[r,c].IsNoMove())	//冰块有障碍，则不能动.
							{
								//有冰块的不需要管.
								continue;
							}
						}
						int checkRow=r-1;
						for(;checkRow>=0;checkRow--)
						{
							// checkRow stops at the nearest row below r that has a background
							// cell; if none exists, it ends at -1 and checkFlag stays false. That
							// cell accepts the piece only if it has no piece and its second layer
							// is empty or not OTypeBingKuai.
							if(mBgLayerList[checkRow,c]!=null)
							{
								if(mObjectLayerList[checkRow,c]==null)
								{
									if(mObjectLayer2List[checkRow,c]==null)
									{
										checkFlag=true;
									}
									else
									{
										if(mObjectLayer2List[checkRow,c].oObjectType==OObjectType.OTypeBingKuai)
										{
											checkFlag=false;
										}
										else
										{
											checkFlag=true;
										}
									}
								}
								else
								{
									if(mObjectLayerList[checkRow,c].IsNoMove())
									{
										checkFlag=false;
									}
								}
								break;
							}
						}
						// The move is booked at once: rowInMap and the array point at the
						// destination while the transform is still at the old cell, and DownMove
						// animates the drop.
						if(checkFlag==true)
						{
							mObjectLayerList[r, c].mIsMoveY = true;
							mObjectLayerList[r,c].rowInMap=checkRow;
							mObjectLayerList[checkRow,c] = mObjectLayerList[r, c];
							mObjectLayerList[r, c] = null;
							mMoveList.Add (mObjectLayerList[checkRow,c]);
						}
					}
				}
			}
		}
		//判断消除棋子
		for(int r = 0; r < rowCount; r++)
		{
			for(int c = 0; c < colCount; c++)
			{
				// Timer and key pieces that are not falling, rest at row 0 or above an empty cell,
				// carry no ice and have no board below them are cleared after 0.3 seconds.
				// mClearStaus limits this to one timer per piece.
				if(mObjectLayerList[r, c] != null && !mObjectLayerList[r, c].mIsMoveY)
				{
					if(r==0 || (!IsIndexInvalid(r - 1 ,c) && mObjectLayerList[r-1,c]==null))	//等于这一行是空的.
					{
						if(mObjectLayerList[r,c].oObjectType==OObjectType.OTypeTimer ||
						   mObjectLayerList[r,c].oObjectType==OObjectType.OTypeYaoShi)
						{
							bool checkFlag=false;
							if(mObjectLayer2List[r,c]==null)	//不存在冰块层的.
							{
								checkFlag=true;
							}
							else
							{
								if(mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai)	//冰块有障碍，则不能动.
								{
									//有冰块的不需要管.
									checkFlag=false;
								}
								else
								{
									checkFlag=true;
								}
							}
							if(checkFlag && IsColEnd(r,c))
							{
								if(mObjectLayerList[r,c].mClearStaus==0)
								{
									mObjectLayerList[r,c].mClearStaus=1;	//这是消除动画播放后的消除，需要特殊加一个非该行为的动画播放.
									mTimeManager.AddTimer(new Timer(0.3f,
									                                new Timer.EventHandler(OnClearActionComplete_Timer_Nothing),
									                                mObjectLayerList[r,c]));
								}
							}
						}
					}
				}
			}
		}
	}
		
	private void ShowMapData()
	{
		// Logs the board's colours with the top row first, one line per row, and 0 for an empty
		// cell. A piece whose colour value is 0 prints the same as an empty cell.
		string txt=string.Empty;
		for(int r=rowCount-1;r>=0;r--)
		{
			for(int c=0;c<colCount;c++)
			{
				if(mObjectLayerList[r,c]!=null)
				{
					txt+=string.Empty+(int)mObjectLayerList[r,c].oColorType+",";
				}
				else
				{
					txt+="0,";
				}
			}
			txt+="\n";
		}
		Debug.Log (txt);
	}
		
	/// <summary>
	/// 当消除元素飞到游戏条时的处理
	/// </summary>
	/// <param name="row"></param>
	/// <param name="col"></param>
	private void CompleteEvent(int row,int col,bool isfly=false)
	{
		// Does nothing unless the game is playing, and nothing for a cell without a background.
		if(CurGameStatus!=GameStatus.game_playing)
		{
			return ;
		}
		if(mBgLayerList[row,col]==null)
		{
			return ;
		}
		// Background cells step toward yellow: OBackBlue1 becomes OBackBlue and OBackBlue becomes
		// OBackYello, so a Blue1 cell needs two calls. OBackTrans flips mTransType between 0 and
		// 1, and yellow or any other type stays as it is.
		switch (mBgLayerList[row,col].oBackType)
		{
		case OBackType.OBackYello:
			break;
		case OBackType.OBackBlue:	//变黄色
			mBgLayerList[row,col].oBackType=OBackType.OBackYello;
			mBgLayerList[row,col].UpdateForData();
			break;
		case OBackType.OBackBlue1:	//变蓝色
			mBgLayerList[row,col].oBackType=OBackType.OBackBlue;
			mBgLayerList[row,col].UpdateForData();
			break;
		case OBackType.OBackTrans:	//变色
			mBgLayerList[row,col].mTransType=(mBgLayerList[row,col].mTransType+1)%2;
			mBgLayerList[row,col].UpdateForData();
			break;
		}
		// The battle window refresh runs even when the cell's type did not change.
		Global.g_MainUI.GetwinBattle ().UpdateItemInfo ();
	}
}
