/*
 * Runs the in-battle HUD: a step or time counter, a goal label, a progress slider with three star
 * highlights and an optional grid marker, a money counter split over three labels, and up to five
 * item buttons. GameStart resets it all for the selected level. GameUpdate is fed each scoring
 * change and returns true once progress reaches the level's grid fraction. Update drives the money
 * count-up, the ATM sprite cycle and the deferred item-slot rebuild every frame. A button's item
 * is recorded only in its normalSprite name, which InitOneItem writes and UpdateItemInfo and
 * OnBtnClick2 read back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class winBattle : winBase
{
	public GameMainUI _Main;

	/// <summary>
	/// The money count is shown in three-digit groups: _money1 holds the lowest group, _money2 the
	/// thousands and _money3 the millions.
	/// </summary>
	public GameObject _money1;
	public GameObject _money2;
	public GameObject _money3;

	/// <summary>
	/// _ntotalmoney is the money gained this game, _CurGetmoney the latest gain, and _money the
	/// value on screen while it climbs toward _ntotalmoney.
	/// </summary>
	int _ntotalmoney = 0;
	int _CurGetmoney = 0;
	int _money = 0;

	bool _updateingmoney = false;
	
	public GameObject _Time;
	public GameObject _IconFlag;

	public GameObject _Progress;


	public GameObject _Gird;


	public int _Temp = 10;


	public GameObject _Star_1;
	public GameObject _Star_2;
	public GameObject _Star_3;


	/// <summary>
	/// Highlights shown on each star as progress passes 0.5, 0.75 and 1.0; GameStart fills them
	/// from each star's "back_1" child when they are unassigned.
	/// </summary>
	public GameObject _Star_bk1;
	public GameObject _Star_bk2;
	public GameObject _Star_bk3;

	

	public bool _Update = false;

	public GameObject mLab_MuBiao;

	Vector3 vOldPos;

	/// <summary>
	/// Static, so every instance shares it; UseOrBuy sets it when an item is applied, and while it
	/// is true both buying and using are refused.
	/// </summary>
	public static bool IsUseing = false;

	public int GetCurGameGetMoney()
	{
		return _ntotalmoney;
	}

	/// <summary>
	/// Slides the upper container up 110 and the lower one down 200 over half a second, then sets
	/// _winStart so ShowWindows stops taking the delayed path.
	/// </summary>
	void WindowAniItemGet()
	{
		GameObject up = GameObject.Find("Con_battle_up");
		Vector3 vPos1 = up.transform.localPosition;
		Vector3 vPos2 = new Vector3(up.transform.localPosition.x, up.transform.localPosition.y + 110f, up.transform.localPosition.z);
		AddMoveObj(up, vPos1, vPos2, 0.5f, 0.0f, "linear");

		GameObject down = GameObject.Find("Con_battle_down");
		vPos1 = down.transform.localPosition;
		vPos2 = new Vector3(down.transform.localPosition.x, down.transform.localPosition.y - 200.0f, down.transform.localPosition.z);
		AddMoveObj(down, vPos1, vPos2, 0.5f, 0.0f, "linear");

		_winStart = true;
	}

	List<GameObject> mShopList = new List<GameObject>();
	void Start()
	{

		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();

		Init();

	}

	/// <summary>
	/// Shifts the two containers for the device type, forcing z to 0: type 1 moves the top up 90
	/// and the bottom down 90, type 2 moves the top down 45 and the bottom up 55. It then places an
	/// active grid marker 30 right and 6 up of the lower container and collects the five shop
	/// buttons. Calling it again would shift the containers a second time and append five more
	/// buttons.
	/// </summary>
	public void Init()
	{
		GameObject up = GameObject.Find("Con_battle_up");
		if(Global.g_device_type == 1)
		{
			up.transform.localPosition = new Vector3(up.transform.localPosition.x, up.transform.localPosition.y + 90.0f, 0.0f);
		}
		else if(Global.g_device_type == 2)
		{
			up.transform.localPosition = new Vector3(up.transform.localPosition.x, up.transform.localPosition.y - 45.0f, 0.0f);
		}

		GameObject down = GameObject.Find("Con_battle_down");
		if(Global.g_device_type == 1)
		{
			down.transform.localPosition = new Vector3(down.transform.localPosition.x, down.transform.localPosition.y - 90.0f, 0.0f);
		}
		else if(Global.g_device_type == 2)
		{
			down.transform.localPosition = new Vector3(down.transform.localPosition.x, down.transform.localPosition.y + 55.0f, 0.0f);
		}

		_Gird = Global.g_MainUI._WangGe;
		if(_Gird.activeSelf)
		{
			Vector3 pos = _Gird.transform.localPosition;
			pos.y = down.transform.localPosition.y + 6.0f;
			pos.x = down.transform.localPosition.x + 30.0f;
			_Gird.transform.localPosition = pos;
		}

		mShopList.Add(transform.FindChild("Con_battle_up/Shop1").gameObject);
		mShopList.Add(transform.FindChild("Con_battle_up/Shop2").gameObject);
		mShopList.Add(transform.FindChild("Con_battle_up/Shop3").gameObject);
		mShopList.Add(transform.FindChild("Con_battle_up/Shop4").gameObject);
		mShopList.Add(transform.FindChild("Con_battle_up/Shop5").gameObject);
	}
	
	// Update is called once per frame
	void Update()
	{
		UpdateGameMoney();

		if (_Update)
		{
			_Update = false;
		}

		// Each pending cycle steps the ATM sprite through the nine frames, one every fireRate
		// seconds. When the index passes the end, it wraps to 0 and counts one finished cycle.
		// Playback stops once the finished cycles equal ExeNum, which GameUpdate raises by one for
		// each gain. Example: two quick gains give ExeNum 2, so the frames play twice and stop on
		// the first frame.
		if (ActivateWait)
		{
			if (mal_obj == null)
			{
				mal_obj = GameObject.Find("Spr_ATM_01");
			}

			if (i < ActivatorTexture.Length)
			{
				if (Time.time > nextFire)
				{
					nextFire = Time.time + fireRate;
					
					i++;
				}
			}
			else
			{
				nextFire = Time.time + fireRate;
				
				i = 0;
				ExedNum++;
			}

			// This is checked again because the wrap above resets i to 0 in the same frame, so the
			// first frame shows at once.
			if (i < ActivatorTexture.Length)
			{
				mal_obj.GetComponent<UISprite>().spriteName = ActivatorTexture[i];
			}


			if (ExedNum == ExeNum)
			{
				ActivateWait = false;
			}
		}

		// ShowWindows sets this flag. InitItemInfo returns true while no level manager exists, so
		// the slots are rebuilt every frame until one appears, and counts are refreshed only after
		// a build succeeds.
		if(bItemChange)
		{
			bItemChange = InitItemInfo();
			if(!bItemChange)
			{
				UpdateItemInfo();
			}
		}
	}



	int ExeNum = 0;
	int ExedNum = 0;

	private float fireRate = 0.05f;

	private string[] ActivatorTexture = {
		"Style_ATM_01",
		"Style_ATM_02",
		"Style_ATM_03",
		"Style_ATM_04",
		"Style_ATM_05",
		"Style_ATM_06",
		"Style_ATM_07",
		"Style_ATM_08",
		"Style_ATM_09"
	};

	bool ActivateWait = false;
	
	int i = 0;
	float nextFire = 0.0f;
	
	GameObject mal_obj;

	/// <summary>
	/// Resets the HUD for Global.g_SelCurLevel: the money labels show just "0", the slider and star
	/// highlights are cleared, and play is paused. StartUpdateMoney with both values at 0 draws "0"
	/// once and stops.
	/// </summary>
	public void GameStart()
	{
		ExeNum = 0;
		ExedNum = 0;
		ActivateWait = false;
		i = 0;

		_money3.GetComponent<UILabel>().text = "";
		_money2.GetComponent<UILabel>().text = "";
		_money1.GetComponent<UILabel>().text = "0";

		_Progress.GetComponent<UISlider>().value = 0.0f;


		if (_Star_bk1 == null)
		{
			_Star_bk1 = _Star_1.transform.FindChild("back_1").gameObject;
			_Star_bk2 = _Star_2.transform.FindChild("back_1").gameObject;
			_Star_bk3 = _Star_3.transform.FindChild("back_1").gameObject;
		}	

		_Star_bk1.SetActive(false);
		_Star_bk2.SetActive(false);
		_Star_bk3.SetActive(false);

		if (Global.g_LevelManger != null)
		{
			Global.g_LevelManger.SetGameStatus(HLHexagonMap.GameStatus.game_pause);
		}

		_ntotalmoney = 0;
		_CurGetmoney = 0;


		StartUpdateMoney();

		// The goal is half the level gold, truncated, so levelGold 1001 shows 500.
		mLab_MuBiao.GetComponent<UILabel>().text = ((int)(Global.g_SelCurLevel.levelGold * 0.5f)).ToString();

		InitGrid();

		_Update = true;
		// levelType 0 shows the step icon; any other value shows the time icon.
		if(Global.g_SelCurLevel.levelType == 0)
			_IconFlag.GetComponent<UISprite>().spriteName = "Style_battle_step";
		else
			_IconFlag.GetComponent<UISprite>().spriteName = "Style_battle_time";
		
		_Time.GetComponent<UILabel>().text = Global.g_SelCurLevel.levelStepOrTime.ToString();
	}

	/// <summary>
	/// The marker appears only when the level's fraction exceeds 0.01. It is placed 283 units per
	/// whole fraction right of the lower container, so fGirdPos 0.5 puts it 141.5 to the right.
	/// </summary>
	void InitGrid()
	{
		_Gird = Global.g_MainUI._WangGe;

		float girdpos = Global.g_SelCurLevel.fGirdPos;

		if(girdpos > 0.01f)
		{
			GameObject down = GameObject.Find("Con_battle_down");

			_Gird.SetActive(true);
			Vector3 pos = _Gird.transform.localPosition;
			pos.x = down.transform.localPosition.x + 283.0f * girdpos;
			pos.y = down.transform.localPosition.y + 6.0f;
			_Gird.transform.localPosition = pos;
			
			Global.Log("start _Progress pos x:" + pos.x + "   y:" + pos.y);
		}
		else
		{
			_Gird.SetActive(false);
		}
	}
	
	/// <summary>
	/// Requires Global.g_LevelManger to be set; it hides the grid marker, pauses play and opens
	/// BattleSetting.
	/// </summary>
	public void GameOver()
	{
		if(_Gird.activeSelf)
		{
			_Gird.SetActive(false);
		}
		
		Global.g_LevelManger.SetGameStatus(HLHexagonMap.GameStatus.game_pause);
		
		_Main.ShowWinPanel("BattleSetting");
	}

	/// <summary>
	/// Only the label is rewritten here; OnBtnClick2 parses this same text to decide whether items
	/// may be used.
	/// </summary>
	public void GameStepUpdate(int nLeftTimes)
	{
		_Time.GetComponent<UILabel>().text = nLeftTimes.ToString();
	}

	/// <summary>
	/// The float returned by the level record's Update is used as progress for the stars, the
	/// slider and the grid check. Star highlights are only ever switched on here: progress 0.8
	/// lights the first two, and a later value below 0.75 leaves them lit. The method returns true
	/// when a grid fraction exists and progress has reached it, hiding the marker. For example,
	/// fGirdPos 0.6 with progress 0.62 returns true, as does every later call at or above 0.6.
	/// </summary>
	public bool GameUpdate(int nLeftTimes, int nChangeMoney)
	{
		float progress = Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).Update(nChangeMoney, Global.g_SelCurLevel.levelGold);

		if (progress >= 0.5f && progress < 0.75f)
		{
			if (_Star_bk1.activeSelf == false)
				_Star_bk1.SetActive(true);
		}
		else if (progress >= 0.75f && progress < 1.0f)
		{
			if (_Star_bk1.activeSelf == false)
				_Star_bk1.SetActive(true);
			
			if (_Star_bk2.activeSelf == false)
				_Star_bk2.SetActive(true);
		}
		else if (progress >= 1.0f)
		{
			if (_Star_bk1.activeSelf == false)
				_Star_bk1.SetActive(true);
			
			if (_Star_bk2.activeSelf == false)
				_Star_bk2.SetActive(true);
			
			if (_Star_bk3.activeSelf == false)
				_Star_bk3.SetActive(true);
		}

		// Only positive changes count. The gain is added to the persistent GameMoney and to the
		// game total, one more ATM cycle is queued, and the count-up restarts from the previous
		// total.
		if(nChangeMoney > 0)
		{
			ExeNum++;
			ActivateWait = true;


			Global.g_UserData.GameMoney = Global.g_UserData.GameMoney + nChangeMoney;
			_CurGetmoney = nChangeMoney;
			_ntotalmoney += nChangeMoney;

			StartUpdateMoney();
		}
		
		_Progress.GetComponent<UISlider>().value = progress;



		float girdpos = Global.g_SelCurLevel.fGirdPos;
		if(girdpos > 0.01f)
		{
			if(progress >= girdpos)
			{
				Global.g_MainUI._WangGe.SetActive(false);
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// The null check covers a window hidden before Init or InitGrid has assigned _Gird.
	/// </summary>
	public override void HideWindows()
	{
		if (_Gird != null && _Gird.activeSelf)
		{
			_Gird.SetActive(false);
		}
		
		Global.Log("HideWindows");
		base.HideWindows();
	}

	/// <summary>
	/// This flags the item slots for a rebuild on the next Update. The object must be active before
	/// StartCoroutine, because Unity will not start a coroutine on an inactive object. Until
	/// _winStart is set, the base show is delayed 0.1 s.
	/// </summary>
	public override void ShowWindows()
	{
		bItemChange = true;
		
		gameObject.SetActive(true);

		if (_winStart == false)
		{
			StartCoroutine(IShowWindow());
		}
		else
		{
			base.ShowWindows();
			SetAudioEffect();
		}
	}

	public IEnumerator IShowWindow()
	{
		yield return new WaitForSeconds(0.1f);
		base.ShowWindows();
		SetAudioEffect();
	}

	bool bItemChange = false;

	/// <summary>
	/// Builds six candidate item ids in a fixed order: 12001 only while the background is
	/// incomplete, and 12002 to 12006 only when the level has the matching feature. Non-zero ids
	/// fill the slots in order and the remaining slots are hidden. There are only five slots, so if
	/// all six apply, 12006 gets no button. Without a level manager, all candidates are 0, all five
	/// slots hide, and the method returns true so Update tries again.
	/// </summary>
	public bool InitItemInfo()
	{
		int[] itemlist = new int[6];

		bool back = true;
		if(Global.g_LevelManger != null)
		{
			if(Global.g_LevelManger.IsBgComplete())
			{
				itemlist[0] = 0;
			}
			else 
			{
				itemlist[0] = 12001;
			}

			if(Global.g_LevelManger.IsExistLock())
			{
				itemlist[1] = 12002;
			}
			else
			{
				itemlist[1] = 0;
			}
		
			if(Global.g_LevelManger.IsExistShiKuai())
			{
				itemlist[2] = 12003;
			}
			else
			{
				itemlist[2] = 0;
			}
		
			if(Global.g_LevelManger.IsExistZhuanQiang())
			{
				itemlist[3] = 12004;
			}
			else
			{
				itemlist[3] = 0;
			}
			
			if(Global.g_LevelManger.IsExistZhaDan())
			{
				itemlist[4] = 12005;
			}
			else
			{
				itemlist[4] = 0;
			}
			
			if(Global.g_LevelManger.IsExistBingKuai())
			{
				itemlist[5] = 12006;
			}
			else
			{
				itemlist[5] = 0;
			}
			back = false;
		}

		int num = 0;
		for(int i = 0; i < itemlist.Length; ++i)
		{
			if(itemlist[i] > 0 && num < mShopList.Count)
			{
				mShopList[num].SetActive(true);
				InitOneItem(mShopList[num], itemlist[i]);

				num++;
			}
		}

		for(int i = num; i < 5; ++i)
		{
			mShopList[i].SetActive(false);
		}
		
		return back;


	}

	/// <summary>
	/// The sprite name is the only record of the slot's item, so these names must stay matched with
	/// UpdateItemInfo and OnBtnClick2. An unknown id leaves the button unchanged.
	/// </summary>
	void InitOneItem(GameObject obj, int itemid)
	{
		if(itemid == 12001)
		{
			UIButton btn = obj.GetComponent<UIButton>();
			btn.normalSprite = "Button_battle_shop1";
		}
		else if(itemid == 12002)
		{
			UIButton btn = obj.GetComponent<UIButton>();
			btn.normalSprite = "Button_battle_shop2";
		}
		else if(itemid == 12003)
		{
			UIButton btn = obj.GetComponent<UIButton>();
			btn.normalSprite = "Button_battle_shop3";
		}
		else if(itemid == 12004)
		{
			UIButton btn = obj.GetComponent<UIButton>();
			btn.normalSprite = "Button_battle_shop4";
		}
		else if(itemid == 12005)
		{
			UIButton btn = obj.GetComponent<UIButton>();
			btn.normalSprite = "Button_battle_shop5";
		}
		else if(itemid == 12006)
		{
			UIButton btn = obj.GetComponent<UIButton>();
			btn.normalSprite = "Button_battle_shop6";
		}
	}

	/// <summary>
	/// Shows "x" plus the owned count, or "x0" for zero or negative counts. It disables the button
	/// when the item no longer applies: background complete for 12001, feature absent for the
	/// others. It never re-enables a button. Slots without a child UILabel are skipped.
	/// </summary>
	void UpdateOneItem(GameObject obj, int itemid)
	{
		UILabel itemnum = obj.GetComponentInChildren<UILabel>();
		if(itemnum != null)
		{
			if(itemid == 12001)
			{
				int num = Global.g_UserData.GetItemNum(12001);
				if(num > 0)
				{
					itemnum.text = "x" + num;
				}
				else
				{
					itemnum.text = "x0";
				}

				if(Global.g_LevelManger != null && Global.g_LevelManger.IsBgComplete())
				{
					obj.GetComponent<UIButton>().isEnabled = false;
				}
				Global.Log(12001+"_"+num);
			}
			else if(itemid == 12002)
			{
				int num = Global.g_UserData.GetItemNum(12002);
				if(num > 0)
				{
					itemnum.text = "x" + Global.g_UserData.GetItemNum(12002);
				}
				else
				{
					itemnum.text = "x0";
				}

				if(Global.g_LevelManger != null && !Global.g_LevelManger.IsExistLock())
				{
					obj.GetComponent<UIButton>().isEnabled = false;
				}
				Global.Log(12002+"_"+num);
			}
			else if(itemid == 12003)
			{
				int num = Global.g_UserData.GetItemNum(12003);
				if(num > 0)
				{
					itemnum.text = "x" + Global.g_UserData.GetItemNum(12003);
				}
				else
				{
					itemnum.text = "x0";
				}
				
				if(Global.g_LevelManger != null && !Global.g_LevelManger.IsExistShiKuai())
				{
					obj.GetComponent<UIButton>().isEnabled = false;
				}
				Global.Log(12003+"_"+num);
			}
			else if(itemid == 12004)
			{
				int num = Global.g_UserData.GetItemNum(12004);
				if(num > 0)
				{
					itemnum.text = "x" + Global.g_UserData.GetItemNum(12004);
				}
				else
				{
					itemnum.text = "x0";
				}
				
				if(Global.g_LevelManger != null && !Global.g_LevelManger.IsExistZhuanQiang())
				{
					obj.GetComponent<UIButton>().isEnabled = false;
				}
				Global.Log(12004+"_"+num);
			}
			else if(itemid == 12005)
			{
				int num = Global.g_UserData.GetItemNum(12005);
				if(num > 0)
				{
					itemnum.text = "x" + Global.g_UserData.GetItemNum(12005);
				}
				else
				{
					itemnum.text = "x0";
				}
				
				if(Global.g_LevelManger != null && !Global.g_LevelManger.IsExistZhaDan())
				{
					obj.GetComponent<UIButton>().isEnabled = false;
				}					
				Global.Log(12005+"_"+num);
			}
			else if(itemid == 12006)
			{
				int num = Global.g_UserData.GetItemNum(12006);
				if(num > 0)
				{
					itemnum.text = "x" + Global.g_UserData.GetItemNum(12006);
				}
				else
				{
					itemnum.text = "x0";
				}
				
				if(Global.g_LevelManger != null && !Global.g_LevelManger.IsExistBingKuai())
				{
					obj.GetComponent<UIButton>().isEnabled = false;
				}
				Global.Log(12006+"_"+num);
			}
		}
	}

	/// <summary>
	/// Every active slot is re-enabled before UpdateOneItem runs, so only the current level state
	/// decides which buttons end up disabled.
	/// </summary>
	public void UpdateItemInfo()
	{
		for(int i = 0; i < mShopList.Count; ++i)
		{
			GameObject obj = mShopList[i];
			if(obj != null && obj.activeSelf == true)
			{
				obj.GetComponent<UIButton>().isEnabled = true;
				if(obj.GetComponent<UIButton>().normalSprite == "Button_battle_shop1")
				{
					UpdateOneItem(obj, 12001);
				}
				else if(obj.GetComponent<UIButton>().normalSprite == "Button_battle_shop2")
				{
					UpdateOneItem(obj, 12002);
				}
				else if(obj.GetComponent<UIButton>().normalSprite == "Button_battle_shop3")
				{
					UpdateOneItem(obj, 12003);
				}
				else if(obj.GetComponent<UIButton>().normalSprite == "Button_battle_shop4")
				{
					UpdateOneItem(obj, 12004);
				}
				else if(obj.GetComponent<UIButton>().normalSprite == "Button_battle_shop5")
				{
					UpdateOneItem(obj, 12005);
				}
				else if(obj.GetComponent<UIButton>().normalSprite == "Button_battle_shop6")
				{
					UpdateOneItem(obj, 12006);
				}
			}
		}
	}

	/// <summary>
	/// mShopList must already hold the five buttons from Init, since they are indexed directly.
	/// </summary>
	public void SetAudioEffect()
	{
		GameObject back = GameObject.Find("Setting");
		back.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

		mShopList[0].GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		mShopList[1].GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		mShopList[2].GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		mShopList[3].GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		mShopList[4].GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
	}

	/// <summary>
	/// The count-up starts from the total before the latest gain: a total of 500 after a gain of
	/// 200 starts the display at 300.
	/// </summary>
	public void StartUpdateMoney()
	{
		_updateingmoney = true;
		_money = _ntotalmoney - _CurGetmoney;
	}

	/// <summary>
	/// Each frame adds a tenth of the latest gain, clamped to the total, so the 300 to 500 example
	/// takes ten frames. The frame that finds the total reached clears the flag but still redraws.
	/// Groups are zero-padded with D3 only when a higher group exists, so 1,002,050 shows "1",
	/// "002" and "050". A higher label stays untouched while its part is zero, and GameStart's
	/// blanks remain.
	/// </summary>
	void UpdateGameMoney()
	{
		if (_updateingmoney)
		{
			if (_money < _ntotalmoney)
			{
				_money += (_CurGetmoney / 10);
				if (_money > _ntotalmoney)
				{
					_money = _ntotalmoney;
				}
			}
			else
			{
				_updateingmoney = false;
			}


		
		
			
			long amount = _money % 1000;
			if (amount > 0)
			{
				_money1.GetComponent<UILabel>().text = amount.ToString(_money > 999 ? "D3" : "");
			}
			else if (amount == 0)
			{
				if (_money > 999)
				{
					_money1.GetComponent<UILabel>().text = amount.ToString("D3");
				}
				else
				{
					_money1.GetComponent<UILabel>().text = "0";
				}
			}
			
			
			amount = _money / 1000;
			long group = amount % 1000;
			if (group > 0)
			{
				if (amount > 999)
				{
					_money2.GetComponent<UILabel>().text = group.ToString("D3");
				}
				else
				{
					_money2.GetComponent<UILabel>().text = group.ToString("");
				}
			}
			else if (group == 0)
			{
				if (amount > 999)
				{
					_money2.GetComponent<UILabel>().text = group.ToString("D3");
				}
			}
			
			
			amount /= 1000;
			group = amount % 1000;
			if (group > 0)
			{
				if (amount > 999)
				{
					_money3.GetComponent<UILabel>().text = group.ToString("D3");
				}
				else
				{
					_money3.GetComponent<UILabel>().text = group.ToString("");
				}
			}
			else if (group == 0)
			{
				if (amount > 999)
				{
					_money3.GetComponent<UILabel>().text = group.ToString("D3");
				}
			}
		}
	}

	/// <summary>
	/// Unity's implicit bool is false for a missing or destroyed manager. winBattleSetting's close
	/// button resumes play.
	/// </summary>
	public void OnBtnClick1()
	{
		if (Global.g_LevelManger)
		{
			Global.g_LevelManger.SetGameStatus(HLHexagonMap.GameStatus.game_pause);
		}

		_Main.ShowWinPanel("BattleSetting");
	}

	/// <summary>
	/// With none owned, it opens BuyItem for this item and pauses play. Otherwise it applies the
	/// item through the level manager, spends one and refreshes the slot labels. Both paths do
	/// nothing while IsUseing is true, and this method only ever sets the flag.
	/// </summary>
	void UseOrBuy(int itemid)
	{
		int num = Global.g_UserData.GetItemNum(itemid);
		
		if (num <= 0)
		{
			if (IsUseing == false)
			{
				_Main.ShowWinPanel("BuyItem");
				_Main._BuyItem.GetComponent<winBuyItem>().InitGameItem(itemid);
				Global.g_LevelManger.SetGameStatus(HLHexagonMap.GameStatus.game_pause);
			}
		}
		else
		{
			if (IsUseing == false)
			{
				IsUseing = true;
				Global.g_LevelManger.SetItemFunctions(itemid, 1);
				
				Global.g_UserData.CostItemNum(itemid);
				
				UpdateItemInfo();
			}
		}
	}

	/// <summary>
	/// At zero or fewer steps or seconds left, no item can be bought or used. int.Parse throws if
	/// the label is not a whole number. The clicked button is identified by UIButton.current's
	/// sprite name.
	/// </summary>
	public void OnBtnClick2()
	{
		Debug.Log("使用道具,剩余步数" + _Time.GetComponent<UILabel>().text);
		
		int times = int.Parse(_Time.GetComponent<UILabel>().text);
		if(times <= 0)
		{
			return;
		}

		if (UIButton.current.normalSprite == "Button_battle_shop1")
		{
			UseOrBuy(12001);
		}
		else if (UIButton.current.normalSprite == "Button_battle_shop2")
		{
			UseOrBuy(12002);
		}
		else if (UIButton.current.normalSprite == "Button_battle_shop3")
		{
			UseOrBuy(12003);
		}
		else if (UIButton.current.normalSprite == "Button_battle_shop4")
		{
			UseOrBuy(12004);
		}
		else if (UIButton.current.normalSprite == "Button_battle_shop5")
		{
			UseOrBuy(12005);
		}
		else if (UIButton.current.normalSprite == "Button_battle_shop6")
		{
			UseOrBuy(12006);
		}

	}
}
