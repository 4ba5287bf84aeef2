using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Refill of the columns, the ZhiBi flight and the timers that finish a clear.
/// </summary>
public partial class HLHexagonMap : UIWidgetContainer
{
	/// <summary>
	/// How many new pieces column col needs: the empty cells that a piece falling from the top can
	/// reach. Cells without background are passed over, as DownCheck does; the count stops at the
	/// first cell nothing falls through, an immovable or frozen piece or empty ice.
	/// </summary>
	public int IsCreateOneObjForGrid(int col)
	{
		int count = 0;
		for (int r = rowCount - 1; r >= 0; r--)
		{
			if (mBgLayerList[r, col] == null)
			{
				continue;
			}
			HGrid layer2 = mObjectLayer2List[r, col];
			if (mObjectLayerList[r, col] == null)
			{
				if (layer2 != null && layer2.oObjectType == OObjectType.OTypeBingKuai)
				{
					break;
				}
				count++;
			}
			else if (mObjectLayerList[r, col].IsNoMove() || (layer2 != null && layer2.IsNoMove()))
			{
				break;
			}
		}
		return count;
	}

	/// <summary>
	/// A new coin of a random colour for the column of template. It starts at row 9 above the board
	/// and DownMove brings it down through rows 8, 7 and 6, where it enters the board.
	/// </summary>
	public void CreateOneObjForGrid(HGrid template)
	{
		HGrid grid = CloneOneObjForGrid(template);
		grid.colInMap = template.colInMap;
		grid.oObjectType = OObjectType.OTypeYinBi;
		grid.mZhiBiIndex = 0;
		grid.oColorType = (OColorType)(UnityEngine.Random.Range(1, (int)maxColor + 1));
		grid.mIsMoveY = true;
		grid.UpdateForData();

		Vector2 pos = GridPostionToScenePostion(9, grid.colInMap);
		grid.transform.localPosition = new Vector3(pos.x, pos.y, 0);
		mNewObject.Add(grid);
	}

	/// <summary>
	/// A copy of src beside it, not registered in any layer: src's row is hidden while it is
	/// copied, so the copy's OnEnable leaves src's cell alone. The copy keeps no clear, fall or
	/// line state of src.
	/// </summary>
	public HGrid CloneOneObjForGrid(HGrid src)
	{
		int row = src.rowInMap;
		src.rowInMap = -1;
		GameObject obj = NGUITools.AddChild(src.transform.parent.gameObject, src.gameObject);
		src.rowInMap = row;

		HGrid grid = obj.GetComponent<HGrid>();
		grid.mClearStaus = 0;
		grid.mIsMoveY = false;
		grid.mIsDouing = false;
		grid.mIsFlyDie = false;
		grid.mZhiBiClearIndex = -1;
		grid.mLine = null;
		grid.mLineItem = null;
		grid.mLineItemShanGuang = null;
		return grid;
	}

