/*
 * Drives the pre-level panel: it shows the selected level's title, earned stars and goal text,
 * lets the player tick up to three items, and starts the game. Start takes GameMainUI from the
 * parent and runs Init, which waits for the scene objects, caches them, hides the stars, sets up
 * the slide-in animation and fills the item counts. ShowWindows activates the panel, but defers
 * through IShowWindow until that animation has been set up. InitData raises a flag that the next
 * Update consumes to redraw the level text. Level 6 adds a tutorial overlay, driven by the level's
 * nZYStatus6 value, which is set to 1 once the game starts with the first item ticked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class winStartGame : winBase {

    public GameMainUI _Main;

    public GameObject _Title;
    public GameObject _Des1, _Dst1,_Dst2;
    public GameObject _LabItemNum1, _CheckBtn1;    
    public GameObject _LabItemNum2, _CheckBtn2;
    public GameObject _LabItemNum3, _CheckBtn3;
     
    public GameObject _Star1, _Star2, _Star3;

    public GameObject _Head_1, _Head_2, _Head_3;

    public GameObject _ItemAdd_1;
    public GameObject _ItemAdd_2;
    public GameObject _ItemAdd_3;
    public GameObject NewPlayer_Tip;
	/// <summary>
	/// Set by InitData and cleared by the next Update, so the level text and stars are redrawn once
	/// per request rather than every frame.
	/// </summary>
	bool bUpdate = false;
    private GameObject _FriendPHB;
    /// <summary>
    /// _Box holds the NewPlayer_shadow object and _Shaw the NewPlayer_box_collider object; the two
    /// are shown or hidden together for the level 6 tutorial overlay.
    /// </summary>
    private GameObject _Box;
    private GameObject _Shaw;
    private GameObject _Btn_Start;
	/// <summary>
	/// Star objects in display order, filled by Init; Update shows entry i only when i is below the
	/// level's star count.
	/// </summary>
	List<GameObject> _Starmanger = new List<GameObject>();
	public int nCurStarLevel = 1;
	/// <summary>
	/// Moves each named panel element upward from its current local position through AddMoveObj,
	/// all with the same ease but with differing numeric arguments. Most elements rise by
	/// Global.g_WinAniHight; the three big stars and the close button rise by half. With a height
	/// of 100, a star would end 50 above its start. Every GameObject.Find here must succeed, or the
	/// following transform access throws.
	/// </summary>
	void WindowAniItemGet()
	{		       
		GameObject obj;
        Vector3 vEnd;
        Vector3 vStart;

        obj = GameObject.Find("MidBack2");
        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, Const.iMenuTime, 0, "easeInOutBack");

        obj = GameObject.Find("Lab_title");
        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, Const.iMenuTime, 0.1f, "easeInOutBack");

        obj = GameObject.Find("BigStar_0");
        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight / 2, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, Const.iMenuTime, 0.4f, "easeInOutBack");

        obj = GameObject.Find("BigStar_1");
        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight / 2, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, 0.3f, 0.5f, "easeInOutBack");

        obj = GameObject.Find("BigStar_2");
        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight / 2, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, 0.3f, 0.45f, "easeInOutBack");

        obj = GameObject.Find("Btn_Close");
        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight / 2, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, Const.iMenuTime - 0.1f, 0.45f, "easeInOutBack");

        obj = GameObject.Find("Btn_Start");
        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, 0.3f, 0.6f, "easeInOutBack");

        obj = GameObject.Find("Lab_Des");

        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, 0.3f, 0.7f, "easeInOutBack");

        obj = GameObject.Find("Spr_Background_mubiao");

        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, 0.3f, 0.7f, "easeInOutBack");

        obj = GameObject.Find("Spr_usedaoju_1");
        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, 0.3f, 0.3f, "easeInOutBack");

        obj = GameObject.Find("Spr_usedaoju_2");
        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, 0.4f, 0.4f, "easeInOutBack");

        obj = GameObject.Find("Spr_usedaoju_3");
        vStart = obj.transform.localPosition;
        vEnd = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + Global.g_WinAniHight, obj.transform.localPosition.z);
        AddMoveObj(obj, vStart, vEnd, 0.5f, 0.5f, "easeInOutBack");

        // Marks the animation as set up; ShowWindows checks this to choose between showing at once
        // and deferring through IShowWindow.
        _winStart = true;
	}

    public void ShowWindowsFriend()
    {
    }

    /// <summary>
    /// Polls once per second until the friend container exists, then shows it only for non-guest
    /// players.
    /// </summary>
    public IEnumerator InitWindowsFriend()
    {
        while (_FriendPHB == null)
        {
            _FriendPHB = GameObject.Find("Con_online_friend");
            if (_FriendPHB == null)
            {
                yield return new WaitForSeconds(1);
                continue;
            }
            else
                break;
        }

        if (GameNetManger.i.IsGuest)
        {
            _FriendPHB.SetActive(false);
        }
        else
        {
            _FriendPHB.SetActive(true);
        }
    }

    public override void ShowWindows()
    {
        // Returning when the panel is already active keeps a second call from re-running the show
        // steps.
        if (gameObject.activeSelf)
        {
            return;
        }
        gameObject.SetActive(true);

        // Until Init has reached WindowAniItemGet, showing goes through a coroutine that also
        // waits for the overlay object; afterwards the same steps run immediately.
        if (!_winStart)
        {
			StartCoroutine (IShowWindow());
        }else{
			ShowWindowsFriend();
			base.ShowWindows();
			SetAudioEffect();
            // Re-enables the start button, which OnBtnClick2 disables when it is clicked.
            GameObject.Find("Btn_Start").GetComponent<UIButton>().isEnabled = true;

            // Tutorial check: on level 6, with nZYStatus6 still 0, the overlay is shown and the
            // start button is drawn at depths 2 and 3; OnBtnClick3 raises it once the first item
            // is ticked.
            if (Global.g_SelCurLevel.levelid == 6 && Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).nZYStatus6 == 0)
            {
                _Box.SetActive(true);
                _Shaw.SetActive(true);
                _Btn_Start.transform.GetComponentInChildren<UISprite>().depth = 2;
                _Btn_Start.transform.GetComponentInChildren<UILabel>().depth = 3;
            }
            else
            {
                _Box.SetActive(false);
                _Shaw.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Deferred form of the show steps: waits 0.1 seconds, then polls once per second for the
	/// overlay object before applying the level 6 tutorial check.
	/// </summary>
	public IEnumerator IShowWindow()
	{
        yield return new WaitForSeconds(0.1f);

		ShowWindowsFriend();
		base.ShowWindows();
		SetAudioEffect();        
		GameObject.Find("Btn_Start").GetComponent<UIButton> ().isEnabled = true;


        while (_Box == null)
        {
            _Box = GameObject.Find("StartGame/NewPlayer_shadow");
            if (_Box == null)
            {
                yield return new WaitForSeconds(1);
                continue;
            }
            else
                break;
        }

        if (Global.g_SelCurLevel.levelid == 6 && Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).nZYStatus6 == 0)
        {
            _Box.SetActive(true);
            _Shaw.SetActive(true);
            _Btn_Start.transform.GetComponentInChildren<UISprite>().depth = 2;
            _Btn_Start.transform.GetComponentInChildren<UILabel>().depth = 3;
        }
        else
        {
            _Box.SetActive(false);
            _Shaw.SetActive(false);
        }

    }

    /// <summary>
    /// After the show movement finishes on the level 6 tutorial, the tip object is shown with its
    /// hint label; OnBtnClick2 hides it again when the tutorial is completed.
    /// </summary>
    protected override void OnShowMoveComplete()
    {
        base.OnShowMoveComplete();

        if (Global.g_SelCurLevel.levelid == 6 && Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).nZYStatus6 == 0)
        {
            NewPlayer_Tip.SetActive(true);
            NewPlayer_Tip.GetComponentInChildren<UILabel>().text = string.Format("选择使用道具，可以使游戏变得更简单！");
        }


    }

	/// <summary>
	/// Matches the click sound of the close and start buttons to the user's audio effect setting.
	/// </summary>
	public void SetAudioEffect()
	{
		// 设置按钮音效 
		GameObject obj;
		obj = GameObject.Find("Btn_Close");
		obj.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

		obj = GameObject.Find ("Btn_Start");
		obj.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
	}
	// Use this for initialization
	void Start () 
	{	    
		// The panel must be a direct child of the object carrying GameMainUI, or _Main stays null
		// and the close, start and buy handlers fail.
		_Main = transform.parent.gameObject.GetComponent<GameMainUI> ();
        StartCoroutine(Init());
	}

    /// <summary>
    /// Waits once per second for the overlay object, then caches the friend rows, overlay parts,
    /// start button and add buttons. It hides the stars and sets up the entry animation, and fills
    /// the real item counts last.
    /// </summary>
    IEnumerator Init()
    {
        while (_Box == null)
        {
            _Box = GameObject.Find("StartGame/NewPlayer_shadow");
            if (_Box == null)
            {
                yield return new WaitForSeconds(1);
                continue;                
            }
            else
                break;            
        }

        if (_FriendPHB == null)
        {
            _FriendPHB = GameObject.Find("Con_online_friend");
        }
        GameObject.Find("Btn_Start").GetComponentInChildren<UILabel>().text = "开始游戏";

        _Head_1 = GameObject.Find("StartGame/Con_online_friend/Con_Paiming_0");
        _Head_2 = GameObject.Find("StartGame/Con_online_friend/Con_Paiming_1");
        _Head_3 = GameObject.Find("StartGame/Con_online_friend/Con_Paiming_2");

        _Box = GameObject.Find("StartGame/NewPlayer_shadow");
        // _Shaw and _Btn_Start get their first values here, so the tutorial branches in
        // ShowWindows and IShowWindow rely on Init having reached this point.
        _Shaw = GameObject.Find("StartGame/NewPlayer_box_collider");
        _Btn_Start = GameObject.Find("Btn_Start");

        // Placeholder counts, replaced with real values by the UpdateItemInfo call at the end of
        // Init.
        _LabItemNum1.GetComponent<UILabel>().text = "x" + "0";
        _LabItemNum2.GetComponent<UILabel>().text = "x" + "0";
        _LabItemNum3.GetComponent<UILabel>().text = "x" + "0";

        // Each item's add button is a child named Button_tili_add under the parent of that item's
        // count label.
        _ItemAdd_1 = _LabItemNum1.transform.parent.transform.FindChild("Button_tili_add").gameObject;
        _ItemAdd_2 = _LabItemNum2.transform.parent.transform.FindChild("Button_tili_add").gameObject;
        _ItemAdd_3 = _LabItemNum3.transform.parent.transform.FindChild("Button_tili_add").gameObject;

        // Stars start hidden, and the order of the Add calls fixes which index each star has for
        // Update.
        _Star1.SetActive(false);
        _Starmanger.Add(_Star1);

        _Star2.SetActive(false);
        _Starmanger.Add(_Star2);

        _Star3.SetActive(false);
        _Starmanger.Add(_Star3);

        WindowAniItemGet();
        UpdateItemInfo();
    }

	// Update is called once per frame
    void Update()
    {
		// Runs the redraw once after InitData, then clears the flag.
		if (bUpdate) 
		{
			bUpdate = false;
			_Title.GetComponent<UILabel> ().text = string.Format ("{0}", Global.g_SelCurLevel.name);
			CUserLeveItemData data = Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid);
			// When the level has no user data, the stars and goal labels keep whatever they showed
			// before; only the title changes.
			if(data != null)
			{
				
				for(int i=0; i<_Starmanger.Count; i++)
				{				
					// With data.star equal to 2, entries 0 and 1 are shown and entry 2 is hidden.
					if(i<data.star)
					{
					    _Starmanger[i].SetActive(true);					
					}else
					{
					    _Starmanger[i].SetActive(false);						
					}			
				}
               

				
			    _Des1.GetComponent<UILabel>().text ="------选择使用道具------";



                // Step levels show half the gold, truncated to an integer, while timed levels show
                // the full amount: with levelGold 25, a step level shows 12 and a timed level
                // shows 25.
                if (Global.g_SelCurLevel.levelType == OLevelType.StepLevel)
                {
                    _Dst1.GetComponent<UILabel>().text = string.Format("{0}{1}内获得 ${2} ", Global.g_SelCurLevel.levelStepOrTime, Const.strStep, (int)(Global.g_SelCurLevel.levelGold * 0.5));
                }
                else
                {
                    _Dst1.GetComponent<UILabel>().text = string.Format("{0}{1}内获得 ${2} ", Global.g_SelCurLevel.levelStepOrTime, Const.strSecond, (Global.g_SelCurLevel.levelGold));
                }


                // The second goal line appears only when isHaveBlue is exactly 1; otherwise it is
                // blanked.
                if (Global.g_SelCurLevel.isHaveBlue == 1)
                {
                    _Dst2.GetComponent<UILabel>().text = "将蓝色背景变成黄色背景";
                }
                else
                {
                    _Dst2.GetComponent<UILabel>().text = string.Empty;
                }              

			}
		}
    }

    /// <summary>
    /// Requests a level-text redraw on the next frame and refreshes the item counts right away.
    /// </summary>
    public void InitData()
    {
		bUpdate = true;
        UpdateItemInfo();
    }

    /// <summary>
    /// Clears all three toggles, then shows each item's count as "x{n}". An item's add button is
    /// shown only when its count is 0, and its toggle button is disabled then, so an item with no
    /// stock cannot be ticked. With a count of 3, the label reads "x3", the add button is hidden
    /// and the toggle is enabled.
    /// </summary>
    public void UpdateItemInfo()
    {       
        _CheckBtn1.GetComponent<UIToggle>().value = false;
        _CheckBtn2.GetComponent<UIToggle>().value = false;
        _CheckBtn3.GetComponent<UIToggle>().value = false;
         
        // 获取道具的数量
        int iItemNumber = Global.g_UserData.GetItemNum(Global.FreezItemID);
        string strItemNum = string.Format("x{0}", iItemNumber);
        _LabItemNum1.GetComponent<UILabel>().text = strItemNum;


        // Looks the add buttons up lazily in case this runs before Init has cached them.
        if (_ItemAdd_1 == null)
        {
            _ItemAdd_1 = _LabItemNum1.transform.parent.transform.FindChild("Button_tili_add").gameObject;
        }
        if (_ItemAdd_2 == null)
        {
            _ItemAdd_2 = _LabItemNum2.transform.parent.transform.FindChild("Button_tili_add").gameObject;
        }
        
        if (_ItemAdd_3 == null)
        {
            _ItemAdd_3 = _LabItemNum3.transform.parent.transform.FindChild("Button_tili_add").gameObject;
        }

        if (iItemNumber > 0)
        {
            _ItemAdd_1.SetActive(false);
        }
        else
        {
            _ItemAdd_1.SetActive(true);
            _CheckBtn1.GetComponent<UIToggle>().value = false;
        }

        Global.Log(_LabItemNum1.GetComponent<UILabel>().text);
        _CheckBtn1.GetComponent<UIButton>().isEnabled = (iItemNumber > 0);


        iItemNumber = Global.g_UserData.GetItemNum(Global.FreezTimeItemID);
        strItemNum = string.Format("x{0}", iItemNumber);
        _LabItemNum2.GetComponent<UILabel>().text = strItemNum;
        if (iItemNumber > 0)
        {
            _ItemAdd_2.SetActive(false);
        }
        else
        {
            _ItemAdd_2.SetActive(true);
            _CheckBtn1.GetComponent<UIToggle>().value = false;
        }

        Global.Log(_LabItemNum2.GetComponent<UILabel>().text);
        _CheckBtn2.GetComponent<UIButton>().isEnabled = (iItemNumber > 0);


        iItemNumber = Global.g_UserData.GetItemNum(Global.ChangeItemid);
        strItemNum = string.Format("x{0}", iItemNumber);
        _LabItemNum3.GetComponent<UILabel>().text = strItemNum;
        Global.Log(_LabItemNum3.GetComponent<UILabel>().text);
        _CheckBtn3.GetComponent<UIButton>().isEnabled = (iItemNumber > 0);
        if (iItemNumber > 0)
        {
            _ItemAdd_3.SetActive(false);
        }
        else
        {
            _ItemAdd_3.SetActive(true);
            _CheckBtn1.GetComponent<UIToggle>().value = false;
        }
    }

	/// <summary>
	/// Switches the UIButton components of the close and start buttons on or off, finding both by
	/// name on each call.
	/// </summary>
	public override void EnableBtn(bool bEnable = true)
	{
		GameObject obj;
		obj = GameObject.Find("Btn_Close");
		obj.GetComponent<UIButton>().enabled = bEnable;

		obj = GameObject.Find ("Btn_Start");
		obj.GetComponent<UIButton>().enabled = bEnable;
	}

    public void UpdateUserInfo(List<CFriendLevelInfo> list)
    {
    }


	/// <summary>
	/// Close button: asks the main UI to hide this panel by its name, StartGame.
	/// </summary>
	public void OnBtnClick1()
	{       
        _Main.HideWinPanel("StartGame");	
	}

	/// <summary>
	/// Start button: disables the clicked button at once so repeated presses cannot start twice;
	/// ShowWindows enables it again. Each ticked item is charged through CostItemNum before the
	/// game starts, and unticked slots pass 0. With only the second item ticked, the call is
	/// UsingItem(0, FreezTimeItemID, 0).
	/// </summary>
	public void OnBtnClick2()
	{
        UIButton.current.isEnabled = false;
        int item1 = 0;
        int item2 = 0;
        int item3 = 0;

        if (_CheckBtn1.GetComponent<UIToggle>().value)
        {
            item1 = Global.FreezItemID;

            Global.g_UserData.CostItemNum(item1);
        }

        if (_CheckBtn2.GetComponent<UIToggle>().value)
        {
            item2 = Global.FreezTimeItemID;

            Global.g_UserData.CostItemNum(item2);
        }

        if (_CheckBtn3.GetComponent<UIToggle>().value)
        {
            item3 = Global.ChangeItemid;

            Global.g_UserData.CostItemNum(item3);
        }

        Global.UsingItem(item1, item2, item3);

        StartCoroutine(_Main.StartGame());


        // Completing the level 6 tutorial requires the first item to be ticked. Setting nZYStatus6
        // to 1 and saving keeps the overlay and tip from showing again on that level.
        if (Global.g_SelCurLevel.levelid == 6 && Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).nZYStatus6 == 0)
        {
            if (_CheckBtn1.GetComponent<UIToggle>().value)
            {
                Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).nZYStatus6 = 1;
                Global.g_UserData.SaveData();
                NewPlayer_Tip.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Toggle handler for the level 6 tutorial: lifts the start button to depths 21 and 22 while
    /// the first item is ticked and returns it to 2 and 3 when it is unticked, the values
    /// ShowWindows sets.
    /// </summary>
    public void OnBtnClick3()
    {
        if (Global.g_SelCurLevel.levelid == 6 && Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).nZYStatus6 == 0)
        {
            if (_CheckBtn1.GetComponent<UIToggle>().value)
            {
                _Btn_Start.transform.GetComponentInChildren<UISprite>().depth = 21;
                _Btn_Start.transform.GetComponentInChildren<UILabel>().depth = 22;
            }
            else
            {
                _Btn_Start.transform.GetComponentInChildren<UISprite>().depth = 2;
                _Btn_Start.transform.GetComponentInChildren<UILabel>().depth = 3;
            }
        }
    }

    public void OnBtnClick4()
    {        
    }

    public void OnBtnClick5()
    {
    }

	/// <summary>
	/// Opens the purchase panel first and then sets it up for the first item's ID; OnBtnClick7 and
	/// OnBtnClick8 do the same for the second and third items.
	/// </summary>
	public void OnBtnClick6()
	{
		Global.Log ("OnBtnClick6");
		_Main.ShowWinPanel ("BuyItem");
		_Main._BuyItem.GetComponent<winBuyItem> ().InitGameItem(Global.FreezItemID);
	}
	
	public void OnBtnClick7()
	{
		Global.Log("OnBtnClick7");
		_Main.ShowWinPanel ("BuyItem");
		_Main._BuyItem.GetComponent<winBuyItem> ().InitGameItem(Global.FreezTimeItemID);
	}
	
	public void OnBtnClick8()
	{
		Global.Log("OnBtnClick8");
		_Main.ShowWinPanel ("BuyItem");
		_Main._BuyItem.GetComponent<winBuyItem> ().InitGameItem(Global.ChangeItemid);
	}
	
}
