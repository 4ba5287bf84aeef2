/*
 * Popup that records the selected level as failed, saves user data and counts the earned money up
 * across frames. GameOver is the entry point: it resets the labels, marks the level through
 * GameOver(false), stores the total, starts the count-up, saves, and schedules a bounce rotation
 * on the heart icon. Update then calls UpdateGameMoney every frame until the shown value reaches
 * the total. Showing follows the winBase pattern with a 0.1 second deferred first show, here with
 * eight objects sliding up 960 units. OnBtnClick2 hides the panel and, 1.2 seconds later,
 * re-enters the same level through On_GuanQiaClick.
 */
using UnityEngine;
using System.Collections;

public class winLose : winBase
{
	public GameMainUI _Main;
	public GameObject _Title;
	public GameObject _Des;
	public GameObject _Des1;
	public GameObject _money1;
	public GameObject _money2;
	public GameObject _money3;
	
	/// <summary>
	/// Target set by GameOver; _money is the value currently shown, and _updateingmoney stays true
	/// while the count-up runs.
	/// </summary>
	int _ntotalmoney;
	int _money;
	bool _updateingmoney;
	
	private void WindowAniItemGet()
	{
		GameObject obj = GameObject.Find("BigBack");		
		Vector3 src = obj.transform.localPosition;
		Vector3 dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj,src, dest,0.5f, 0.0f, "easeInOutBack");
		
		obj = GameObject.Find("Lose_Lab_title");
		src = obj.transform.localPosition;
		dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj, src, dest, 0.5f, 0.1f, "easeInOutBack");
		
		obj = GameObject.Find("Lose_Lab_shuoming");
		src = obj.transform.localPosition;
		dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj, src, dest, 0.5f, 0.2f, "easeInOutBack");		
		
		obj = GameObject.Find("Lab_money");
		src = obj.transform.localPosition;
		dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj, src,dest, 0.5f, 0.3f, "easeInOutBack");
		
		obj = GameObject.Find("LoseMoneyCount");
		src = obj.transform.localPosition;
		dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj, src, dest, 0.5f, 0.4f, "easeInOutBack");
		
		obj = GameObject.Find("Lose_Heart");
		src = obj.transform.localPosition;
		dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj, src,dest,0.4f, 0.2f, "easeInOutBack");
		
		obj = GameObject.Find("Lose_Btn_Close");
		src = obj.transform.localPosition;
		dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj, src,dest,0.3f, 0.3f, "easeInOutBack");
		
		obj = GameObject.Find("Lose_Btn_Start");
		src = obj.transform.localPosition;
		dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj, src,dest,0.3f, 0.4f, "easeInOutBack");
		
		_winStart = true;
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
		}	
	}
	
	public IEnumerator IShowWindow()
	{
		yield return new WaitForSeconds(0.1f);			
		base.ShowWindows();
		SetAudioEffect();//update audioeffect
	}
	
	public void SetAudioEffect()
	{
		GameObject go = GameObject.Find("Lose_Btn_Close");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		
		go = GameObject.Find("Lose_Btn_Start");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		
	}	
	// Use this for initialization
	void Start () 
	{
		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();
	
		GameObject.Find("Lose_Btn_Start").GetComponentInChildren<UILabel>().text = "继续游戏";
		
		WindowAniItemGet();
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateGameMoney();
	}
 	
	/// <summary>
	/// This records the level as failed and saves the data before the count-up begins.
	/// </summary>
	public void GameOver(int nGetMoney)
	{
		// Clears the two upper digit groups and shows 0, so no earlier result is visible before
		// the first Update tick redraws.
		_money3.GetComponent<UILabel>().text = string.Empty;				
		_money2.GetComponent<UILabel>().text = string.Empty;	
	    _money1.GetComponent<UILabel>().text = "0";
	
		//update data;
		Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).GameOver(false);		
										
		// Reset then add, so the total is just nGetMoney and nothing from a previous game carries
		// over.
		_ntotalmoney = 0;
			
		_ntotalmoney += nGetMoney;		
		
		_Title.GetComponent<UILabel>().text = string.Format("{0}", Global.g_SelCurLevel.name);
		
		_Des.GetComponent<UILabel>().text = "好可惜，差一点就成功了!";
		
		_Des1.GetComponent<UILabel>().text = "----- 获得金钱 -----";
		
		// Only resets _money and raises the flag; the digits are first drawn on the next Update.
		StartUpdateMoney();
	
		Global.g_UserData.SaveData();

		GameObject go = GameObject.Find("Lose_Heart");
		// Rotation is reset first, so each game bounces from 0 to 20 degrees on z after a 1.5
		// second delay rather than starting from the last end angle.
		go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		
		Hashtable hash = iTween.Hash("z", 20, "easetype", iTween.EaseType.easeOutBounce, 
			"time", 0.4f, "delay", 1.5f);
		hash.Add("oncompletetarget", this.gameObject);
		
		if (go != null)
			iTween.RotateTo(go,hash);				
	}
	
	public void StartUpdateMoney()
	{
		_updateingmoney = true;
		_money = 0;	
	}
	
	/// <summary>
	/// Each frame adds a tenth of the total, at least 1, clamped to the total. For example, total
	/// 25 gives step 2, shown as 2, 4, ... 24 and then 25 on the 13th frame. The next frame clears
	/// the flag but still redraws the digits.
	/// </summary>
	void UpdateGameMoney()
	{
		if(_updateingmoney)
		{
			if(_money < _ntotalmoney)
			{
				int step = _ntotalmoney/10;
				if(step < 1)
					step = 1;
				_money += step;
				
				if(_money > _ntotalmoney)
				{
					_money = _ntotalmoney;
				}
			}
			else
			{
				_updateingmoney = false;
			}
			
			// The lowest group is zero-padded only when higher groups exist. Example: 1005 shows
			// "005" and "1", while 5 shows just "5".
			long amount = _money%1000;
			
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
			
			// Thousands group: zero-padded only when millions exist, so 1,002,345 shows "002"
			// here. A zero group with nothing above leaves the label as GameOver left it, empty.
			amount = _money/1000;
			
			long group = amount%1000;
			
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
			else if(group == 0)
			{
				if(amount > 999)
				{
					_money2.GetComponent<UILabel>().text = group.ToString("D3");	
				}				
			}
			
			// Millions group, using the same padding and blank rules as the thousands group.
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
			else if(group == 0)
			{
				if(amount > 999)
				{
					_money3.GetComponent<UILabel>().text = group.ToString("D3");	
				}
				
			}
		}
	}

	public void OnBtnClick1()
	{
		_Main.HideWinPanel("Lose");
	}	

	public void OnBtnClick2()
	{
		// Re-entry is delayed 1.2 seconds by NewGame and uses the level still held in
		// Global.g_SelCurLevel.
		_Main.HideWinPanel("Lose");
		StartCoroutine(NewGame());
	}
	
	public IEnumerator NewGame()
	{			
		yield return new WaitForSeconds(1.2f);
		_Main.On_GuanQiaClick(Global.g_SelCurLevel);			
	}
	
	
	public void OnBtnClick3()
	{
		
	}
	
	public void OnBtnClick4()
	{
		
	}	

	public void OnBtnClick5()
	{
	}	
	
	public void OnBtnClick6()
	{
	}	

	public void OnBtnClick7()
	{
		
	}
	

}
