/*
 * Builds and drives the game's NGUI front end from one MonoBehaviour. Awake registers the instance
 * in Global; Start loads the map and shop XML into their managers, instantiates the window prefabs
 * from the resource manager under this object, names and hides them, and stores them in a
 * name-keyed table that ShowWinPanel and HideWinPanel read. Level clicks pass through
 * On_GuanQiaClick, which applies unlock and stamina rules before opening the start window.
 * StartGameCall then swaps the background and opens the battle, while GameOver and GameForceOver
 * return to the map. Other methods take string callbacks for login, run HTTP coroutines, grant
 * sign-in rewards and react to pause and quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using cn.sharesdk.unity3d;

public class GameMainUI : MonoBehaviour 
{

	/// <summary>
	/// Any value assigned in the inspector is replaced in Start by the LineDraw component found on
	/// the object named "____GameCamera____".
	/// </summary>
	public LineDraw            tempLineDraw;
    
    /// <summary>
    /// Created in Start from the "GameBackground" resource, so HideBackGround, CreateLevelBack and
    /// GameForceOver depend on Start having run first.
    /// </summary>
    GameObject _BackGround = null;

    public GameObject _Battle = null;
    public GameObject _BattleTarget = null;
	public GameObject _BattleSettting = null;
    public GameObject _BuyItem = null;
    public GameObject _BuyTiLi = null;
    public GameObject _Win = null;
	public GameObject _Friend = null;
	public GameObject _FaildTip = null;
    public GameObject _Help = null;
    public GameObject _LockOpen = null;
	public GameObject _LockFailed = null;
	public GameObject _LockHelp = null;
    public GameObject _LockTips = null;
    public GameObject _Main = null;
    public GameObject _Lose = null;
    public GameObject _Setting = null;
    public GameObject _StartGame = null;
	public GameObject _MapView = null;
    public GameObject _Mail = null;
    public GameObject _WangGe = null;
    public GameObject _Shopping = null;
    public GameObject _ChongZhi = null;
    public GameObject _HuoDong = null;
    public GameObject _Loading = null;
    public GameObject _LoginFacebook = null;
    public GameObject _APanelEffect = null;
    public GameObject _qiandao = null;
    public GameObject _SplashStar1 = null;
    public GameObject _SplashStar2 = null;
    public GameObject _SplashStar3 = null;
    public GameObject _verStar1 = null;
    public GameObject _verStar2 = null;
    public GameObject _verStar3 = null;
    public GameObject _LogAni=null;
    public GameObject _LogAniWin=null;
    public AudioClip _audio;
	
	// DEBUG 模式
	public bool _DEBUG = false;
	
	/// <summary>
	/// Start resets _level to 1 and _layer to 999; none of the three fields is read anywhere else
	/// in this class.
	/// </summary>
	int _level = 1;
	int _level_map = 2;
	int _layer = 999;
    // 窗口容器
    Hashtable _wins = new Hashtable();

    /// <summary>
    /// These strings serve three purposes: keys into GameManager.I._ResManager for the prefabs,
    /// names given to the instantiated objects, and keys into _wins. WIN_QIANDAO, WIN_QIANDAO_HELP
    /// and WIN_QIANDAO_TIPS are never added to _wins, so ShowWinPanel cannot open them.
    /// </summary>
    public const string WIN_LOADING = "Loading";
    public const string WIN_BATTLE = "Battle";
    public const string WIN_BATTLETARGET = "BattleTarget";
    public const string WIN_BATTLESETTING = "BattleSetting";
    public const string WIN_BUYITEM = "BuyItem";
    public const string WIN_BUYTILI = "BuyTiLi";
    public const string WIN_WIN = "Win";
    public const string WIN_FRIEND = "Friend";
    public const string WIN_FAILDTIP = "FaildTip";
    public const string WIN_HELP = "Help";
    public const string WIN_LOCKOPEN = "LockOpen";
    public const string WIN_MAIN = "Main";
    public const string WIN_LOSE = "Lose";
    public const string WIN_SETTING = "Setting";
    public const string WIN_STARTGAME = "StartGame";
	public const string WIN_MAPVIEW = "MapView";
    public const string WIN_MAIL = "Mail";
    public const string WIN_LOCKHELP = "LockHelp";
	public const string WIN_LOCKFAILED = "LockFailed";
    public const string WIN_LOCKTIPS = "LockTip";
    public const string WIN_SHOPPING = "Shopping";
    public const string WIN_CHONGZHI = "Chongzhi";
    public const string WIN_HUODONG = "HuoDong";
    public const string WIN_LOGINFACEBOOK = "LoingFB";
    public const string WIN_QIANDAO = "Qiandao";
    public const string WIN_QIANDAO_HELP = "Qiandao_Help";
    public const string WIN_QIANDAO_TIPS = "Qiandao_Tips";
    public const string WIN_SHARE = "winShare";
    public void HideBackGround() 
    {
        _BackGround.SetActive(false);
    }

    /// <summary>
    /// Set to true when the application pauses and back to false when it resumes, by
    /// OnApplicationPause.
    /// </summary>
    bool _IsGamePause = false;

	/// <summary>
	/// Each Get* accessor below reads a component from a field that Start fills, so calling one
	/// before Start, or on a prefab that lacks that component type, yields null or throws.
	/// </summary>
	public winLoading GetwinLoading()
	{
		return _Loading.GetComponent<winLoading>();
	}

    public winBattle GetwinBattle() 
    {
         return _Battle.GetComponent<winBattle>();
    }
    public winBattleTarget GetwinBattleTarget()
    {
        return _BattleTarget.GetComponent<winBattleTarget>();
    }
	public winBattleSetting GetwinBattleSettting()
    {
        return _BattleSettting.GetComponent<winBattleSetting>();
    }
    public winBuyItem GetwinBuyItem() 
    {   
        return _BuyItem.GetComponent<winBuyItem>();
    }
    public winBuyTiLi GetwinBuyTiLi() 
    {
        return _BuyTiLi.GetComponent<winBuyTiLi>();
    }
    public winWin GetwinWin() 
    {
        return _Win.GetComponent<winWin>();
    }
	public winFriend GetwinFriend()
    {
        return _Friend.GetComponent<winFriend>();
    }
	public winFaildTip GetwinFaildTip()
	{
		return _FaildTip.GetComponent<winFaildTip>();
	}
    public winHelp GetwinHelp() 
    {
        return _Help.GetComponent<winHelp>();
    }
    public winLockOpen GetwinLockOpen() 
    {
        return _LockOpen.GetComponent<winLockOpen>();
    }
    public winLockFailed GetwinLockFailed()
    {
		return _LockFailed.GetComponent<winLockFailed>();
    }
    public winLockHelp GetwinLockHelp()
    {
		return _LockHelp.GetComponent<winLockHelp>();
    }
	public winLockTips GetwinLockTips()
	{
		return _LockTips.GetComponent<winLockTips>();
	
	}
    public winMain GetwinMain()
    {
        return _Main.GetComponent<winMain>();
    }
    public winLose GetwinLose() 
    {
        return _Lose.GetComponent<winLose>();
    }
    public winSetting GetwinSetting()
    {
        return _Setting.GetComponent<winSetting>();
    }
    public winStartGame GetwinStartGame()
    {
        return _StartGame.GetComponent<winStartGame>();
    }
	public CMapScrollView GetMapScrollView()
	{
		return _MapView.GetComponent<CMapScrollView>();
	}
    public winMail GetwinMail()
    {
         return _Mail.GetComponent<winMail>();
    }
    public winShopping GetwinShopping() 
    {
        return _Shopping.GetComponent<winShopping>();
    }
	public winChongZhi GetwinChongZhi() 
	{
        return _ChongZhi.GetComponent<winChongZhi>();
    }

    public winHuoDong GetwinHuoDong()
    { 
		return _HuoDong.GetComponent<winHuoDong>();
    }
	
    /// <summary>
    /// Awake runs before any Start, so other objects' Start methods can already reach this instance
    /// through Global.g_MainUI.
    /// </summary>
    void Awake() 
    {
        Global.g_MainUI = this;
        Global.Log("GameLevelManger create");
    }

    // Use this for initialization
    void Start() 
    {
        // Global.InitGlobal runs first, before any manager or user-data access below.
        Global.InitGlobal();
        //LevelData
        TextAsset textAsset = (TextAsset)Resources.Load("xml/map", typeof(TextAsset));
        string xmlvalue = textAsset.text;
        StringReader stringReader = new StringReader(xmlvalue);
        // Read consumes one character. If it equals 65279, ReadToEnd returns only the text after
        // that character; otherwise xmlvalue keeps the full text from textAsset, so no character
        // is lost.
        if (stringReader.Read() == 65279) {
            xmlvalue = stringReader.ReadToEnd();
        }
        stringReader.Close();
        // The map data must be initialised here because On_GuanQiaClick and StartGameCall later
        // query CMapDataManger.i.
        CMapDataManger.i.InitMapData(xmlvalue);

        //ShopInfo
        textAsset = (TextAsset)Resources.Load("xml/gameconfig", typeof(TextAsset));
        xmlvalue = textAsset.text;
        StringReader shopstringReader = new StringReader(xmlvalue);
        // The same one-character check as for the map XML, applied to the shop configuration text.
        if (shopstringReader.Read() == 65279)
        {
            xmlvalue = shopstringReader.ReadToEnd();
        }
        shopstringReader.Close();
        CShopManger.i.InitShopItemData(xmlvalue);

        // Turns on analytics logging and exception reporting, then opens a session; OnDestroy
        // closes that session.
        TalkingDataPlugin.SetLogEnabled(true);
        TalkingDataPlugin.SetExceptionReportEnabled(true);
        TalkingDataPlugin.SessionStarted("YOUR_TALKINGDATA_APP_ID", "ios");
        TalkingDataPlugin.TrackEvent("action_id");
        
        _level = 1;
        _layer = 999;
        // GameObject.Find returns null if no active object has this name, and GetComponent would
        // then throw, so the camera object must exist and be active when Start runs.
        tempLineDraw = GameObject.Find("____GameCamera____").GetComponent<LineDraw>();
        _BackGround = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager["GameBackground"]);
        _BackGround.name = "GameBackground";

        _APanelEffect = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager["APanelEffect"]);
        _APanelEffect.name = "APanelEffect";
        // Setting layer changes only the root object; children created from the prefab keep their
        // own layers.
        _APanelEffect.layer = 9;
        // NGUITools.AddChild instantiates each prefab as a child of this object. The lookups use
        // the WIN_* keys, so each resource must exist under exactly that key.
        _Battle = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_BATTLE]);
        _BattleTarget = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_BATTLETARGET]);
        _BattleSettting = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_BATTLESETTING]);
        _BuyItem = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_BUYITEM]);
        _BuyTiLi = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_BUYTILI]);
        _Win = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_WIN]);
        _Friend = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_FRIEND]);
        _FaildTip = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_FAILDTIP]);
        _Help = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_HELP]);
		_LockOpen = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_LOCKOPEN]);
		_LockFailed = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_LOCKFAILED]);
        _LockHelp = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_LOCKHELP]);
		_LockTips = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_LOCKTIPS]);
        _Main = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_MAIN]);
        _Lose = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_LOSE]);
        _Setting = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_SETTING]);
        _StartGame = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_STARTGAME]);
		_MapView = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_MAPVIEW]);
		_Mail = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_MAIL]);
        _Shopping = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_SHOPPING]);
        _ChongZhi = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_CHONGZHI]);
        _Loading = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_LOADING]);
        _LoginFacebook = NGUITools.AddChild(this.gameObject, GameManager.I._ResManager[GameMainUI.WIN_LOGINFACEBOOK]);
		// Renaming with the WIN_* constants gives each window a fixed name no matter how the
		// instance was named when it was created.
		_Battle.name = GameMainUI.WIN_BATTLE;
        _BattleTarget.name = GameMainUI.WIN_BATTLETARGET;
        _BattleSettting.name = GameMainUI.WIN_BATTLESETTING;
        _BuyItem.name = GameMainUI.WIN_BUYITEM;
        _BuyTiLi.name = GameMainUI.WIN_BUYTILI;
        _Win.name = GameMainUI.WIN_WIN;
        _Friend.name = GameMainUI.WIN_FRIEND;
        _FaildTip.name = GameMainUI.WIN_FAILDTIP;
        _Help.name = GameMainUI.WIN_HELP;
        _LockOpen.name = GameMainUI.WIN_LOCKOPEN;
		_LockFailed.name = GameMainUI.WIN_LOCKFAILED;
        _LockHelp.name = GameMainUI.WIN_LOCKHELP;
		_LockTips.name = GameMainUI.WIN_LOCKTIPS;
        _Main.name = GameMainUI.WIN_MAIN;
        _Lose.name = GameMainUI.WIN_LOSE;
        _Setting.name = GameMainUI.WIN_SETTING;
        _StartGame.name = GameMainUI.WIN_STARTGAME;
		_MapView.name = GameMainUI.WIN_MAPVIEW;
	    _Mail.name = GameMainUI.WIN_MAIL;
        _Shopping.name = GameMainUI.WIN_SHOPPING;
        _ChongZhi.name = GameMainUI.WIN_CHONGZHI;
        _Loading.name = GameMainUI.WIN_LOADING;
        _LoginFacebook.name = GameMainUI.WIN_LOGINFACEBOOK;

        // All windows start hidden; the Loading window is opened further down once _wins is
        // filled.
        _Battle.SetActive(false);
        _BattleTarget.SetActive(false);
        _BattleSettting.SetActive(false);
        _BuyItem.SetActive(false);
        _BuyTiLi.SetActive(false);
        _Win.SetActive(false);
        _Friend.SetActive(false);
        _FaildTip.SetActive(false);
        _Help.SetActive(false);
        _LockOpen.SetActive(false);
		_LockFailed.SetActive(false);
        _LockHelp.SetActive(false);
		_LockTips.SetActive(false);
        _Main.SetActive(false);
        _Lose.SetActive(false);
        _Setting.SetActive(false);
        _StartGame.SetActive(false);
		_MapView.SetActive(false);
		_Mail.SetActive(false);
        _Shopping.SetActive(false);
        _ChongZhi.SetActive(false);
        _Loading.SetActive(false);
        _LoginFacebook.SetActive(false);
        // _HuoDong is not instantiated in Start, so its entry holds whatever the public field
        // contains.
        _wins.Add(GameMainUI.WIN_LOADING, _Loading);
        _wins.Add(GameMainUI.WIN_BATTLE, _Battle);
        _wins.Add(GameMainUI.WIN_BATTLETARGET, _BattleTarget);
		_wins.Add(GameMainUI.WIN_BATTLESETTING, _BattleSettting);
        _wins.Add(GameMainUI.WIN_BUYITEM, _BuyItem);
        _wins.Add(GameMainUI.WIN_BUYTILI, _BuyTiLi);
        _wins.Add(GameMainUI.WIN_WIN, _Win);
        _wins.Add(GameMainUI.WIN_FRIEND, _Friend);
        _wins.Add(GameMainUI.WIN_FAILDTIP, _FaildTip);
        _wins.Add(GameMainUI.WIN_HELP, _Help);
        _wins.Add(GameMainUI.WIN_LOCKOPEN, _LockOpen);
        _wins.Add(GameMainUI.WIN_MAIN, _Main);
        _wins.Add(GameMainUI.WIN_LOSE, _Lose);
        _wins.Add(GameMainUI.WIN_SETTING, _Setting);
        _wins.Add(GameMainUI.WIN_STARTGAME, _StartGame);
		_wins.Add(GameMainUI.WIN_MAPVIEW, _MapView);
        _wins.Add(GameMainUI.WIN_MAIL, _Mail);
		_wins.Add(GameMainUI.WIN_LOCKHELP, _LockHelp);
		_wins.Add(GameMainUI.WIN_LOCKFAILED, _LockFailed);
		_wins.Add(GameMainUI.WIN_LOCKTIPS, _LockTips);
        _wins.Add(GameMainUI.WIN_SHOPPING, _Shopping);
        _wins.Add(GameMainUI.WIN_CHONGZHI, _ChongZhi);
        _wins.Add(GameMainUI.WIN_HUODONG, _HuoDong);
        _wins.Add(GameMainUI.WIN_LOGINFACEBOOK, _LoginFacebook);
        // InitData is empty, so this call has no effect.
        InitData();
        // These Finds work here because the APanelEffect child was added active a few lines above;
        // GameObject.Find skips inactive objects.
        _LogAni = GameObject.Find("APanelEffect/Log");
        _LogAniWin = GameObject.Find("winLogLoading");
        // This must come after the _wins.Add calls, because ShowWinPanel only looks up names
        // already in the table.
        ShowWinPanel(GameMainUI.WIN_LOADING);
        SetBgAudio();
		if(_DEBUG == true)
            Global.g_UserData.CostMoney(-50);
        // Runs as a coroutine so Start can finish while the grid object is still missing.
        StartCoroutine(InitGrid());
    }

    /// <summary>
    /// Polls once per second until "APanelEffect/Battle_Gird" can be found, then caches the three
    /// splash stars and three big stars and hides all seven. They are stored in fields because
    /// GameObject.Find would not find them again once they are inactive.
    /// </summary>
    IEnumerator InitGrid()
    {
        while (_WangGe == null)
        {
            _WangGe = GameObject.Find("APanelEffect/Battle_Gird");
            if (_WangGe == null)
                yield return new WaitForSeconds(1.0f);
            else
                break;
        }
        _SplashStar1 = GameObject.Find("APanelEffect/VecStar1");
        _SplashStar2 = GameObject.Find("APanelEffect/VecStar2");
        _SplashStar3 = GameObject.Find("APanelEffect/VecStar3");
        _verStar1 = GameObject.Find("APanelEffect/Star/BigStar_0");
        _verStar2 = GameObject.Find("APanelEffect/Star/BigStar_1");
        _verStar3 = GameObject.Find("APanelEffect/Star/BigStar_2");

        // If any star path was not found, its field is null and the matching SetActive call
        // throws, which stops the rest of this coroutine.
        _WangGe.SetActive(false);
        _SplashStar1.SetActive(false);
        _SplashStar2.SetActive(false);
        _SplashStar3.SetActive(false);
        _verStar1.SetActive(false);
        _verStar2.SetActive(false);
        _verStar3.SetActive(false);
    }


    /// <summary>
    /// Brings the AudioSource on this object in line with the user's BgAudio preference. It starts
    /// or stops the source only when the state differs, so calling it repeatedly, for example after
    /// each settings change, does not restart the music.
    /// </summary>
    public void SetBgAudio()
    {
        if (Global.g_UserData.BgAudio)
        {
            if (this.gameObject.GetComponent<AudioSource>().isPlaying == false)
                this.gameObject.GetComponent<AudioSource>().Play();
        }
        else
        {
            if (this.gameObject.GetComponent<AudioSource>().isPlaying == true)
                this.gameObject.GetComponent<AudioSource>().Stop();
        }
    }

	// Update is called once per frame
	void Update ()
	{
		// g_UserData may be unset in early frames, so the timer advances only once it exists, by
		// each frame's elapsed seconds.
		if (Global.g_UserData != null)
		{
			Global.g_UserData.OnTimer(Time.deltaTime);
		}
	}
	
    /// <summary>
    /// Closes the share SDK and ends the analytics session opened in Start.
    /// </summary>
    void OnDestroy() 
	{
        ShareSDK.close();
        TalkingDataPlugin.SessionStoped();
		Global.Log("onDestroy");
    }

    // token_callback
    public void I2UToken(string _tokenid)
    {
        // The exact string "error" marks a failed token request; any other value is stored as the
        // token.
        if (_tokenid == "error") {
            Global.Log("token get error:");

            // GetwinLoading() is tested through Unity's implicit bool on components, so
            // FaceLoginFailed is called only when the Loading window has a winLoading component.
            if (Global.g_MainUI != null && Global.g_MainUI.GetwinLoading())
            {
                Global.g_MainUI.GetwinLoading().FaceLoginFailed();
            }
        } else {
            // save token 
            GameNetManger.i.UserToken = _tokenid;
            Global.Log("token received");
        }
    }

    // accout_callback
    public void I2UUserInfo(string _userinfo)
    {
        // The raw account string goes straight to GameNetManger.i.LoginSuccess; it is only logged
        // afterwards.
        GameNetManger.i.LoginSuccess(_userinfo);
        Global.Log("account:" + _userinfo);
    }

    public void InitData()
    {
    }

    /// <summary>
    /// Names not in _wins are only logged. For a known name, the stored object must carry a
    /// winBase-derived component, and that component's ShowWindows decides how the window appears.
    /// </summary>
    public void ShowWinPanel(string winname)
    {
        if (_wins.Contains(winname))
        {
           (_wins[winname] as GameObject).gameObject.GetComponent<winBase>().ShowWindows();
        }
        else
        {
            Global.Log("窗口不存子啊");
        }
      
    }

    /// <summary>
    /// Mirrors ShowWinPanel, calling HideWindows on the window's winBase component.
    /// </summary>
    public void HideWinPanel(string winname)
    {
        if (_wins.Contains(winname))
        {
            (_wins[winname] as GameObject).gameObject.GetComponent<winBase>().HideWindows();
        }
        else
        {
            Global.Log("窗口不存子啊");
        }


    }
  

    public void LoadGuanQia()
    {
        // The prefab key is "level" followed by the selected level's name: a level named "12"
        // loads "level12". Global.g_SelCurLevel must be set first, as On_GuanQiaClick does.
        GameObject level = NGUITools.AddChild(gameObject, GameManager.I._ResManager["level" + Global.g_SelCurLevel.name]);
        Global.Log("Loading complete");
    }

	public void UnLoadGuanQia(int gqNoID)
	{
	}

    /// <summary>
    /// Opens the start window for any level with no unlock, stamina or level-data checks, unlike
    /// On_GuanQiaClick.
    /// </summary>
    public void On_TestGuanQiaClick(CLevelItemData gqitem)
    {
        Global.g_SelCurLevel = gqitem;
        ShowWinPanel(GameMainUI.WIN_STARTGAME);
		GetwinStartGame().InitData();
    }
	


    /// <summary>
    /// Reactivates the background and makes sure its widget comes from the prefab keyed by
    /// backinfo. If no widget exists, one is added. If the first widget found has a different name,
    /// it is destroyed (Unity defers this to the end of the frame) and the new prefab is added. A
    /// widget already named backinfo is kept.
    /// </summary>
    public void CreateLevelBack(string backinfo)
    {
        if (_BackGround!=null)
        {
            _BackGround.SetActive(true);
            UIWidget w = _BackGround.GetComponentInChildren<UIWidget>();
            if (w != null)
            {
                if (w.name != backinfo)
                {
                    GameObject.Destroy(w.gameObject);
                    NGUITools.AddChild(_BackGround, GameManager.I._ResManager[backinfo]);
                }
            }
            else
            {
                NGUITools.AddChild(_BackGround, GameManager.I._ResManager[backinfo]);
            }
        }
    }
    

	/// <summary>
	/// Applies the level-selection rules and routes the player to the start, unlock or buy-stamina
	/// window.
	/// </summary>
	public void On_GuanQiaClick(CLevelItemData gqitem)
	{
		
		// Blocks levels more than one step past the player's progress: with the user at level 5,
		// level 7 gives 7 - 5 = 2 and returns, while level 6 passes.
		if ( _DEBUG == false && (gqitem.levelid - Global.g_UserData.levelid) > 1)
		{
			Global.Log("level is no open");
			
			return;
		}
		
        if (gqitem.levelType == OLevelType.LockLevel)
        {
            // Lock levels respond only when they are exactly the next level; a lock level at or
            // below the player's progress (difference 0 or less) is ignored silently.
            if (gqitem.levelid - Global.g_UserData.levelid != 1)
                return;
            // Acts only while the lock level has no stars; once it has stars, clicking it does
            // nothing.
            if (Global.g_UserData.GetUserLevelData(gqitem.levelid).star == 0)
            {
                // levelStepOrTime serves as the star requirement here. With a requirement of 30, a
                // total of 32 stars opens LockOpen and 25 opens LockFailed; a requirement of 0 or
                // less always opens LockFailed.
                if (gqitem.levelStepOrTime > 0 && Global.g_UserData.GetUserGetAllStarNum() >= gqitem.levelStepOrTime)
                {
                    ShowWinPanel(WIN_LOCKOPEN);
                    GetwinLockOpen().InitLevelData(gqitem);
                }
                else
                {
                    ShowWinPanel(WIN_LOCKFAILED);
                    GetwinLockFailed().InitLevelData(gqitem);
                }
            }
        }
		else
		{
        	// Stamina is checked before the level is selected, so an empty stamina pool leaves
        	// Global.g_SelCurLevel unchanged.
        	if (Global.g_UserData.TiLi <= 0)
        	{
                ShowWinPanel(GameMainUI.WIN_BUYTILI);
            	return ;
        	}
        	
			Global.g_SelCurLevel = gqitem;
			Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).StartGame();
			ShowWinPanel(GameMainUI.WIN_STARTGAME);
			GetwinStartGame().InitData();
		}
	}
	
	/// <summary>
	/// Like StartGameCall, this runs only through StartCoroutine. It waits until StartGameCall has
	/// fully finished before logging its end.
	/// </summary>
	public IEnumerator StartGame()
	{
		Global.Log("Begin wait");

		yield return StartCoroutine(StartGameCall());
		
		Global.Log("wait end");
	}
	
	public IEnumerator StartGameCall()
	{
       // The background prefab key comes from the system level data for the selected level, so
       // Global.g_SelCurLevel must already be set.
       CreateLevelBack(CMapDataManger.i.GetSysLevelItem(Global.g_SelCurLevel.levelid).bkprefab);
		HideWinPanel(WIN_MAPVIEW);
		HideWinPanel(GameMainUI.WIN_MAIN);
		HideWinPanel(GameMainUI.WIN_STARTGAME);

		Global.Log("Begin wait");
		// The battle window opens only after this 1.8-second delay, once the menus are hidden.
		yield return new WaitForSeconds(1.8f);
		Global.Log("wait end");
		
		ShowWinPanel(GameMainUI.WIN_BATTLE);
		GetwinBattle().GameStart();
		
		ShowWinPanel(GameMainUI.WIN_BATTLETARGET);
		LoadGuanQia();
        // One stamina point is deducted only after the level has loaded; a win in GameOver gives
        // it back with CostTiLi(-1).
        Global.g_UserData.CostTiLi(1);
    }
	

    /// <summary>
    /// Opens the sign-in window only for non-guest accounts whose IsQd is 0. Each qualifying call
    /// adds a new instance and stores the latest one in _qiandao.
    /// </summary>
    public void OpenQD()
    {
        if (GameNetManger.i.IsGuest == false && GameNetManger.i.IsQd == 0)
        {
            _qiandao = NGUITools.AddChild(gameObject, GameManager.I._ResManager[GameMainUI.WIN_QIANDAO]);
        }
    }


    /// <summary>
    /// Grants the sign-in reward for award indices 0 to 7 and shows a tip window with an image key
    /// and text. Money and stamina are given by passing negative amounts to CostMoney and CostTiLi.
    /// Any other index grants nothing but still saves and shows the tip with empty strings.
    /// </summary>
    public void SendQdAward(int award)
    {
        string imginfo = string.Empty;
        string words = string.Empty;
        switch (award)
        {
            case 0:
            case 7:
                imginfo = "jz01";
                words = "获得10金砖";
                Global.g_UserData.CostMoney(-10);
                break;
            case 1:
            case 3:
                imginfo = "tl01";
                words = "获得5体力";
                Global.g_UserData.CostTiLi(-5);
                break;
            case 2:
                imginfo = "xbx01";
                words = "获得飞弹X1";
                // Item ids are passed as literals; case 6 adds one each of items 10001, 10003 and
                // 10004.
                Global.g_UserData.AddItemNum(10001,1);
                break;
            case 4:
            case 5:
                imginfo = "jz01";
                words = "获得10金砖";
                Global.g_UserData.CostMoney(-10);
                break;
            case 6:
                imginfo = "dbx01";
                words = "获得飞弹X1\n头像炸弹X1\n开局减色X1";
                Global.g_UserData.AddItemNum(10001, 1);
                Global.g_UserData.AddItemNum(10003, 1);
                Global.g_UserData.AddItemNum(10004, 1);
                break;
        }
        // Saves once after the switch, so every branch is persisted before the tip window appears.
        Global.g_UserData.SaveData();
        GameObject winqiandao = NGUITools.AddChild(gameObject, GameManager.I._ResManager[GameMainUI.WIN_QIANDAO_TIPS]);
        winqiandao.GetComponent<winQiandao_Tips>().InitTips(imginfo, words);
    }

    /// <summary>
    /// Refreshes only the instance most recently created by OpenQD; if OpenQD never created one,
    /// this just logs.
    /// </summary>
    public void UpdateQdFace()
    {
        if (_qiandao != null)
        {
            Global.Log("Update Qiandao"+GameNetManger.i.IsQd);
            _qiandao.GetComponent<winQiandao>().UpdateFace();
        }
        else
        {
            Global.Log("no Qiandao window" + GameNetManger.i.IsQd);
        }
    }


	/// <summary>
	/// On a win, stamina is refunded, the scene is unloaded and the win, map and main windows are
	/// shown. On any other status, only the fail tip opens and the battle stays loaded. Both paths
	/// end with Global.PopAD.
	/// </summary>
	public void GameOver(HLHexagonMap hllevel)
	{
		Global.Log("GameOver " );
        if (hllevel.CurGameStatus == HLHexagonMap.GameStatus.game_over_win)
        {
                HideBackGround();
                Global.g_UserData.CostTiLi(-1);
                Global.g_LevelManger.UnLoadScene();
                HideWinPanel(GameMainUI.WIN_BATTLE);
                ShowWinPanel(GameMainUI.WIN_WIN);
                GetwinWin().GameOver();
                ShowWinPanel(WIN_MAPVIEW);
                ShowWinPanel(GameMainUI.WIN_MAIN);
                GetwinMain().UpdateInfo();
        }
        else
        {
            ShowWinPanel(GameMainUI.WIN_FAILDTIP);
            // Offers half the level's gold minus what was collected, truncated and floored at 0.
            // With levelGold 101 and 30 collected, 50.5 - 30 = 20.5 becomes 20; with 70 collected
            // the result is -20, which becomes 0.
            int gold = (int)(hllevel.levelGold * 0.5f - hllevel.CurGetGlods);
            if (gold < 0)
                gold = 0;
            int bgcount = hllevel.BgCount();
            _FaildTip.GetComponent<winFaildTip>().InitData(gold, bgcount);
        }
        Global.PopAD();
	}

	/// <summary>
	/// Ends a level without the win checks and shows the lose window with the level's current
	/// money. The stamina point is refunded only when the current map's IsOpreate() returns true.
	/// </summary>
	public void GameForceOver()
	{
		_BackGround.SetActive(false);
        HideWinPanel(GameMainUI.WIN_BATTLE);
        ShowWinPanel(GameMainUI.WIN_LOSE);
		GetwinLose().GameOver(Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).nCurMoney);
		ShowWinPanel(WIN_MAPVIEW);
		ShowWinPanel(GameMainUI.WIN_MAIN);
        GetwinMain().UpdateInfo();
        // Uses Unity's implicit bool on g_LevelManger, so the refund and unload are skipped when
        // no level manager exists.
        if (Global.g_LevelManger)
        {
            if (Global.g_LevelManger.GetGameMapClass().IsOpreate())
            {
                Global.g_UserData.CostTiLi(-1);
            }
            Global.g_LevelManger.UnLoadScene();
        }
	}
	
	#region HTTP Operate

    /// <summary>
    /// Each HTTP helper runs HttpClient's coroutine on this MonoBehaviour, so the request lives
    /// only as long as this object. The cmd or key argument is passed through to HttpClient
    /// unchanged.
    /// </summary>
    public void URLGet(string url, Dictionary<string, string> get, string cmd)
    {
        StartCoroutine(HttpClient.i.GET(url, get, cmd));
    }

    public void URLPost(string url, Dictionary<string, string> post, string cmd)
    {
        StartCoroutine(HttpClient.i.POST(url, post, cmd));
    }

    public void URLGetTexture(string url, string key)
    {
        StartCoroutine(HttpClient.i.GETTexture(url, key));
    }
	#endregion
	
	
	#region http2Unity
	/// <summary>
	/// Forwards incoming debug text to the game log.
	/// </summary>
	public void I2UDebug(string debuginfo)
	{
        Global.Log(debuginfo);
	}
	
	/// <summary>
	/// Background and foreground notifications are accepted but ignored; pause handling happens in
	/// OnApplicationPause.
	/// </summary>
	public void I2UEnterBackground()
	{
	}
	
	public void I2UEnterForeground()
	{
	}
	#endregion
	
    /// <summary>
    /// The info argument is ignored. The Loading window enters the game first, and then the sign-in
    /// window may open.
    /// </summary>
    public void LoginAllFinished(string info)
    {
    	Global.Log("登录操作全部完成，可以开始游戏了");

        GetwinLoading().EnterGame();

        OpenQD();
    }

    /// <summary>
    /// The engine calls this with false once after Awake, then with true on each pause and false on
    /// each resume. Notifications are pushed only on pauses.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Global.Log("Main OnApplicationPause");
            // Notifications are pushed before the pause flag is set.
            Global.PushNotify();
            _IsGamePause = true;
        }
        else
        {
            _IsGamePause = false; 
        }
    }

    /// <summary>
    /// Quitting pushes notifications as well, so they are sent on both the pause and the quit
    /// paths.
    /// </summary>
    void OnApplicationQuit()
    {
        Global.Log("Main OnApplicationQuit");
        Global.PushNotify();
    }

}
