/*
 * Main screen. It shows TiLi as up to five icons, a countdown from Global.g_UserData.TimeCount,
 * the total from GetTotalMoney, and GameMoney counting up in four three-digit groups. Start nudges
 * four panels by a device-specific offset when g_device_type is 1 or 2, then registers each with
 * AddMoveObj: the top bar moves up 110, the bottom down 110, and the two side groups 400 sideways.
 * Update drives the timer label and the money count every frame. Button handlers open other panels
 * through GameMainUI.ShowWinPanel, with the top-up panel gated on winChongZhi.IsCanPurchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class winMain : winBase
{
	public GameMainUI _Main;
	
	public GameObject _tili0;
	public GameObject _tili1;
	public GameObject _tili2;
	public GameObject _tili3;
	public GameObject _tili4;
	
	public GameObject _lableMoney;
	
	public GameObject _lable;
	public GameObject _lable_time;
		
	public GameObject _money1;
	public GameObject _money2;
	public GameObject _money3;
	public GameObject _money4;
	
	/// <summary>
	/// _money is the amount currently displayed and persists between count-ups; _CurGetmoney is the
	/// gap to GameMoney captured at start, which sets the step size.
	/// </summary>
	long _CurGetmoney;
	
	long _money;
	bool _updateingmoney;
	
	#region TiliManger
	/// <summary>
	/// Icons in order 0 to 4; index i is visible when i is less than TiLi.
	/// </summary>
	List<GameObject> _tilimanger = new List<GameObject>();	
	#endregion
	
	
	void Start () 
	{
		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();
		
		_tilimanger.Add(_tili0);
		_tilimanger.Add(_tili1);
		_tilimanger.Add(_tili2);
		_tilimanger.Add(_tili3);
		_tilimanger.Add(_tili4);
		
		StartUpdateMoney();
		
		Global.Log("winMain Devidce type:"+Global.g_device_type);

		GameObject go = GameObject.Find("Con_Backgroud_up");
		// Device types 1 and 2 get different vertical nudges; any other value keeps the layout as
		// placed in the scene.
		if(Global.g_device_type == 1)
		{
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y+90, 0);		
			
		}
		else if(Global.g_device_type == 2)
		{			
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y-53, 0);	
		}
		
		// The start point is read after the nudge, so the move begins from the adjusted position
		// and ends 110 above it.
		AddMoveObj(go, go.transform.localPosition, 
			new Vector3(go.transform.localPosition.x+0, 
						go.transform.localPosition.y+110, 
						go.transform.localPosition.z),0.6f, 0.0f, "linear");
		
		
		go = GameObject.Find("OtherBtn");
		if(Global.g_device_type == 1)
		{
			go.transform.localPosition = new Vector3(go.transform.localPosition.x ,
				go.transform.localPosition.y-100, 0);
			
		}
		else if(Global.g_device_type == 2)
		{	
			go.transform.localPosition = new Vector3(go.transform.localPosition.x,
				go.transform.localPosition.y+50, 0);
		}
		AddMoveObj(go, go.transform.localPosition,				 
			 new Vector3(go.transform.localPosition.x- 400, 
						 go.transform.localPosition.y, 
						 go.transform.localPosition.z),0.6f, 0.0f, "linear");
		
		
		go = GameObject.Find("Con_Backgroud_down");
		if(Global.g_device_type == 1)
		{
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y-90, 0);	
			
		}
		else if(Global.g_device_type == 2)
		{
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y+50, 0);
		}
		
		AddMoveObj(go, go.transform.localPosition, 
			new Vector3(go.transform.localPosition.x+0, 
						go.transform.localPosition.y-110, 
						go.transform.localPosition.z),0.6f, 0.0f, "linear");
		
		
		go = GameObject.Find("Con_UserMoney");	
		if(Global.g_device_type == 1)
		{
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y-90, 0);	
			
		}
		else if(Global.g_device_type == 2)
		{
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y+57, 0);
		}
		AddMoveObj(go, go.transform.localPosition, 
			new Vector3(go.transform.localPosition.x+400, 
						go.transform.localPosition.y, 
						go.transform.localPosition.z),0.6f, 0.0f, "linear");
		 // Set only after all four moves are registered, so a show before this takes the 0.1
		 // second deferred path.
		 _winStart = true;	
		
		UpdateTili();
	}
	
	public override void ShowWindows()	
	{
		if(this.gameObject.activeSelf)
		{
			return;
		}
		this.gameObject.SetActive(true);
		
		if(_winStart == false)
		{
			StartCoroutine(IShowWindow());
		}
		else
		{
			base.ShowWindows();
			
			SetAudioEffect();//update audioeffect
			UpdateTili();
			UpdateRMBMoney();
		}	
	}
	
	public IEnumerator IShowWindow()
	{
		yield return new WaitForSeconds(0.1f);			
		base.ShowWindows();
		SetAudioEffect();//update audioeffect
		UpdateTili();
		UpdateRMBMoney();
	}
	
	public void SetAudioEffect()
	{
		GameObject go = GameObject.Find("Btn_Settting");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		
		go = GameObject.Find("Button_openmail");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		
		go = GameObject.Find("Button_tili_add");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		
		go = GameObject.Find("Button_gongneng_2");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		
		go = GameObject.Find("Button_gongneng_1");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		UpdateTiliTimer();

		UpdateGameMoney();	
	}
	
	public void UpdateTili()
	{		
		GameObject go = GameObject.Find("Button_tili_add");
	
		// Icons change only while TiLi is within TiLiMax; above it they keep their previous state.
		if(Global.g_UserData != null && Global.g_UserData.TiLi <= CGameConfig.i.TiLiMax)
		{	
			for(int i = 0;i< _tilimanger.Count;i++)
			{
				if(i < Global.g_UserData.TiLi)
				{
					_tilimanger[i].SetActive(true);
				}
				else
				{
					_tilimanger[i].SetActive(false);
				}
			}
		}
		
		// The add button is enabled only while TiLi is below TiLiMax.
		if(Global.g_UserData.TiLi < CGameConfig.i.TiLiMax)
		{
			if(go != null)
			{
				go.GetComponent<UIButton>().isEnabled = true;			
			}
		}
		else
		{	
			if(go != null)
			{
				go.GetComponent<UIButton>().isEnabled = false;	
			}
		}
		
	}
	
	void UpdateTiliTimer()
	{
		string str = string.Empty;
		
		if(Global.g_UserData != null && Global.g_UserData.TimeCount>0)
		{
			// TimeCount is in seconds. TimeSpan.ToString gives hh:mm:ss and Substring(3) drops the
			// hours, so 125 becomes "00:02:05" and then "02:05". At zero or below, the label is
			// cleared.
			System.TimeSpan tsp = new System.TimeSpan(0,0,Global.g_UserData.TimeCount);
			
			str = tsp.ToString().Substring(3);	

		}		
		
		_lable_time.GetComponent<UILabel>().text = str;		
	}
		

	public void UpdateInfo()
	{
		StartUpdateMoney();
	}
	
	public void UpdateRMBMoney()
	{
		_lableMoney.GetComponent<UILabel>().text = Global.g_UserData.GetTotalMoney().ToString();	
		
		Global.Log("RMB:"+this._lable_time.GetComponent<UILabel>().text);
	}
	
	public void StartUpdateMoney()
	{		
		UpdateRMBMoney();
		_updateingmoney = true;
		
		// The step is based on the difference from what is already displayed, so a later call
		// counts only the increase. For example, shown 500 and GameMoney 800 give a gap of 300 and
		// a step of 30.
		_CurGetmoney = Global.g_UserData.GameMoney - _money;
	}
	
	void UpdateGameMoney()
	{
		if(_updateingmoney)
		{
			if(Global.g_UserData == null)
				return;
			
			// Returns without clearing the flag, so a count-up requested before user data is ready
			// starts once IsInit reports true.
			if(!Global.g_UserData.IsInit())
				return;
			
			// All four labels are blanked every frame while counting, so any group that is zero
			// with nothing above it stays empty.
			_money4.GetComponent<UILabel>().text = string.Empty;				
		
			_money3.GetComponent<UILabel>().text = string.Empty;				
		
			_money2.GetComponent<UILabel>().text = string.Empty;	
		
			_money1.GetComponent<UILabel>().text = string.Empty;	
			
			// Adds a tenth of the gap, at least 1, and clamps to GameMoney; the frame that clears
			// the flag still redraws.
			if(_money < Global.g_UserData.GameMoney)
			{
				long step = _CurGetmoney/10;
				if(step < 1)
					step = 1;
				_money += step;
				
				if(_money > Global.g_UserData.GameMoney)
				{
					_money = Global.g_UserData.GameMoney;
				}
			}
			else
			{
				_updateingmoney = false;
			}
			
			// Each group is padded to three digits only when a higher group exists. For example,
			// 12,000,005 shows "12", "000" and "005", and the fourth label stays blank.
			long amount = _money%1000L;
			
			if(amount > 0)
			{						
				_money1.GetComponent<UILabel>().text = amount.ToString(_money > 999 ? "D3" : "");				
			}
			else if(amount == 0)
			{
				if(_money > 999)
				{
					_money1.GetComponent<UILabel>().text = amount.ToString("D3");				
				}
				else
				{
					_money1.GetComponent<UILabel>().text = "0";
				}
			}
			
			amount = _money/1000L;
			
			long group = amount%1000L;
			
			if(group > 0)
			{			
				if(amount > 999)
				{
					_money2.GetComponent<UILabel>().text = group.ToString("D3");
				}
				else
				{
					_money2.GetComponent<UILabel>().text = group.ToString("");
				}
			}
			else if(group == 0 && amount > 999)
			{				
				_money2.GetComponent<UILabel>().text = group.ToString("D3");					
			}
			
			amount /= 1000;
			
			group = amount%1000;
			
			if(group > 0)
			{						
				if(amount > 999)
				{
					_money3.GetComponent<UILabel>().text = group.ToString("D3");
				}
				else
				{
					_money3.GetComponent<UILabel>().text = group.ToString("");
				}
			}
			else if(group == 0 && amount > 999)
			{				
				
				_money3.GetComponent<UILabel>().text = group.ToString("D3");	
			}
			
			
			// Fourth group (billions), which the long counter can reach; it uses the same padding
			// and blank rules.
			amount /= 1000;
			
			group = amount%1000;
			
			if(group > 0)
			{						
				if(amount > 999)
				{
					_money4.GetComponent<UILabel>().text = group.ToString("D3");
				}
				else
				{
					_money4.GetComponent<UILabel>().text = group.ToString("");
				}
			}
			else if(group == 0 && amount > 999)
			{				
				
				_money4.GetComponent<UILabel>().text = group.ToString("D3");
			}
		}
		
	}

	public void OnBtnClick1()
	{		
		Global.Log("Click:"+UIButton.current.name);
		
		// Opening Settings also calls UnLoadScene on g_LevelManger when one exists.
		_Main.ShowWinPanel("Setting");
		
		if(Global.g_LevelManger == null)
		{
			Global.Log("Test obj is null");
		}
		else
		{
			Global.g_LevelManger.UnLoadScene();
		}
	}	

	public void OnBtnClick2()
	{			
		if(!GameNetManger.i.IsGuest)
		{
			// The check-in window is created only for non-guest users, as a child of the main UI
			// from the resource table; winQiandao reads GameMainUI from its parent.
			GameObject go = NGUITools.AddChild(Global.g_MainUI.gameObject,GameManager.I._ResManager["Qiandao"]);
		}
	}	

	public void OnBtnClick3()
	{		
		Global.Log("Click:"+UIButton.current.name);		
		_Main.ShowWinPanel("BuyTiLi");
	}
	
	public void OnBtnClick4()
	{
		Global.Log("Click:Shopping");			
		_Main.ShowWinPanel("Shopping");	
	}	

	public void OnBtnClick5()
	{
		PopChongZhi();
	}
	
	public void PopChongZhi()
	{
		// If in-app purchase is unavailable, an alert is shown and the top-up panel is not opened.
		if (!winChongZhi.IsCanPurchase()) {
			winChongZhi.SysAlert("you need open in app purchase.");
			return;
		}
		
		_Main.ShowWinPanel("Chongzhi");
	}
	
	/// <summary>
	/// Builds a level item with step or time 100 and gold 1,000,000, then starts it after 1.2
	/// seconds through On_TestGuanQiaClick.
	/// </summary>
	public IEnumerator TestGame(int level)
	{
		CLevelItemData item = new CLevelItemData();
		item.levelid = level;
		item.name = level.ToString();
		item.levelStepOrTime = 100;
		item.levelGold = 1000000;

		yield return new WaitForSeconds(1.2f);
		_Main.On_TestGuanQiaClick(item);			
	}
	
	public void OnBtnClick6()
	{
		Global.Log("Click:Shopping");		
			_Main.ShowWinPanel("Shopping");
	}	

	public void OnBtnClick7()
	{
		
		Global.Log("Click:"+UIButton.current.name);		
	}	
	

}
