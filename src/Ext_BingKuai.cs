/*
 * Handles layered blocks of type OTypeBingKuai on an offset hexagon grid. ClearBingKuaiCheck
 * queues such blocks next to a given cell, and ClearBingKuai or ClearBingKuaiNoClearList later
 * strip one layer from each queued block through ClearBingKuaiExe. Before stripping, both clear
 * passes drop any queued block that currently sits on a cell listed in the map's mZhiBiFlyList.
 * _ClearList and _ClearListBool are shared state: the check fills them and the clear passes read
 * them, so a round's checks run before its clear pass, and ClearBingKuaiList empties both lists
 * between rounds. IsHexagonIndex separately answers whether two cells are neighbors with no
 * blocked edge between them, using the same column-parity neighbor offsets as ClearBingKuaiCheck.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class Ext_BingKuai:HBase
{
	/// <summary>
	/// Blocks queued by ClearBingKuaiCheck, unique by reference. A clear pass may overwrite an
	/// entry with null to mark it skipped.
	/// </summary>
	List<HGrid> _ClearList=new List<HGrid>();
	/// <summary>
	/// Parallel to _ClearList by index: an entry is true once ClearBingKuaiNoClearList has
	/// processed it. Every Add to one list in ClearBingKuaiCheck also adds to the other, which
	/// keeps the indexes aligned.
	/// </summary>
	List<bool> _ClearListBool=new List<bool>();
	public Ext_BingKuai(HLHexagonMap map):base(map)
	{
	}
	/// <summary>
	/// Returns true only when the touched cell is one of the six neighbors of the source cell and
	/// nothing blocks the step. The source's zuDang edge facing the touch cell must be unset, and
	/// so must the touch cell's opposite edge (index plus 3, modulo 6). The object on the touch
	/// cell must also not report IsNoTouch. Null obstacle or object entries count as open.
	/// Non-neighbors, including the same cell, fall through to false. Nothing checks bounds, so
	/// both cells must lie inside the layer arrays.
	/// </summary>
	public bool IsHexagonIndex(int nRowSrc,int nColSrc,int nRowTouch,int nColTouch)
	{
		// Neighbor offsets depend on column parity. For an even column the diagonal neighbors are
		// in row-1, e.g. (4,2) touches (3,1) and (3,3). For an odd column they are in row+1, e.g.
		// (4,3) touches (5,2) and (5,4). Edge 1 faces the col+1 neighbor in the higher of its two
		// rows and edge 2 faces the one in the lower row. Edges 5 and 4 do the same on the col-1
		// side.
		if(nColSrc%2==0)
		{
			if(nRowSrc+1==nRowTouch&&nColSrc==nColTouch)
			{
				// Edge 0 faces row+1 and edge 3 faces row-1. Each test pairs the source edge with
				// the opposite edge on the touch cell.
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[0]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[3]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
			else if(nRowSrc-1==nRowTouch&&nColSrc==nColTouch)
			{
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[3]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[0]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
			else if(nRowSrc==nRowTouch&&nColSrc+1==nColTouch)
			{
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[1]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[4]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
			else if(nRowSrc==nRowTouch&&nColSrc-1==nColTouch)
			{
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[5]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[2]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
			else if(nRowSrc-1==nRowTouch&&nColSrc+1==nColTouch)
			{
				// Even column, col+1 neighbor in row-1: source edge 2 meets touch edge 5.
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[2]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[5]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
			else if(nRowSrc-1==nRowTouch&&nColSrc-1==nColTouch)
			{
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[4]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[1]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
		}
		else
		{
			// Odd column: the row+1 diagonals use edge pairs 1/4 and 5/2, while the same-row
			// neighbors use 2/5 and 4/1, mirroring the even-column layout.
			if(nRowSrc+1==nRowTouch&&nColSrc==nColTouch)
			{
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[0]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[3]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
			else if(nRowSrc-1==nRowTouch&&nColSrc==nColTouch)
			{
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[3]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[0]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
			else if(nRowSrc+1==nRowTouch&&nColSrc+1==nColTouch)
			{
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[1]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[4]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
			else if(nRowSrc+1==nRowTouch&&nColSrc-1==nColTouch)
			{
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[5]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[2]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
			else if(nRowSrc==nRowTouch&&nColSrc+1==nColTouch)
			{
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[2]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[5]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
			else if(nRowSrc==nRowTouch&&nColSrc-1==nColTouch)
			{
				if((HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc]!=null&&(HLHexagonMap.mObstacleLayerList[nRowSrc,nColSrc].zuDang[4]==true))||
				   (HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObstacleLayerList[nRowTouch,nColTouch].zuDang[1]==true))||
				   (HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch]!=null&&(HLHexagonMap.mObjectLayer2List[nRowTouch,nColTouch].IsNoTouch()==true)))
					return false;
				return true;
			}
		}
		// Reached when the touch cell is not among the six neighbors.
		return false;
	}
	/// <summary>
	/// Strips one layer from each queued block and then empties _ClearList. Unlike
	/// ClearBingKuaiNoClearList, it does not consult _ClearListBool.
	/// </summary>
	public void ClearBingKuai()
	{
		// First pass: null out any queued block that is the object currently on a cell in any
		// mZhiBiFlyList group, so the second pass leaves it alone.
		for(int i=0;i<_ClearList.Count;i++)
		{
			for(int k=0;k<_HexagonMap.mZhiBiFlyList.Count;k++)
			{
				for(int t=0;t<_HexagonMap.mZhiBiFlyList[k].Count;t++)
				{
					int rr=_HexagonMap.mZhiBiFlyList[k][t].row;
					int cc=_HexagonMap.mZhiBiFlyList[k][t].col;
					if(HLHexagonMap.mObjectLayer2List[rr,cc]==_ClearList[i])
					{
						_ClearList[i]=null;
						// Leaves both inner loops at once, since a match has already been found
						// and scanning further groups for this block would change nothing.
						goto end;
					}
				}
			}
			end:
			continue;
		}
		// Second pass: apply one hit to each surviving entry in queue order.
		for(int i=0;i<_ClearList.Count;i++)
		{
			if(_ClearList[i]!=null)
			{
				ClearBingKuaiExe(_ClearList[i]);
			}
		}
		// Emptying the list here means the next round starts from fresh ClearBingKuaiCheck calls.
		_ClearList.Clear();
	}
	/// <summary>
	/// Filters like ClearBingKuai, but keeps the list and hits each entry at most once, guarded by
	/// its _ClearListBool flag. Repeated calls within one round therefore don't strip extra layers,
	/// and ClearBingKuaiList resets the state. A nulled entry no longer matches in
	/// ClearBingKuaiIsExists, so a later check can queue that block again as a new entry.
	/// </summary>
	public void ClearBingKuaiNoClearList()
	{
		for(int i=0;i<_ClearList.Count;i++)
		{
			for(int k=0;k<_HexagonMap.mZhiBiFlyList.Count;k++)
			{
				for(int t=0;t<_HexagonMap.mZhiBiFlyList[k].Count;t++)
				{
					int rr=_HexagonMap.mZhiBiFlyList[k][t].row;
					int cc=_HexagonMap.mZhiBiFlyList[k][t].col;
					if(HLHexagonMap.mObjectLayer2List[rr,cc]==_ClearList[i])
					{
						_ClearList[i]=null;
						goto end;
					}
				}
			}
			end:
			continue;
		}
		for(int i=0;i<_ClearList.Count;i++)
		{
			// The flag is set before the hit, so the entry counts as processed whatever
			// ClearBingKuaiExe returns.
			if(_ClearList[i]!=null&&_ClearListBool[i]==false)
			{
				_ClearListBool[i]=true;
				ClearBingKuaiExe(_ClearList[i]);
			}
		}
	}
	/// <summary>
	/// Empties both lists together, which keeps them index-aligned for the next round.
	/// </summary>
	public void ClearBingKuaiList()
	{
		_ClearList.Clear();
		_ClearListBool.Clear();
	}
	/// <summary>
	/// Linear search by reference equality over the queue. It keeps overlapping checks from queuing
	/// the same block twice.
	/// </summary>
	bool ClearBingKuaiIsExists(HGrid hg)
	{
		for(int i=0;i<_ClearList.Count;i++)
		{
			if(_ClearList[i]==hg)
				return true;
		}
		return false;
	}
	/// <summary>
	/// Applies one hit and returns how many more hits the block takes before removal; 0 means it
	/// was removed now. bingKuaiIndex sets the layer count and oColorType tracks progress. Index 0
	/// and 3 blocks go in one hit, index 1 in two (blue, green) and index 2 in three (blue, green,
	/// red). For example, an index-2 blue block returns 2, then 1, then 0 on the third call. Any
	/// other index or color combination changes nothing and returns 0.
	/// </summary>
	public int ClearBingKuaiExe(HGrid hg)
	{
		if(hg.bingKuaiIndex==0)
		{
			_HexagonMap.ClearOne(hg,0.3f);
			return 0;
		}
		if(hg.bingKuaiIndex==1)
		{
			if(hg.oColorType==OColorType.OColorBlue)
			{
				// Changing the color and calling UpdateForData refreshes the block's look.
				// ShitouSmall2 receives the block's local position and a name string for the
				// effect.
				hg.oColorType=OColorType.OColorGreed;
				hg.UpdateForData();
				_HexagonMap.ShitouSmall2(hg.transform.localPosition,"16x13_1");
				return 1;
			}
			else if(hg.oColorType==OColorType.OColorGreed)
			{
				_HexagonMap.ClearOne(hg,0.3f);
				return 0;
			}
		}
		else if(hg.bingKuaiIndex==2)
		{
			if(hg.oColorType==OColorType.OColorBlue)
			{
				hg.oColorType=OColorType.OColorGreed;
				hg.UpdateForData();
				_HexagonMap.ShitouSmall2(hg.transform.localPosition,"16x13_2");
				return 2;
			}
			else if(hg.oColorType==OColorType.OColorGreed)
			{
				// Second layer of an index-2 block: green becomes red, leaving one hit.
				hg.oColorType=OColorType.OColorRed;
				hg.UpdateForData();
				_HexagonMap.ShitouSmall2(hg.transform.localPosition,"16x13_3");
				return 1;
			}
			else if(hg.oColorType==OColorType.OColorRed)
			{
				_HexagonMap.ClearOne(hg,0.3f);
				return 0;
			}
			
		}
		else if(hg.bingKuaiIndex==3)
		{
			_HexagonMap.ClearOne(hg,0.3f);
			return 0;
		}
		return 0;
	}
	/// <summary>
	/// Queues every neighbor of (rr, cc) that is an OTypeBingKuai block with mClearStaus 0 and is
	/// not already queued, adding a false flag to _ClearListBool with each. The neighbor offsets
	/// match IsHexagonIndex. Only the coordinate that moves is bounds-checked, so (rr, cc) itself
	/// must be a valid cell. For example, at (0,2) the candidates (-1,2), (-1,1) and (-1,3) fail
	/// r&gt;=0 and are skipped.
	/// </summary>
	public void ClearBingKuaiCheck(int rr,int cc)
	{
		int r=rr;
		int c=cc;
		// Even column: the diagonal neighbors are in row-1.
		if(cc%2==0)
		{
			r=rr+1;
			c=cc;
			if(r>=0&&r<_HexagonMap.rowCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
			r=rr-1;
			c=cc;
			if(r>=0&&r<_HexagonMap.rowCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
			r=rr;
			c=cc+1;
			if(c>=0&&c<_HexagonMap.colCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
			r=rr;
			c=cc-1;
			if(c>=0&&c<_HexagonMap.colCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
			r=rr-1;
			c=cc+1;
			if(r>=0&&r<_HexagonMap.rowCount&&c>=0&&c<_HexagonMap.colCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
			r=rr-1;
			c=cc-1;
			if(r>=0&&r<_HexagonMap.rowCount&&c>=0&&c<_HexagonMap.colCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
		}
		else
		{
			// Odd column: the diagonal neighbors are in row+1.
			r=rr+1;
			c=cc;
			if(r>=0&&r<_HexagonMap.rowCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
			r=rr-1;
			c=cc;
			if(r>=0&&r<_HexagonMap.rowCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
			r=rr+1;
			c=cc+1;
			if(r>=0&&r<_HexagonMap.rowCount&&c>=0&&c<_HexagonMap.colCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
			r=rr+1;
			c=cc-1;
			if(r>=0&&r<_HexagonMap.rowCount&&c>=0&&c<_HexagonMap.colCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
			r=rr;
			c=cc+1;
			if(c>=0&&c<_HexagonMap.colCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
			r=rr;
			c=cc-1;
			if(c>=0&&c<_HexagonMap.colCount&&HLHexagonMap.mObjectLayer2List[r,c]!=null&&HLHexagonMap.mObjectLayer2List[r,c].oObjectType==OObjectType.OTypeBingKuai&&HLHexagonMap.mObjectLayer2List[r,c].mClearStaus==0&&ClearBingKuaiIsExists(HLHexagonMap.mObjectLayer2List[r,c])==false)
			{
				_ClearList.Add(HLHexagonMap.mObjectLayer2List[r,c]);
				_ClearListBool.Add(false);
			}
		}
	}
	/// <summary>
	/// Plays ShitouSmall only in states where the next ClearBingKuaiExe call removes the block: any
	/// index 0 or 3 block, a green index-1 block or a red index-2 block. Earlier layers get no
	/// effect here; ClearBingKuaiExe plays ShitouSmall2 when it strips those layers.
	/// </summary>
	public void BingEffect(HGrid hg)
	{
		if(hg.bingKuaiIndex==0)
		{
			_HexagonMap.ShitouSmall(hg.transform.localPosition,"47x40_1","16x13_1");
		}
		else if(hg.bingKuaiIndex==1)
		{
			// Empty branch: a blue index-1 block still has another layer left, so nothing plays
			// here.
			if(hg.oColorType==OColorType.OColorBlue)
			{
				
			}
			else if(hg.oColorType==OColorType.OColorGreed)
			{
				_HexagonMap.ShitouSmall(hg.transform.localPosition,"47x40_2","16x13_2");
			}
		}
		else if(hg.bingKuaiIndex==2)
		{
			// Blue and green index-2 blocks still have layers left, so only the red branch plays
			// an effect.
			if(hg.oColorType==OColorType.OColorBlue)
			{
				
			}
			else if(hg.oColorType==OColorType.OColorGreed)
			{
				
			}
			else if(hg.oColorType==OColorType.OColorRed)
			{
				_HexagonMap.ShitouSmall(hg.transform.localPosition,"47x40_3","16x13_3");
			}
		}
		else if(hg.bingKuaiIndex==3)
		{
			_HexagonMap.ShitouSmall(hg.transform.localPosition,"47x40_4","16x13_4");
		}
	}
}
