/*
 * Runs the level-clear window. Start finds the owning GameMainUI and starts Init, which waits for
 * the money counter, borrows the splash and flash star objects from Global.g_MainUI, queues the
 * slide-in moves and calls GameOver one second later. GameOver reads this run's stars and money
 * from the user's level record and starts a frame-by-frame money count-up driven by Update. It
 * also schedules timed star reveals with Invoke. Each reveal lowers _starshowvalue, and the two
 * buttons do nothing until it reaches zero. Both buttons hide the window and refresh the map after
 * a delay, and the second may open the next level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class winWin : winBase
{
	public const string STATISTIC_SCREENSHOT = "statistic.png";
	public GameMainUI _Main;
	public GameObject _SplashStar1;
	public GameObject _SplashStar2;
	public GameObject _SplashStar3;
	public GameObject _Star1;
	public GameObject _Star2;
	public GameObject _Star3;
	public GameObject _FlashStar1;
	public GameObject _FlashStar2;
	public GameObject _FlashStar3;
	public int nCurStarLevel;
	public GameObject _Title;
	public GameObject _Des;
	public GameObject _money1;
	public GameObject _money2;
	public GameObject _money3;
	public GameObject _Head_1;
	public GameObject _Head_2;
	public GameObject _Head_3;
	/// <summary>
	/// Level id captured in GameOver. The delayed map refresh and next-level steps reuse it after
	/// the window closes.
	/// </summary>
	private int _CurLevelID = -1;
	private int _ntotalmoney;
	/// <summary>
	/// Amount shown so far during the count-up. _ntotalmoney is the target.
	/// </summary>
	private int _money;
	private bool _updateingmoney;
	private bool _InitWin;
	private GameObject _FriendPHB;
	/// <summary>
	/// GameOver sets this to the star count plus one, and each Star and _SplashStar show method
	/// subtracts one. Example with two stars: Star1Show, Star2Show and _SplashStar2Show take 3 down
	/// to 0, which unlocks the buttons.
	/// </summary>
	private int _starshowvalue;
	/// <summary>
	/// Overlay created by OnBtnClick2 and destroyed when NewGame or NetLevel finishes.
	/// </summary>
	private GameObject _TempBox;

	private void WindowAniItemGet()
	{
		// Each element slides from its current local position to a point 960 or 480 units higher,
		// with its own pair of timing numbers. GameObject.Find only finds the elements while they
		// are active.
		GameObject go = GameObject.Find("MidBack2");
		Vector3 vStart = go.transform.localPosition;
		Vector3 vEnd = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 960f, go.transform.localPosition.z);
		base.AddMoveObj(go, vStart, vEnd, 0.5f, 0f, "easeInOutBack");
		go = GameObject.Find("Lab_title");
		vStart = go.transform.localPosition;
		vEnd = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 960f, go.transform.localPosition.z);
		base.AddMoveObj(go, vStart, vEnd, 0.5f, 0.2f, "easeInOutBack");
		go = GameObject.Find("Lab_tishi");
		vStart = go.transform.localPosition;
		vEnd = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 960f, go.transform.localPosition.z);
		base.AddMoveObj(go, vStart, vEnd, 0.5f, 0.2f, "easeInOutBack");
		go = GameObject.Find("BigStar_0");
		vStart = go.transform.localPosition;
		vEnd = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 480f, go.transform.localPosition.z);
		base.AddMoveObj(go, vStart, vEnd, 0.3f, 0.4f, "easeInOutBack");
		go = GameObject.Find("BigStar_1");
		vStart = go.transform.localPosition;
		vEnd = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 480f, go.transform.localPosition.z);
		base.AddMoveObj(go, vStart, vEnd, 0.3f, 0.5f, "easeInOutBack");
		go = GameObject.Find("BigStar_2");
		vStart = go.transform.localPosition;
		vEnd = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 480f, go.transform.localPosition.z);
		base.AddMoveObj(go, vStart, vEnd, 0.3f, 0.45f, "easeInOutBack");
		go = GameObject.Find("Btn_Close");
		vStart = go.transform.localPosition;
		vEnd = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 480f, go.transform.localPosition.z);
		base.AddMoveObj(go, vStart, vEnd, 0.5f, 0.45f, "easeInOutBack");
		go = GameObject.Find("Btn_Start");
		vStart = go.transform.localPosition;
		vEnd = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 960f, go.transform.localPosition.z);
		base.AddMoveObj(go, vStart, vEnd, 0.3f, 0.6f, "easeInOutBack");
		go = GameObject.Find("Btn_joinfriend");
		vStart = go.transform.localPosition;
		vEnd = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 960f, go.transform.localPosition.z);
		base.AddMoveObj(go, vStart, vEnd, 0.3f, 0.7f, "easeInOutBack");
		if (GameNetManger.i.IsGuest)
		{
		}
		go = GameObject.Find("WinMoneyCount");
		vStart = go.transform.localPosition;
		vEnd = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 960f, go.transform.localPosition.z);
		base.AddMoveObj(go, vStart, vEnd, 0.3f, 0.7f, "easeInOutBack");
		go = GameObject.Find("Spr_clear_yangshi");
		vStart = go.transform.localPosition;
		vEnd = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 960f, go.transform.localPosition.z);
		base.AddMoveObj(go, vStart, vEnd, 0.3f, 0.7f, "easeInOutBack");
		// Marks the slide-in as queued, so later calls to ShowWindows skip the 0.1 s deferral.
		this._winStart = true;
		this._FriendPHB = GameObject.Find("Win_Con_online_friend");
		if (this._FriendPHB != null)
		{
			this._FriendPHB.SetActive(false);
		}
	}

	public void ShowWindowsFriend()
	{
	}

	public IEnumerator InitWindowsFriend()
	{
		// Polls once a second until the friend panel exists, then shows it only for non-guest
		// users.
		while (this._FriendPHB == null)
		{
			this._FriendPHB = GameObject.Find("Win_Con_online_friend");
			if (this._FriendPHB == null)
			{
				yield return new WaitForSeconds(1f);
			}
			else
			{
				break;
			}
		}
		if (GameNetManger.i.IsGuest)
		{
			this._FriendPHB.SetActive(false);
		}
		else
		{
			this._FriendPHB.SetActive(true);
		}
		yield break;
	}

	public override void ShowWindows()
	{
		// An already active window returns at once, so repeated calls do not replay the opening.
		if (base.gameObject.activeSelf)
		{
			return;
		}
		base.gameObject.SetActive(true);
		// Until the slide-in has been queued, the opening is deferred by 0.1 s through
		// IShowWindow.
		if (!this._winStart)
		{
			base.StartCoroutine(this.IShowWindow());
			return;
		}
		this.ShowWindowsFriend();
		base.ShowWindows();
		this.SetAudioEffect();
	}

	public IEnumerator IShowWindow()
	{
		yield return new WaitForSeconds(0.1f);
		this.ShowWindowsFriend();
		base.ShowWindows();
		this.SetAudioEffect();
		yield break;
	}

	public void SetAudioEffect()
	{
		GameObject go = GameObject.Find("Btn_Close");
		// Button click sounds follow the user's sound-effect setting each time the window opens.
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		go = GameObject.Find("Btn_Start");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		go = GameObject.Find("Btn_joinfriend");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
	}

	public void UpdateUserInfo(List<CFriendLevelInfo> list)
	{
	}

	private void Start()
	{
		Global.Log("winWin active");
		this._Main = base.transform.parent.gameObject.GetComponent<GameMainUI>();
		base.StartCoroutine(this.Init());
	}

	private IEnumerator Init()
	{
		GameObject game = GameObject.Find("Win/WinMoneyCount");
		// Checks once a second until Win/WinMoneyCount exists, because the steps below look up
		// window elements by name.
		while (game == null)
		{
			game = GameObject.Find("Win/WinMoneyCount");
			if (game == null)
			{
				yield return new WaitForSeconds(1f);
			}
			else
			{
				break;
			}
		}
		this._SplashStar1 = Global.g_MainUI._SplashStar1;
		this._SplashStar2 = Global.g_MainUI._SplashStar2;
		this._SplashStar3 = Global.g_MainUI._SplashStar3;
		this._FlashStar1 = Global.g_MainUI._verStar1;
		this._FlashStar2 = Global.g_MainUI._verStar2;
		this._FlashStar3 = Global.g_MainUI._verStar3;
		GameObject.Find("Btn_joinfriend").GetComponentInChildren<UILabel>().text = "分享";
		GameObject.Find("Btn_Start").GetComponentInChildren<UILabel>().text = "继续游戏";
		this._Star1.SetActive(false);
		this._Star2.SetActive(false);
		this._Star3.SetActive(false);
		this._FlashStar1.SetActive(false);
		this._FlashStar2.SetActive(false);
		this._FlashStar3.SetActive(false);
		this.WindowAniItemGet();
		this._InitWin = true;
		// GameOver is called by name one second later. It returns early unless _InitWin is set, so
		// it cannot act before this setup.
		base.Invoke("GameOver", 1f);
		yield break;
	}

	private void Update()
	{
		this.UpdateGameMoney();
	}

	public void InitData()
	{
	}

	public void StartUpdateMoney()
	{
		this._updateingmoney = true;
		this._money = 0;
	}

	/// <summary>
	/// Called every frame. While counting, it adds a tenth of the total per frame, clamps at the
	/// total, and clears the flag on the frame after the total is reached. The labels split the
	/// amount into groups of three digits.
	/// </summary>
	private void UpdateGameMoney()
	{
		if (this._updateingmoney)
		{
			if (this._money < this._ntotalmoney)
			{
				this._money += this._ntotalmoney / 10;
				if (this._money > this._ntotalmoney)
				{
					this._money = this._ntotalmoney;
				}
			}
			else
			{
				this._updateingmoney = false;
			}
			// Example: 1,234,567 gives _money1 567, _money2 234 and _money3 1. For 1,005, D3 pads
			// _money1 to 005 because a higher group exists, and _money2 shows 1.
			long amount = this._money % 1000;
			if (amount > 0L)
			{
				this._money1.GetComponent<UILabel>().text = amount.ToString(this._money > 999 ? "D3" : "");
			}
			else if (amount == 0L)
			{
				if (this._money > 999)
				{
					this._money1.GetComponent<UILabel>().text = amount.ToString("D3");
				}
				else
				{
					this._money1.GetComponent<UILabel>().text = "0";
				}
			}
			amount = this._money / 1000L;
			long group = amount % 1000L;
			if (group > 0L)
			{
				if (amount > 999L)
				{
					this._money2.GetComponent<UILabel>().text = group.ToString("D3");
				}
				else
				{
					this._money2.GetComponent<UILabel>().text = group.ToString(string.Empty);
				}
			}
			else if (group == 0L && amount > 999L)
			{
				this._money2.GetComponent<UILabel>().text = group.ToString("D3");
			}
			amount /= 1000L;
			group = amount % 1000L;
			if (group > 0L)
			{
				if (amount > 999L)
				{
					this._money3.GetComponent<UILabel>().text = group.ToString("D3");
				}
				else
				{
					this._money3.GetComponent<UILabel>().text = group.ToString(string.Empty);
				}
			}
			else if (group == 0L && amount > 999L)
			{
				this._money3.GetComponent<UILabel>().text = group.ToString("D3");
			}
		}
	}

	public void GameOver()
	{
		if (!this._InitWin)
		{
			return;
		}
		this._CurLevelID = Global.g_SelCurLevel.levelid;
		this._money3.GetComponent<UILabel>().text = string.Empty;
		this._money2.GetComponent<UILabel>().text = string.Empty;
		this._money1.GetComponent<UILabel>().text = "0";
		this._Title.GetComponent<UILabel>().text = string.Format("{0}", Global.g_SelCurLevel.name);
		this._Des.GetComponent<UILabel>().text = "----- 获得金钱 -----";
		// nCurStar and nCurMoney describe this run. The star value read below is the saved one
		// that drives the static stars.
		this.nCurStarLevel = Global.g_UserData.GetUserLevelData(this._CurLevelID).nCurStar;
		this._ntotalmoney = Global.g_UserData.GetUserLevelData(this._CurLevelID).nCurMoney;
		this.StartUpdateMoney();
		this._starshowvalue = this.nCurStarLevel + 1;
		// Flash stars appear at 1, 1.5 and 1.8 seconds, one per star earned this run.
		for (int i = 0; i < this.nCurStarLevel; i++)
		{
			if (i != 0)
			{
				if (i != 1)
				{
					if (i == 2)
					{
						base.Invoke("Star3Show", 1.8f);
					}
				}
				else
				{
					base.Invoke("Star2Show", 1.5f);
				}
			}
			else
			{
				base.Invoke("Star1Show", 1f);
			}
		}
		this._Star1.SetActive(false);
		this._Star2.SetActive(false);
		this._Star3.SetActive(false);
		int star = Global.g_UserData.GetUserLevelData(this._CurLevelID).star;
		for (int j = 0; j < star; j++)
		{
			if (j != 0)
			{
				if (j != 1)
				{
					if (j == 2)
					{
						this._Star3.SetActive(true);
					}
				}
				else
				{
					this._Star2.SetActive(true);
				}
			}
			else
			{
				this._Star1.SetActive(true);
			}
		}
		// After the flash stars comes one splash effect that matches the run's star count: at 1.2,
		// 1.6 or 2 seconds for 1, 2 or 3 stars.
		if (this.nCurStarLevel != 1)
		{
			if (this.nCurStarLevel != 2)
			{
				if (this.nCurStarLevel == 3)
				{
					base.Invoke("_SplashStar3Show", 2f);
				}
			}
			else
			{
				base.Invoke("_SplashStar2Show", 1.6f);
			}
		}
		else
		{
			base.Invoke("_SplashStar1Show", 1.2f);
		}
		// The level record and user progress are updated only after the values above have been
		// read for display.
		Global.g_UserData.GetUserLevelData(this._CurLevelID).GameOver(true);
		Global.g_UserData.WinLevel(this._CurLevelID);
		if (!GameNetManger.i.IsGuest)
		{
		}
	}

	public void Star1Show()
	{
		this._FlashStar1.SetActive(true);
		this._starshowvalue--;
	}

	public void Star2Show()
	{
		this._FlashStar2.SetActive(true);
		this._starshowvalue--;
	}

	public void Star3Show()
	{
		this._FlashStar3.SetActive(true);
		this._starshowvalue--;
	}

	public void _SplashStar1Show()
	{
		this._SplashStar1.SetActive(true);
		this._starshowvalue--;
	}

	public void _SplashStar2Show()
	{
		this._SplashStar2.SetActive(true);
		this._starshowvalue--;
	}

	public void _SplashStar3Show()
	{
		this._SplashStar3.SetActive(true);
		this._starshowvalue--;
	}

	public void OnBtnClick1()
	{
		// Blocked while any scheduled star reveal has not yet run.
		if (this._starshowvalue > 0)
		{
			return;
		}
		this._Main.HideWinPanel("Win");
		// UpdateMapLevelInfo waits 1.5 s after the window is hidden before refreshing the map.
		base.StartCoroutine(this.UpdateMapLevelInfo());
		this._SplashStar1.SetActive(false);
		this._SplashStar2.SetActive(false);
		this._SplashStar3.SetActive(false);
		this._FlashStar1.SetActive(false);
		this._FlashStar2.SetActive(false);
		this._FlashStar3.SetActive(false);
	}

	public IEnumerator UpdateMapLevelInfo()
	{
		yield return new WaitForSeconds(1.5f);
		this._Main.GetMapScrollView().UpdateLevelInfo(this._CurLevelID);
		yield break;
	}

	public IEnumerator NewGame()
	{
		yield return new WaitForSeconds(1.5f);
		this._Main.GetMapScrollView().UpdateLevelInfo(this._CurLevelID);
		// The next level opens only when this level is not below the user's levelid and is not
		// past the last level. Otherwise the overlay is removed and the selection cleared.
		// Example: level 4 with user levelid 5 does not advance.
		if (this._CurLevelID < Global.g_UserData.levelid || this._CurLevelID >= CMapDataManger.i.GetLevelNum())
		{
			if (this._TempBox != null)
			{
				UnityEngine.Object.Destroy(this._TempBox);
			}
			Global.g_SelCurLevel = null;
		}
		else
		{
			base.Invoke("NetLevel", 1.5f);
		}
		yield break;
	}

	public void NetLevel()
	{
		// The next level is the current id plus one.
		int levelid = this._CurLevelID + 1;
		this._Main.On_GuanQiaClick(CMapDataManger.i.GetSysLevelItem(levelid));
		if (this._TempBox != null)
		{
			UnityEngine.Object.Destroy(this._TempBox);
		}
	}

	public void OnBtnClick2()
	{
		if (this._starshowvalue > 0)
		{
			return;
		}
		this._Main.HideWinPanel("Win");
		this._SplashStar1.SetActive(false);
		this._SplashStar2.SetActive(false);
		this._SplashStar3.SetActive(false);
		this._FlashStar1.SetActive(false);
		this._FlashStar2.SetActive(false);
		this._FlashStar3.SetActive(false);
		// NewGame waits 1.5 s before using _TempBox, so creating the overlay on the following
		// lines is early enough.
		base.StartCoroutine(this.NewGame());
		this._TempBox = NGUITools.AddChild(Global.g_MainUI.gameObject, winBase._mFab_DaojuBox);
		this._TempBox.name = "NewGame Box Show";
		// A large depth draws the overlay above widgets with lower depth.
		this._TempBox.GetComponent<UIWidget>().depth = 100000;
	}

	public void OnBtnClick3()
	{
		Global.Log("SHARE");
		Global.g_Share.Share();
	}

	public void OnBtnClick4()
	{
	}

	private IEnumerator ShareScreenShotToWeibo(int platform = 0)
	{
		// The screenshot goes to LocalFilePath with a backslash separator. The loop polls every
		// 0.05 s until the file exists.
		string strpath = CGameConfig.i.LocalFilePath + "\\statistic.png";
		Application.CaptureScreenshot(strpath);
		while (!winWin.IsFileExist(strpath))
		{
			yield return new WaitForSeconds(0.05f);
		}
		yield break;
	}

	public static bool IsFileExist(string name)
	{
		return winWin.IsFileExistByPath(name);
	}

	public static bool IsFileExistByPath(string path)
	{
		FileInfo fileInfo = new FileInfo(path);
		// Only the Exists flag decides the result. An empty or malformed path makes the FileInfo
		// constructor throw instead of returning false.
		return fileInfo != null && fileInfo.Exists;
	}

	public class StarItem
	{
		public int nIdnex;
		public int nRota;
	}
}