	/// <summary>
	/// The ZhiBi flies from grid along direction fangxiang (a gMask value) to the edge of the board
	/// or the first wall, hitting one cell every flySpaceTime; 10 to 15 fly both ways along the
	/// axis of fangxiang - 10. Each path is kept in mZhiBiFlyList while it flies. When all its
	/// flights end after flytime, the ZhiBi itself is removed.
	/// </summary>
	public void ZhiBiFlyFromFangXiang(HGrid grid, int fangxiang)
	{
		int[] fxs;
		if (fangxiang >= 10)
		{
			fxs = new int[] { (fangxiang - 10) % 6, (fangxiang - 10 + 3) % 6 };
		}
		else
		{
			fxs = new int[] { fangxiang % 6 };
		}
		// Row step of each direction for an even and an odd column, and the column step.
		int[] evenRow = new int[] { 1, 0, -1, -1, -1, 0 };
		int[] oddRow = new int[] { 1, 1, 0, -1, 0, 1 };
		int[] colStep = new int[] { 0, 1, 1, 0, -1, -1 };

		grid.mClearStaus = 2;
		mIsFly = true;
		int flyLeft = fxs.Length;
		for (int k = 0; k < fxs.Length; k++)
		{
			int fx = fxs[k];
			List<GridPostion> line = new List<GridPostion>();
			int row = grid.rowInMap;
			int col = grid.colInMap;
			while (true)
			{
				int nextRow = row + (col % 2 == 0 ? evenRow[fx] : oddRow[fx]);
				int nextCol = col + colStep[fx];
				if (IsIndexInvalid(nextRow, nextCol) || IsZuDangForFX(row, col, nextRow, nextCol, fx))
				{
					break;
				}
				row = nextRow;
				col = nextCol;
				line.Add(GridPostion.get().init(row, col));
			}
			mZhiBiFlyList.Add(line);
			mCurZhiBiFlyCount++;

			for (int n = 0; n < line.Count; n++)
			{
				int hitRow = line[n].row;
				int hitCol = line[n].col;
				mTimeManager.AddTimer(new Timer(flySpaceTime * (n + 1), delegate(Timer t, Object obj)
				{
					t.Destroy();
					// Ice on the cell takes the hit; otherwise the piece is cleared, except keys,
					// locks and nets, which a bomb leaves too.
					HGrid target = mObjectLayer2List[hitRow, hitCol];
					if (target != null && target.oObjectType == OObjectType.OTypeBingKuai)
					{
						if (target.mClearStaus == 0)
						{
							target.mIsFlyDie = true;
							target.mZhiBiClearIndex = fx;
							if (_BingKuai.ClearBingKuaiExe(target) > 0)
							{
								target.mIsFlyDie = false;
							}
						}
						return;
					}
					target = mObjectLayerList[hitRow, hitCol];
					if (target != null && target.mClearStaus == 0 &&
					    target.oObjectType != OObjectType.OTypeYaoShi &&
					    target.oObjectType != OObjectType.OTypeSuoTou &&
					    target.oObjectType != OObjectType.OTypeWangGe)
					{
						target.mIsFlyDie = true;
						target.mZhiBiClearIndex = fx;
						// Scored per piece as the LaoTou's wipe scores its colour (ClearTongSe);
						// stones and brick walls score nothing there either.
						if (target.oObjectType != OObjectType.OTypeShiKuai && target.oObjectType != OObjectType.OTypeShiKuai2 &&
						    target.oObjectType != OObjectType.OTypeZhuanQiang)
						{
							ValueCount(1, target.oObjectType == OObjectType.OTypeZhiBi ? 1 : 0, target.oObjectType == OObjectType.OTypeLaoTou ? 1 : 0, false);
						}
						ClearOne(target, 0.3f);
					}
				}, null));
			}

			mTimeManager.AddTimer(new Timer(flytime, delegate(Timer t, Object obj)
			{
				t.Destroy();
				mCurZhiBiFlyCount--;
				flyLeft--;
				if (flyLeft == 0 && grid != null)
				{
					// Leaving the layer through OnDisable empties its cell for the refill.
					grid.gameObject.SetActive(false);
					GameObject.Destroy(grid.gameObject);
				}
				// The refill and the game-over check run once the board has settled.
				mIsGameOverFlag = true;
			}, null));
		}
	}

	/// <summary>
	/// Called after every finished clear and when the last flight has ended. With nothing flying
	/// the paths are released and mIsFly drops; with no clear pending mIsClear drops, so DownCheck
	/// and DownMove can go on.
	/// </summary>
	public void ClearZhiBiFlyList()
	{
		if (mCurZhiBiFlyCount <= 0)
		{
			mCurZhiBiFlyCount = 0;
			for (int k = 0; k < mZhiBiFlyList.Count; k++)
			{
				for (int n = 0; n < mZhiBiFlyList[k].Count; n++)
				{
					mZhiBiFlyList[k][n].SetNull();
				}
			}
			mZhiBiFlyList.Clear();
			mIsFly = false;
		}
		if (mCurClearCount <= 0)
		{
			mCurClearCount = 0;
			mIsClear = false;
		}
	}

	/// <summary>
	/// Timer end of a clear that ClearOne started without an effect callback.
	/// </summary>
	public void OnClearActionComplete_Timer(Timer t, Object obj)
	{
		t.Destroy();
		HGrid grid = obj as HGrid;
		OnClearActionComplete(grid != null ? grid.gameObject : null, null);
	}

	/// <summary>
	/// Timer set by DownMove and DownCheck for a key or timer piece that has come to rest at the
	/// bottom: only now is its clear started. No move counts it down, so the board's refill is
	/// raised here; a key leaves its cell at once (a timer flies to the clock first and leaves its
	/// cell at the end of the flight), so the column falls when the clear is done.
	/// </summary>
	public void OnClearActionComplete_Timer_Nothing(Timer t, Object obj)
	{
		t.Destroy();
		HGrid grid = obj as HGrid;
		if (grid != null)
		{
			ClearOne(grid, 0.3f);
			if (grid.oObjectType == OObjectType.OTypeYaoShi)
			{
				grid.gameObject.SetActive(false);
			}
			mIsGameOverFlag = true;
		}
	}
}
