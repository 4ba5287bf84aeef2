/*
 * Keeps a 7x7 hexagon board in five static layer arrays indexed [row, col] and drives play on it:
 * edge, background, object, obstacle and a second object layer. Add and Remove write the arrays,
 * and Start places every stored grid at its scene position while loading prefabs and sounds.
 * Update re-lays the board every frame in the editor; in play it drives falling, the time
 * countdown and colour flips. IsGameOver turns the pending score and the step or time use into a
 * win or a loss. The end sequence then moves through statuses 1, 2 and 3, with DoGameOver as the
 * effect callback and Global.g_MainUI receiving the result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

[AddComponentMenu("HLTool/Hexagon/Map"), ExecuteInEditMode]
public partial class HLHexagonMap : UIWidgetContainer
{
	/// <summary>
	/// Awake overwrites levelType, levelStepOrTime and levelGold from Global.g_SelCurLevel when it
	/// is set, so inspector values only matter without a selected level.
	/// </summary>
	public OLevelType levelType;
	/// <summary>
	/// Budget of steps or seconds. CurlevelStepOrTime counts what has been used, and a loss is
	/// reached once used &gt;= budget.
	/// </summary>
	public int levelStepOrTime = 5;
	/// <summary>
	/// Start and Update loop up to rowCount and colCount over arrays fixed at 7x7, so both must
	/// stay at most 7.
	/// </summary>
	public int rowCount = 7;
	public int colCount = 7;
	public int gridWidth = 118;
	public int gridHeight = 102;
	/// <summary>
	/// Start sets this to 88 (44 * 2), so the initializer and any inspector value are replaced
	/// before play.
	/// </summary>
	public int downSpeedY = 4;

	/// <summary>
	/// A win needs CurGetGlods &gt;= levelGold * 0.5 and IsBgComplete(); for example levelGold 1000
	/// needs 500 gold.
	/// </summary>
	public int levelGold;
	private int maxType = 4;
	/// <summary>
	/// Random colours are drawn with Random.Range(1, (int)maxColor + 1). The integer overload
	/// excludes its upper bound, so values run from 1 to (int)maxColor inclusive.
	/// </summary>
	public OColorType maxColor = OColorType.OColorGreed;

	/// <summary>
	/// The layers are static, so every instance shares them and they outlive this component until
	/// Init replaces them.
	/// </summary>
	public static HGrid[,] mEdgeLayerList = new HGrid[7, 7];
	public static HGrid[,] mBgLayerList = new HGrid[7, 7];
	public static HGrid[,] mObjectLayerList = new HGrid[7, 7];
	public static HGrid[,] mObstacleLayerList = new HGrid[7, 7];
	public static HGrid[,] mObjectLayer2List = new HGrid[7, 7];
	List<HGrid> mNewObject = new List<HGrid>();

	/// <summary>
	/// Holds one entry per board column, matching the seven columns of the layer arrays.
	/// </summary>
	HGrid[] mNewObjectDown = new HGrid[7];
	bool[] mNewObjectDownInitFlag = new bool[7];

	/// <summary>
	/// Update's time-loss handling waits until both this list and mNewObject are empty, so the
	/// board has settled first.
	/// </summary>
	List<HGrid> mMoveList = new List<HGrid>();
	List<HGrid> mTouchLine = new List<HGrid>();
	private int mLineYingbiCount = 0;
	private int mLineZhibiCount = 0;
	private int mLineLaotouCount = 0;

	List<HGrid> mTouchItem = new List<HGrid>();
	/// <summary>
	/// Update waits for this to reach zero before ClearZhiBiFlyList and DownCheck. IsGameOver also
	/// waits for zero before it converts leftover steps.
	/// </summary>
	private int mCurZhiBiFlyCount = 0;
	public List<List<GridPostion>> mZhiBiFlyList = new List<List<GridPostion>>();

	/// <summary>
	/// In play Start adds 70 to mOffsetY. In the editor Update moves a "DebugLayer" object to
	/// (mOffsetX, mOffsetY).
	/// </summary>
	public int mOffsetX = 0;
	public int mOffsetY = 0;
	/// <summary>
	/// When true and no NewPlayer is present, every OTypeYinBi grid gets a random colour as the
	/// board is laid out.
	/// </summary>
	bool mIsRandom = true;

	GameObject mFabLine;

	public bool _IsRandAddTimeOrStep;
	public bool _IsRandShiKuai;
	public bool _IsRandWenHao;

	TimerManager mTimeManager;
	/// <summary>
	/// Filled from the NewPlayer object's colliders in PlayerShow; IsInPlayerGrids restricts cells
	/// to these while the array is non-empty.
	/// </summary>
	BoxCollider[] mPlayerGrids;
	/// <summary>
	/// Makes PlayerShow call InitItemXiaoGuo only on its first run, even though SetGameStatus can
	/// schedule PlayerShow again.
	/// </summary>
	bool mIsOneRun;
	bool mIsAutoLaotouAndZhibi;
	bool mIsClearWang;

	GameObject mFab_YingBi;
	GameObject mFab_BeiBan;
	GameObject mFab_BeiBan2;
	GameObject mFab_SmallYingbi;
	GameObject mFab_ZBDL;
	GameObject mFab_Wei_Blue;
	GameObject mFab_ZD2;
	GameObject mFab_Jiantou;
	GameObject mFab_Jiantou2;
	GameObject mFab_ZuDangWang;
	GameObject mFab_Unlock;
	GameObject mFab_Unlock2;
	GameObject mFab_LineItem;
	GameObject mFab_LineItem_Shan;
	GameObject mFab_LineItem_Shan2;
	GameObject mFab_LaoTou;
	GameObject mFab_LaoTou2;
	GameObject mFab_WinOrLose;
	GameObject mFab_WinOrLose2;
	GameObject mFab_ShiTou_small;
	GameObject mFab_Remove;
	GameObject mFab_Remove2;
	GameObject mFab_TimeOrStep;
	public GameObject mFab_Daoju;
	public GameObject mFab_Daoju2;
	public GameObject mFab_DaojuBox;
	public GameObject mFab_DaojuShadow;

	/// <summary>
	/// A clone of the first object-layer grid found in play, parked off-board at (-500, -500).
	/// </summary>
	HGrid mCloneGridTemp;
	AudioClip mOldAudio;
	AudioClip mClearSound;
	AudioClip mWinSound;
	AudioClip mLoseSound;
	/// <summary>
	/// Slots 0 to 3 follow the colour order Blue, Green, Red, Yellow used by PlayLaoTouSound;
	/// mConnectSounds holds ten clips picked by PlayConnectSound.
	/// </summary>
	AudioClip[] mLaoTou1Sounds = new AudioClip[4];
	AudioClip[] mLaoTou2Sounds = new AudioClip[4];
	AudioClip[] mConnectSounds = new AudioClip[10];

	/// <summary>
	/// Set by the time countdown when the budget runs out. Update acts on it only after moves and
	/// new objects have finished.
	/// </summary>
	bool IsFaild;
	float oldtime;
	bool mIsDragFlag;

	/// <summary>
	/// Gives the edge, background, object and obstacle layers fresh 7x7 arrays, dropping references
	/// to earlier grids; mObjectLayer2List is not touched here.
	/// </summary>
	public static void Init()
	{
		mEdgeLayerList = new HGrid[7, 7];
		mBgLayerList = new HGrid[7, 7];
		mObjectLayerList = new HGrid[7, 7];
		mObstacleLayerList = new HGrid[7, 7];
	}

	/// <summary>
	/// row and col must lie in 0..6; a layer value outside the five cases is ignored.
	/// </summary>
	public static void Add(LayerType layer, int row, int col, HGrid grid)
	{
		switch (layer)
		{
			case LayerType.EdgeLayer:
				mEdgeLayerList[row, col] = grid;
				break;
			case LayerType.BgLayer:
				mBgLayerList[row, col] = grid;
				break;
			case LayerType.ObjectLayer:
				mObjectLayerList[row, col] = grid;
				break;
			case LayerType.ObstacleLayer:
				mObstacleLayerList[row, col] = grid;
				break;
			case LayerType.ObjectLayer2:
				mObjectLayer2List[row, col] = grid;
				break;
		}
	}

	/// <summary>
	/// Only clears the array slot; the grid's GameObject is left as it is.
	/// </summary>
	public static void Remove(LayerType layer, int row, int col)
	{
		switch (layer)
		{
			case LayerType.EdgeLayer:
				mEdgeLayerList[row, col] = null;
				break;
			case LayerType.BgLayer:
				mBgLayerList[row, col] = null;
				break;
			case LayerType.ObjectLayer:
				mObjectLayerList[row, col] = null;
				break;
			case LayerType.ObstacleLayer:
				mObstacleLayerList[row, col] = null;
				break;
			case LayerType.ObjectLayer2:
				mObjectLayer2List[row, col] = null;
				break;
		}
	}

	/// <summary>
	/// Runs before Start. It creates the three helper objects that Update later calls into and adds
	/// a GameLevelManger if the object lacks one.
	/// </summary>
	private void Awake()
	{
		_BingKuai   = new Ext_BingKuai(this);
		_ItemFunction = new Ext_ItemFunction(this);
		_WenHao      = new Ext_WenHao(this);

		if (transform.gameObject.GetComponent<GameLevelManger>() == null)
		{
			transform.gameObject.AddComponent<GameLevelManger>();
		}

		if (Global.g_SelCurLevel != null)
		{
            levelGold = Global.g_SelCurLevel.levelGold;
            levelStepOrTime = Global.g_SelCurLevel.levelStepOrTime;
			levelType = Global.g_SelCurLevel.levelType;
		}
	}

	private int mInvokeFlyIndex = 0;
	private int tZhiBiLastFromFangXiang = 0;
	private bool bIsExistSuoTou = false;
	private List<HGrid> mListZhiBi = new List<HGrid>();
	public GameObject objBox;
	public GameObject objShadow;
    public bool isXiaoGuoRuning = false;

    NewPlayer mNewPlayer = null;
    public bool mIsNewPlayerComplete = false;

	public enum GameStatus
	{
		game_playing = 0,
		game_reset,
		game_over_lose,
		game_over_win,
		game_stop,
		game_pause
	}
	/// <summary>
	/// Only game_playing schedules PlayerShow, by name through Invoke, 0.9 seconds later; other
	/// statuses are just stored.
	/// </summary>
	public void SetGameStatus(GameStatus eStatus)
	{
		CurGameStatus = eStatus;
		if (CurGameStatus == GameStatus.game_playing)
		{
			Invoke("PlayerShow", 0.9f);
		}
	}

	/// <summary>
	/// Returns true for every cell when no guide colliders exist. Otherwise it returns true only if
	/// some collider's local position maps to (row, col) through ScenePostionToGridPostion.
	/// </summary>
	private bool IsInPlayerGrids(int row, int col)
	{
		if (mPlayerGrids != null && mPlayerGrids.Length > 0)
		{
			bool bIsIn = false;
			for (int i = 0; i < mPlayerGrids.Length; i++)
			{
				GridPostion gridPos = ScenePostionToGridPostion(mPlayerGrids[i].transform.localPosition);
				if (gridPos.row == row && gridPos.col == col)
				{
					bIsIn = true;
					break;
				}
			}

			return bIsIn;
		}

		return true;
	}

	int zhibicount = 0;
	/// <summary>
	/// Called after the delay set by SetGameStatus. It sets up the NewPlayer guide and collects its
	/// colliders, then marks the board changed with mIsChange.
	/// </summary>
	public void PlayerShow()
	{
		if (mNewPlayer != null)
		{
			mNewPlayer.Init();
			GameObject pNewPlayer = GameObject.Find("NewPlayer");
			if (pNewPlayer != null)
			{
				mPlayerGrids = pNewPlayer.GetComponentsInChildren<BoxCollider>();
				// On device type 2 the tip is moved to a fixed position picked by the parent's
				// name, "level1" to "level5". A Hashtable returns null for a missing key, so other
				// names leave the tip where it is.
				if (Global.g_device_type == 2)
				{
					Hashtable lvinfo = new Hashtable();
					lvinfo["level1"] = new Vector2(55, 275);
					lvinfo["level2"] = new Vector2(55, 268);
					lvinfo["level3"] = new Vector2(12, 285);
					lvinfo["level4"] = new Vector2(47, 280);
					lvinfo["level5"] = new Vector2(54, 275);
					var name = pNewPlayer.transform.parent.gameObject.name;
					if (lvinfo[name] != null)
					{
						var tran = pNewPlayer.transform.parent.FindChild("NewPlayer_Tip");
						if (tran != null)
						{
							var pos = tran.localPosition;
							pos.x = ((Vector2)lvinfo[name]).x;
							pos.y = ((Vector2)lvinfo[name]).y;
							tran.localPosition = pos;
						}
					}
				}
			}
		}
		mIsChange = true;
		if (!mIsOneRun)
		{
			mIsOneRun = true;
			InitItemXiaoGuo();
		}
	}

	/// <summary>
	/// Gives back part of the used budget and resets the end status to 0 so IsGameOver can end the
	/// game again. Example: a step level with budget 20 and 20 used drops to 15 used, and the UI is
	/// sent 20 - 15 = 5.
	/// </summary>
	public void SetGameRevive()
	{
		CurGameStatus = GameStatus.game_playing;
		mIsGameEndStatus = 0;
		mIsGameOverFlag = true;
		switch (levelType)
		{
			case OLevelType.StepLevel:
				CurlevelStepOrTime -= 5;
				AddZhaDanNum(5);
				break;
			case OLevelType.TimeLevel:
				CurlevelStepOrTime -= 10;
				AddZhaDanNum(10);
				break;
		}
		Global.g_MainUI.GetwinBattle().GameStepUpdate(levelStepOrTime - CurlevelStepOrTime);
	}

	/// <summary>
	/// For a line the score grows with the square of the base. Example: 5, 1 and 0 give base 5 - 2
	/// + 1 + 0 = 4, so 160 + 440 + 180 + 330 = 1110. Outside a line the counts are paid flat, 100,
	/// 300 and 1200 each.
	/// </summary>
	private void ValueCount(int yingbi_count, int zhibi_count, int laotou_count, bool isLine)
	{
		if (isLine)
		{
			int iYBBase = yingbi_count - 2 + zhibi_count + laotou_count;
			// The clamp keeps short lines at base 0, so any line still earns at least 180.
			if (iYBBase < 0) iYBBase = 0;
			mValueCount += 10 * iYBBase * iYBBase + 110 * iYBBase + 180 + 330 * zhibi_count + 1200 * laotou_count;
		}
		else
		{
			mValueCount += yingbi_count * 100;
			mValueCount += zhibi_count * 300;
			mValueCount += laotou_count * 1200;
		}
	}
	int mValueCount = 0;

	/// <summary>
	/// Both parameters are unused, so it can serve as an effect callback or be called with nulls.
	/// At status 3 it hands the result to the main UI and removes the blocker. At status 1 it moves
	/// to status 2 and runs IsGameOver again, which starts the win-time conversion. Exceptions are
	/// logged and swallowed.
	/// </summary>
	private void DoGameOver(GameObject curobj, GameObject aniobj)
	{
		try
		{
			Global.Log("DoGameOver");
			if (Global.g_LevelManger == null)
			{
				Global.Log("Global.g_LevelManger == null");
				return;
			}
			if (mIsGameEndStatus == 3)
			{
				Global.Log("GoLose2");
				Global.g_MainUI.GameOver(this);
				if (objBox) NGUITools.Destroy(objBox);
			}
			else if (mIsGameEndStatus == 1)
			{
				Global.Log("GoLose3");
				mIsGameEndStatus = 2;
				IsGameOver();
			}
		}
		catch (Exception ex)
		{
			Global.Log("DoGameOver Exception");
			Global.Log(ex.Message);
		}
	}

	public int CurlevelStepOrTime = 0;
	public int CurGetGlods = 0;
	private int CurClearNum = 0;
	private int CurClearNumTotal = 0;
	public GameStatus CurGameStatus = GameStatus.game_reset;

	/// <summary>
	/// True only while no step or second has been used.
	/// </summary>
	public bool IsOpreate()
	{
		if (CurlevelStepOrTime == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true once the game has left game_playing. In that case it only advances the end
	/// sequence; otherwise it settles the pending score and checks for a win, then a loss.
	/// </summary>
	bool IsGameOver()
	{
		if (CurGameStatus != GameStatus.game_playing)
		{
			if (CurGameStatus == GameStatus.game_over_win)
			{
				// levelStepOrTime > CurlevelStepOrTime means steps or time are left over. Those
				// are turned into automatic clears. This only happens once no ZhiBi are flying and
				// the end sequence has reached status 2. When nothing could be cleared (a question
				// mark still turning), the check runs again on the next settle.
				if (levelStepOrTime > CurlevelStepOrTime)
				{
					mIsAutoLaotouAndZhibi = true;
					if (mCurZhiBiFlyCount == 0 && mIsGameEndStatus == 2)
					{
						if (AutoClear(levelStepOrTime - CurlevelStepOrTime)) mIsGameOverFlag = true;
						Global.g_MainUI.GetwinBattle().GameUpdate(levelStepOrTime - CurlevelStepOrTime, mValueCount);
						mValueCount = 0;
					}
				}
				else
				{
					// With nothing left to convert it still flushes the pending score, and it
					// calls DoGameOver only once AutoClear(0) reports it has finished.
					bool finished = AutoClear(0);
					Global.g_MainUI.GetwinBattle().GameUpdate(0, mValueCount);
					mValueCount = 0;
					if (finished)
					{
						mIsGameEndStatus = 3;
						DoGameOver(null, null);
					}
				}
			}
			else if (CurGameStatus == GameStatus.game_over_lose)
			{
				mIsGameEndStatus = 3;
				DoGameOver(null, null);
			}
			return true;
		}

		// Sends the remaining budget and the pending score to the battle UI. A true result
		// triggers OnWangClear once per game, guarded by mIsClearWang.
		var wangGeReached = Global.g_MainUI.GetwinBattle().GameUpdate(levelStepOrTime - CurlevelStepOrTime, mValueCount);
		if (wangGeReached && !mIsClearWang)
		{
			OnWangClear();
			mIsClearWang = true;
		}
		else if(CheckZhaDan())
		{
			
		}

		// The pending score is added to the total and reset before the win test, so this settle's
		// clears count toward the win.
		CurGetGlods += mValueCount;
		mValueCount = 0;
		// The win test comes before the loss test, so a move that both meets the gold goal and
		// spends the last step counts as a win.
		if (CurGetGlods >= levelGold * 0.5 && IsBgComplete())
		{
			// The status 0 guard keeps the end effects and sounds from starting twice.
			if (mIsGameEndStatus == 0)
			{
				CurGameStatus = GameStatus.game_over_win;
				PlaySound(mWinSound, 1, 1);
				// Both effects play, but only the second one gets DoGameOver as its callback, so
				// the hand-off runs once.
				PlayEffect("victory_c", "victory_e", this.gameObject, mFab_WinOrLose2, null, OnClearActionSelf);
				PlayEffect("victory_c", "victory_e", this.gameObject, mFab_WinOrLose, DoGameOver, OnClearActionSelf);
				mIsGameEndStatus = 1;
				// Any earlier blocker is destroyed before a new one is added at depth 100000 over
				// the main UI.
				if (objBox) NGUITools.Destroy(objBox);
				objBox = NGUITools.AddChild(Global.g_MainUI.gameObject, mFab_DaojuBox);
				objBox.GetComponent<UIWidget>().depth = 100000;
			}
		}
		else if (CurlevelStepOrTime >= levelStepOrTime && mIsGameEndStatus == 0)
		{
			CurGameStatus = GameStatus.game_over_lose;
			PlaySound(mLoseSound, 1, 1);
			PlayEffect("victory_c", "defeat_e", this.gameObject, mFab_WinOrLose2, null, OnClearActionSelf);
			PlayEffect("victory_c", "defeat_e", this.gameObject, mFab_WinOrLose, DoGameOver, OnClearActionSelf);
			mIsGameEndStatus = 1;

			if (objBox) NGUITools.Destroy(objBox);
			objBox = NGUITools.AddChild(Global.g_MainUI.gameObject, mFab_DaojuBox);
			objBox.GetComponent<UIWidget>().depth = 100000;
		}
		return false;
	}

	GameObject mEffectPanel;
	GameObject mGridPanel;

	public int _ZhaDanNum = 9;
	public int _AddTimeOrStepNum = 5;

	bool mIsGridTouchEnd = false;
	int oldt = 0;
	int newt = 0;
	bool mIsChange = false;
	bool mIsFly = false;
	bool mIsClear = false;
	int mCurClearCount = 0; 
	Ext_BingKuai _BingKuai;
	Ext_ItemFunction _ItemFunction;
	Ext_WenHao _WenHao;
	bool mIsGameOverFlag;
	int mIsGameEndStatus;

	/// <summary>
	/// Runs in the editor too because of ExecuteInEditMode. It sets up panels and timers, loads
	/// prefabs from GameManager's resource table, places every grid and loads the sounds.
	/// </summary>
	void Start()
	{
		if (!Application.isPlaying)
		{
			Debug.Log("编辑器执行");
		}

		GetComponent<UIPanel>().depth = 11;
		mEffectPanel = GameObject.Find("APanelEffect");
		mGridPanel = GameObject.Find("ObstacleLayer");

		mNewPlayer = GetComponent<NewPlayer>();
		mTimeManager = GetComponent<TimerManager>();
		if (mTimeManager == null)
		{
			mTimeManager = gameObject.AddComponent<TimerManager>();
		}

		mFab_BeiBan = GameManager.I._ResManager["p_beiban"];
		mFab_BeiBan2 = GameManager.I._ResManager["p_beiban2"];
		mFab_ZBDL = GameManager.I._ResManager["p_zbdl"];
		mFab_ZD2 = GameManager.I._ResManager["p_zd2"];
		mFab_Jiantou = GameManager.I._ResManager["p_jiantou"];
		mFab_Jiantou2 = GameManager.I._ResManager["p_jiantou2"];
		mFab_ZuDangWang = GameManager.I._ResManager["p_zudang_wang"];
		mFab_Unlock = GameManager.I._ResManager["p_unlock"];
		mFab_Unlock2 = GameManager.I._ResManager["p_unlock2"];
		mFab_LineItem = GameManager.I._ResManager["p_lineitem"];
		mFab_LineItem_Shan = GameManager.I._ResManager["p_lineitem_shan"];
		mFab_LineItem_Shan2 = GameManager.I._ResManager["p_lineitem_shan2"];
		mFab_LaoTou = GameManager.I._ResManager["p_laotou"];
		mFab_LaoTou2 = GameManager.I._ResManager["p_laotou2"];
		mFab_WinOrLose = GameManager.I._ResManager["p_winorlose"];
		mFab_WinOrLose2 = GameManager.I._ResManager["p_winorlose2"];
		mFab_ShiTou_small = GameManager.I._ResManager["p_shitou_small"];
		mFab_Remove = GameManager.I._ResManager["p_remove"];
		mFab_Remove2 = GameManager.I._ResManager["p_remove2"];
		mFab_Daoju = GameManager.I._ResManager["p_daoju"];
		mFab_Daoju2 = GameManager.I._ResManager["p_daoju2"];

		mFab_TimeOrStep = GameManager.I._ResManager["p_timeorstep"];

		mFabLine = GameManager.I._ResManager["Line"];
		mFab_DaojuBox = GameManager.I._ResManager["black_box_collider"];
		mFab_DaojuShadow = GameManager.I._ResManager["Spr_black_shadow"];
		mFab_Wei_Blue = GameManager.I._ResManager["wei_blue"];

		// This 70 offset is added on every Start in play, not in the editor, where it would move the
		// board again on each run. Positions computed afterwards include it.
		if (Application.isPlaying) mOffsetY += 70;

		bool hasWangGe = false;
		for (int i1 = 0; i1 < rowCount; i1++)
		{
			for (int j1 = 0; j1 < colCount; j1++)
			{
				Vector3 localPos;
				Vector2 pos;
				pos = GridPostionToScenePostion(i1, j1);
				localPos.x = pos.x;
				localPos.y = pos.y;
				localPos.z = 0;

				if (mEdgeLayerList[i1, j1] != null)
				{
					mEdgeLayerList[i1, j1].transform.localPosition = localPos;
				}

				if (mBgLayerList[i1, j1] != null)
				{
					mBgLayerList[i1, j1].transform.localPosition = localPos;
				}

				if (mObjectLayerList[i1, j1] != null)
				{

                    // Colours are randomised only without a NewPlayer component, so guided levels
                    // keep their authored colours.
                    if (mNewPlayer == null && mObjectLayerList[i1, j1].oObjectType == OObjectType.OTypeYinBi)
					{
						if (mIsRandom)
						{
							mObjectLayerList[i1, j1].oColorType = (OColorType)(Random.Range(1, (int)maxColor + 1));
							mObjectLayerList[i1, j1].UpdateForData();
						}
					}

					mObjectLayerList[i1, j1].transform.localPosition = localPos;
					if (mCloneGridTemp == null && Application.isPlaying)
					{
						mCloneGridTemp = CloneOneObjForGrid(mObjectLayerList[i1, j1]);
						mCloneGridTemp.transform.localPosition = new Vector3(-500, -500, 0);
					}
				}

				if (mObstacleLayerList[i1, j1] != null)
				{
					mObstacleLayerList[i1, j1].transform.localPosition = localPos;
				}

				if (mObjectLayer2List[i1, j1] != null)
				{
					mObjectLayer2List[i1, j1].transform.localPosition = localPos;
					// Grids in the second object layer are drawn at sprite depth 4.
					mObjectLayer2List[i1, j1].GetComponent<UISprite>().depth = 4;
				}

				// The WangGe panel in the main UI is shown only if some object-layer grid has type
				// OTypeWangGe.
				if (mObjectLayerList[i1, j1] != null && mObjectLayerList[i1, j1].oObjectType == OObjectType.OTypeWangGe)
				{
					hasWangGe = true;
				}
			}
		}
		if (Global.g_MainUI != null && Global.g_MainUI._WangGe != null)
		{
			Global.g_MainUI._WangGe.SetActive(hasWangGe);
		}

		downSpeedY = 44 * 2;
		if (Global.g_MainUI != null)
		{
			Global.g_MainUI.GetwinBattle().UpdateItemInfo();
		}

		// The previous background clip is kept in mOldAudio before the game music replaces it.
		AudioSource bgAudio = Global.g_MainUI != null ? Global.g_MainUI.GetComponent<AudioSource>() : null;
		if (bgAudio != null)
		{
			mOldAudio = bgAudio.clip;
			if (bgAudio.isPlaying) bgAudio.Stop();
			bgAudio.clip = (AudioClip)UnityEngine.Resources.Load("audio/gamebk", typeof(AudioClip));
			Global.g_MainUI.SetBgAudio();
		}

		mClearSound = (AudioClip)UnityEngine.Resources.Load("audio/clear", typeof(AudioClip));
		for (int a = 0; a < 4; a ++)
		{
			// Clips load from paths with a 1-based suffix, such as "audio/laotou1" and
			// "audio/laotouE1" for slot 0.
			mLaoTou1Sounds[a] = (AudioClip)UnityEngine.Resources.Load("audio/laotou" + (a + 1), typeof(AudioClip));
			mLaoTou2Sounds[a] = (AudioClip)UnityEngine.Resources.Load("audio/laotouE" + (a + 1), typeof(AudioClip));
		}
		mWinSound = (AudioClip)UnityEngine.Resources.Load("audio/win", typeof(AudioClip));
		mLoseSound = (AudioClip)UnityEngine.Resources.Load("audio/lose", typeof(AudioClip));
		for (int a = 0; a < 10; a ++)
		{
			mConnectSounds[a] = (AudioClip)UnityEngine.Resources.Load("audio/connect" + (a + 1), typeof(AudioClip));
		}
	}

	float flytime = 0.7f;
	float flySpaceTime = 0.1f;
	List<HGrid> mInvokeFlyList = new List<HGrid>();
	/// <summary>
	/// Holds one flag per board column.
	/// </summary>
	bool[] bIsExistStone = new bool[7];

	/// <summary>
	/// nCount must be at least 1, since C# % keeps the sign and 0 would give index -1. Counts above
	/// 10 wrap: 12 gives (12 - 1) % 10 = 1.
	/// </summary>
	void PlayConnectSound(int nCount)
	{
		int index = nCount - 1;
		index = index % 10;

		PlaySound(mConnectSounds[index], 1, 1);
	}

	/// <summary>
	/// Plays a sound only for OTypeLaoTou with one of the four listed colours. isEnd picks the
	/// "laotouE" set instead of the "laotou" set.
	/// </summary>
	void PlayLaoTouSound(OObjectType type, OColorType color, bool isEnd= false)
	{
		if (type == OObjectType.OTypeLaoTou)
		{
			if (color == OColorType.OColorBlue)
			{
				if (isEnd)
				{
					PlaySound(mLaoTou2Sounds[0], 1, 1);
				}
				else
				{
					PlaySound(mLaoTou1Sounds[0], 1, 1);
				}
			}
			else if (color == OColorType.OColorGreed)
			{
				if (isEnd)
				{
					PlaySound(mLaoTou2Sounds[1], 1, 1);
				}
				else
				{
					PlaySound(mLaoTou1Sounds[1], 1, 1);
				}
			}
			else if (color == OColorType.OColorRed)
			{
				if (isEnd)
				{
					PlaySound(mLaoTou2Sounds[2], 1, 1);
				}
				else
				{
					PlaySound(mLaoTou1Sounds[2], 1, 1);
				}
			}
			else if (color == OColorType.OColorYello)
			{
				if (isEnd)
				{
					PlaySound(mLaoTou2Sounds[3], 1, 1);
				}
				else
				{
					PlaySound(mLaoTou1Sounds[3], 1, 1);
				}
			}
		}
	}

	/// <summary>
	/// Does nothing unless the user's AudioEffect setting is on.
	/// </summary>
	void PlaySound(AudioClip clip,float volume,float pitch)
	{
		if (Global.g_UserData.AudioEffect)
		{
			NGUITools.PlaySound(clip, volume, pitch);
		}
	}

	/// <summary>
	/// In the editor it re-lays the board every frame so moved grids snap to their cells. In play
	/// it drives the fly, fall, clear, countdown and flip steps.
	/// </summary>
	public void Update()
	{
		if (!Application.isPlaying)
		{
			bool hasWangGe = false;
			for (int i1 = 0; i1 < rowCount; i1++)
			{
				for (int j1 = 0; j1 < colCount; j1++)
				{
					Vector3 localPos;
					Vector2 pos;
					pos = GridPostionToScenePostion(i1, j1);
					localPos.x = pos.x;
					localPos.y = pos.y;



					if (mEdgeLayerList[i1, j1] != null)
					{
						// Each layer keeps its own z while x and y follow the grid cell, which
						// preserves the drawing order between layers.
						localPos.z = mEdgeLayerList[i1, j1].transform.localPosition.z;
						mEdgeLayerList[i1, j1].transform.localPosition = localPos;
					}

					if (mBgLayerList[i1, j1] != null)
					{
						localPos.z = mBgLayerList[i1, j1].transform.localPosition.z;
						mBgLayerList[i1, j1].transform.localPosition = localPos;
					}

					if (mObjectLayerList[i1, j1] != null)
					{
					    // In the editor the guide is detected by finding a "NewPlayer" object
					    // rather than by the component Start uses.
					    if (GameObject.Find("NewPlayer") == null && mObjectLayerList[i1, j1].oObjectType == OObjectType.OTypeYinBi)
						{
                            if (mIsRandom)
							{
                               mObjectLayerList[i1, j1].oColorType = (OColorType) (Random.Range(1, (int) maxColor + 1));
								mObjectLayerList[i1, j1].UpdateForData();
							}
						}

						localPos.z = mObjectLayerList[i1, j1].transform.localPosition.z;
						mObjectLayerList[i1, j1].transform.localPosition = localPos;
					}

					if (mObstacleLayerList[i1, j1] != null)
					{
						localPos.z = mObstacleLayerList[i1, j1].transform.localPosition.z;
						mObstacleLayerList[i1, j1].transform.localPosition = localPos;
					}

					if (mObjectLayer2List[i1, j1] != null)
					{
						localPos.z = mObjectLayer2List[i1, j1].transform.localPosition.z;
						mObjectLayer2List[i1, j1].transform.localPosition = localPos;
					}

					if (mObjectLayerList[i1, j1] != null && mObjectLayerList[i1, j1].oObjectType == OObjectType.OTypeWangGe)
					{
						hasWangGe = true;
					}

					GameObject debugLayer = GameObject.Find("DebugLayer");
					if (debugLayer != null)
					{
						debugLayer.transform.localPosition = new Vector3(mOffsetX, mOffsetY, debugLayer.transform.localPosition.z);
					}
				}
			}
		}
		else
		{
			// Once every flight has landed, the fly list is cleared and DownCheck runs.
			if (mIsFly == true && mCurZhiBiFlyCount == 0)
			{
				ClearZhiBiFlyList();
				DownCheck();
			}

			// Falling only advances while nothing is flying or clearing.
			if (mIsFly == false && mIsClear == false)
			{
				DownMove();

				if (IsFaild && mMoveList.Count == 0 && mNewObject.Count == 0)
				{
					IsFaild = false;
					if (mIsGameEndStatus == 0)
					{
						CurGameStatus = GameStatus.game_over_lose;
						PlaySound(mLoseSound, 1, 1);
						PlayEffect("victory_c", "defeat_e", this.gameObject, mFab_WinOrLose2, null, OnClearActionSelf);
						PlayEffect("victory_c", "defeat_e", this.gameObject, mFab_WinOrLose, DoGameOver, OnClearActionSelf);
						mIsGameEndStatus = 1;

						if (objBox) NGUITools.Destroy(objBox);
						objBox = NGUITools.AddChild(Global.g_MainUI.gameObject, mFab_DaojuBox);
						objBox.GetComponent<UIWidget>().depth = 100000;
					}
				}
			}

			// Time is added up and one unit is charged each time it passes 1 second. The counter
			// is then reset to 0 and the excess is dropped, so each tick lasts slightly over a
			// second.
			if (levelType == OLevelType.TimeLevel && CurGameStatus == GameStatus.game_playing)
			{
				oldtime += Time.deltaTime;
				if (oldtime > 1f)
				{
					CostStepOne(1, 1);
					if (CurlevelStepOrTime >= levelStepOrTime)
					{
						IsFaild = true;
					}
					oldtime = 0f;
				}
			}

			UpdateForEffect(Time.deltaTime);

			// Each flip raises the rotation's y component by 0.1 per frame. When (int)(y * 10) is
			// 5, the stored oColorType1 becomes the shown colour and y jumps to -0.5 so the turn
			// continues. Once mXuanZhuanFlag is set and y is back at 0 or above, the flip stops
			// and oColorType1 returns to None.
			if (mXuanZhuanList.Count > 0)
			{
				int turning = mXuanZhuanList.Count;
				for (int a = 0; a < mXuanZhuanList.Count; ++a)
				{
					if (mXuanZhuanList[a].oColorType1 != OColorType.None)
					{
						Quaternion tempLocalRotation = mXuanZhuanList[a].transform.localRotation;
						if ((int)(tempLocalRotation.y*10) == 5)
						{
							mXuanZhuanList[a].oColorType = mXuanZhuanList[a].oColorType1;
							mXuanZhuanList[a].UpdateForData();
							tempLocalRotation.y = -0.5f;
							mXuanZhuanFlag = true;
							mXuanZhuanList[a].transform.localRotation = tempLocalRotation;
						}
						else if (mXuanZhuanFlag && tempLocalRotation.y >= 0)
						{
							mXuanZhuanList[a].oColorType1 = OColorType.None;
							tempLocalRotation.y = 0;
							mXuanZhuanList[a].transform.localRotation = tempLocalRotation;
							turning--;
						}
						else
						{
							tempLocalRotation.y += 0.1f;
							mXuanZhuanList[a].transform.localRotation = tempLocalRotation;
						}
						
					}
				}

				// The list is cleared and DoItemXiaoGuoEffect runs only when the count of finished
				// flips cancels the starting count.
				if (turning == 0)
				{
					mXuanZhuanList.Clear();
					DoItemXiaoGuoEffect();
				}
			}
			_ItemFunction.UpdateBGXuanZhuan();
			_WenHao.UpdateEffect(Time.deltaTime);
		}
	}

	bool mXuanZhuanFlag = false;
	int isBoomStatus = 0;
	private float oldUpdateForEffectTime = 0.0f;
	List<HGrid> tempList = new List<HGrid>();
	List<HGrid> mCheckLine = new List<HGrid>();
	List<List<HGrid>> mAllCheckLine = new List<List<HGrid>>();
	List<HGrid> mTempCheckLine = new List<HGrid>();
	System.Collections.Generic.Queue<string> listXiaoGuo = new System.Collections.Generic.Queue<string>();

	/// <summary>
	/// Holds the grids whose colour is flipping; Update advances each one every frame and empties
	/// the list when the count reaches zero.
	/// </summary>
	List<HGrid> mXuanZhuanList = new List<HGrid>();

	Hashtable mEffectPool = new Hashtable();
	float test = 1.3f;
	private ArrayList MyEffectList = new ArrayList();
}
