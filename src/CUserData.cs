/*
 * Holds the player's state: name, level, two coin pools, game money, audio flags, stamina with its
 * recovery timer, per-level records and item counts. XMLManager saves this state as one user
 * element in an XML file. init must run first; it creates the XMLManager, whose ReadUserData fills
 * Global.g_UserData and GameNetManger.i, and it gives starter coins and items on a first run.
 * Spending and stamina methods refresh the main window when it is visible and call SaveData, which
 * rewrites the whole file. OnTimer recovers stamina from wall-clock ticks and restarts its count
 * when the boot time derived from Environment.TickCount moves by more than a minute.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.IO;

//
// 用户数据
//
public class CUserData
{
	private string		_name = string.Empty;

	XMLManager xmlMgr;
	CDataSrore _datastroe = new CDataSrore();

	/// <summary>
	/// Becomes true only after ReadUserData returns; IsInit reports it.
	/// </summary>
	bool _DataInit;

	//游戏时间
	long _GameTimer;
	int _levelid;

	//钱
	int		_nChongZhiMoney;		//充值币
	int		_nZeongSongMoney;		//赠送币
	long		_GameMoney;		//游戏币

	//玩家操作状态
	//是否背景音乐

	//是否音效
	bool	_bBgAudio = true;
	bool	_bAudioEffect = true;
	
	//玩家体力
	int		_nTiLi = 5;
	public int		_nFriendTiLi;		//好友赠送
	/// <summary>
	/// Seconds left until the next stamina point; 0 means no countdown is running.
	/// </summary>
	int		_nTimeCount;		//体力恢复倒计时
	/// <summary>
	/// Tick timestamp of when the current countdown started; 0 when stamina is full.
	/// </summary>
	long		_TimerBegin = System.DateTime.Now.Ticks;
	/// <summary>
	/// Tick timestamp of the last OnTimer sample; 0 means the next OnTimer call only takes a new
	/// sample.
	/// </summary>
	public long		_timernumber;

	/// <summary>
	/// Boot moment in whole seconds, compared with a freshly computed one to detect a changed
	/// system clock.
	/// </summary>
	long	_SysStartTime;

	//玩家每关数据
	Dictionary<int,CUserLeveItemData>	_UserLevelData = new Dictionary<int, CUserLeveItemData>();

	//玩家拥有道具数据
	public Dictionary<int,int>	_GameItemData = new Dictionary<int,int>();

	public CUserData()
	{

	}
	 public bool IsInit()
	 {
		 return _DataInit;
	 }

	//游戏时间
	public long GameTimer
	{
		get{return _GameTimer;}
		set{_GameTimer = value;}
	}
	//玩家名字
	public string Name
	{
		get{return _name;}
		set{_name = value;}
	}
	//当前的关卡ID
	public int levelid
	{
		get{return _levelid;}
		set{_levelid = value;}
	}
	//充值金币
	public int CZMoeny
	{
		get{return _nChongZhiMoney;}
		set{_nChongZhiMoney = value;}
	}
	//赠送金币
	public int ZSMoeny
	{
		get{return _nZeongSongMoney;}
		set{_nZeongSongMoney = value;}
	}
	//获取金币总数
	public int GetTotalMoney()
	{
		// Spendable total is recharged plus gifted coins; GameMoney is a separate balance not
		// counted here.
		return _nChongZhiMoney + _nZeongSongMoney;
	}
	//判断是否够花费的金币
	public bool CheckCostMoney(int vlaue)
	{
		if(vlaue > GetTotalMoney())
			return false;
		return true;
	}
	//花费金币
	public int CostMoney(int vlaue)
	{
		if(vlaue > GetTotalMoney())
			return -1;

		// Recharged coins are spent first. Example: 10 recharged, 5 gifted, cost 12: recharged
		// becomes -2, the shortfall of 2 is taken from gifted (5 to 3), recharged is set to 0, and
		// the total returned is 3.
		_nChongZhiMoney -= vlaue;
		// When recharged coins alone cover the cost, the method returns here without calling
		// SaveData.
		if(_nChongZhiMoney >= 0)
		{
			if(Global.g_MainUI.GetwinMain().gameObject.activeSelf)
				Global.g_MainUI.GetwinMain().UpdateRMBMoney();
			return GetTotalMoney();
		}

		_nZeongSongMoney += _nChongZhiMoney;
		// If the gifted coins cannot cover the remainder, both subtractions are undone and -1 is
		// returned.
		if( _nZeongSongMoney < 0 )
		{
			_nZeongSongMoney -= _nChongZhiMoney;
			_nChongZhiMoney += vlaue;	
			return -1;
		}

		_nChongZhiMoney = 0;

		if(Global.g_MainUI.GetwinMain().gameObject.activeSelf)
			Global.g_MainUI.GetwinMain().UpdateRMBMoney();

		SaveData();
		return GetTotalMoney();
	}
	//游戏金币
	public long GameMoney
	{
		get{return _GameMoney;}
		set{_GameMoney = value;}
	}
	//背影音乐
	public bool BgAudio
	{
		get{return _bBgAudio;}
		set{_bBgAudio = value;}
	}
	//游戏音效
	public bool AudioEffect
	{
		get{return _bAudioEffect;}
		set{_bAudioEffect = value;}
	}
	//体力
	public int TiLi
	{
		get{return _nTiLi;}
		set{_nTiLi = value;}
	}
	//体力花费
	public int CostTiLi(int nCost)
	{
		// A negative nCost adds stamina, which is how BuyTiLi and CostFriendTiLi use it. Reaching
		// or passing TiLiMax clamps to it and stops the countdown. Landing exactly one below the
		// max starts a full TiLiBackTime countdown, while lower values keep the countdown already
		// running.
		_nTiLi -= nCost;
		if(_nTiLi >= CGameConfig.i.TiLiMax)
		{
			_nTiLi = CGameConfig.i.TiLiMax;
			_nTimeCount = 0;
			_TimerBegin = 0;
		}
		else if(_nTiLi == CGameConfig.i.TiLiMax - 1)
		{
			_nTimeCount = CGameConfig.i.TiLiBackTime;
			_TimerBegin = System.DateTime.Now.Ticks;
		}

		if(Global.g_MainUI.GetwinMain().gameObject.activeSelf)
			Global.g_MainUI.GetwinMain().UpdateTili();

		SaveData();
		return _nTiLi;
	}
	//购买体力
	public int BuyTiLi(int nBuy)
	{
		// Stamina is priced from shop item 11001.
		CShopItem item = CShopManger.i.GetSysShopItem(11001);
		int cost = item._ItemPrice;

		// CostMoney returns the remaining total, or -1 when the coins are short, so stamina is
		// added whenever the price was paid, also when it leaves 0 coins.
		if(CostMoney(cost) >= 0)
		{
			CostTiLi(-nBuy);
		}
		else
			return -1;
		return _nTiLi;
	}
	//好友赠送体力
	public void AddFriendTiLi(int value)
	{
		// Gifted stamina accumulates but is capped at TiLiMax.
		_nFriendTiLi += value;
		if(_nFriendTiLi > CGameConfig.i.TiLiMax)
			_nFriendTiLi = CGameConfig.i.TiLiMax;
	}
	//使用好友赠送的体力
	public int CostFriendTiLi()
	{
		// Gifted stamina outside 1 to 5 (none, too much) is not applied and stays stored; the method always returns
		// 0.
		if(_nFriendTiLi <=0 || _nFriendTiLi > 5)
			return 0;
		// Passing a negative cost adds the gift through CostTiLi, which clamps at TiLiMax.
		CostTiLi(-_nFriendTiLi);
		_nFriendTiLi = 0;
		SaveData();
		return 0;
	}
	//体力恢复
	public long TimerBegin
	{
		get{return _TimerBegin;}
		set{_TimerBegin = value;}
	}
	public int TimeCount
	{
		get{return _nTimeCount;}
		set{_nTimeCount = value;}
	}
	//玩家关卡数据
	public Dictionary<int,CUserLeveItemData> UserLevelData
	{
		get{return _UserLevelData;}
	}
	//玩家拥有的道具数据
	public Dictionary<int, int> GameItemData
	{
		get{return _GameItemData;}
	}
	
	//购买物品
	public bool BuyItem(int nItemID)
	{
		CShopItem item = CShopManger.i.GetSysShopItem(nItemID);
		int cost = item._ItemPrice;
		
		// The balance is checked first, so CostMoney is not reached with a cost it would refuse;
		// the item's bundle count _nItemNum is then added.
		if(!CheckCostMoney(cost))
			return false;
		
		CostMoney(cost);
		AddItemNum(nItemID,item._nItemNum);
		SaveData();
		return true;
	}
	
	//增加道具
	public void AddItemNum(int nItemID, int num)
	{
		// Only a new item id triggers SaveData here; adding to an existing id leaves saving to the
		// caller.
		if(_GameItemData.ContainsKey(nItemID))
		{
			_GameItemData[nItemID] += num;
		}
		else
		{
			_GameItemData.Add(nItemID,num);
			SaveData();
		}
	}
	//获取道具数量
	public int GetItemNum(int nItemID)
	{
		if(_GameItemData.ContainsKey(nItemID))
		{
			return _GameItemData[nItemID];
		}
		return 0;
	}
	//花费道具数量
	public int CostItemNum(int nItemID)
	{
		if(_GameItemData.ContainsKey(nItemID))
		{
			// Removes one unit and drops the key at 0, so GetItemNum then reports 0. Returns 1 on
			// success and -1 when the item is absent.
			_GameItemData[nItemID] --;
			if(_GameItemData[nItemID] <= 0)
				_GameItemData.Remove(nItemID);
			
			SaveData();
			return 1;
		}
		return -1;
	}
	//玩家数据初始化
	 public void init()
	 {
		 _DataInit = false;
		// ReadUserData writes into Global.g_UserData and GameNetManger.i, not into this instance
		// directly.
		xmlMgr = new XMLManager();
		xmlMgr.ReadUserData();
		_DataInit = true;

		//新手有时候钱花完了
		if(xmlMgr.IsFirstGame() == true)
		{
			_nZeongSongMoney = 20;
			AddItemNum(10001,1);
			AddItemNum(10003,1);
			AddItemNum(10004,1);
			AddItemNum(12001,1);
		}
	 }
	//玩家计时
	public void OnTimer(float deltaTime)
	{
		// Nothing to count while no countdown runs.
		if(_nTimeCount<=0)
			return;

		// A boot time that moved by more than a minute means the clock was changed; the base is
		// reset and this call is skipped.
		if(IsChangeSysTime()==true)
		{
			ResetSysTime (); 
			return;
		}

		//通过系统时间算
		if (_timernumber == 0)
		{
			// The first call after a reset only records the sample time.
			_timernumber = System.DateTime.Now.Ticks;
			return ;
		}
		long xiantten = System.DateTime.Now.Ticks;
		// Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds since the last sample;
		// under one second falls through to the final return with the sample kept.
		int iPass = (int)((xiantten - _timernumber) / 10000000);

		//一次++一次考虑
		if (iPass <= CGameConfig.i.TiLiBackTime && iPass >= 1)
		{
			// Normal case, 1 to TiLiBackTime seconds passed. The countdown drops by that many
			// seconds. At 0, one point is added and, below TiLiMax, a new period is added to the
			// zero or negative remainder, so an overshoot of 2 s shortens the next period by 2.
			_nTimeCount -= iPass;
			if (_nTimeCount <= 0)
			{
				_nTiLi ++ ;
				if (Global.g_MainUI.GetwinMain().gameObject.activeSelf)
					Global.g_MainUI.GetwinMain().UpdateTili();

				if(_nTiLi < CGameConfig.i.TiLiMax)
				{
					_nTimeCount +=CGameConfig.i.TiLiBackTime;
					_TimerBegin = System.DateTime.Now.Ticks;
				}
				else
				{
					_nTimeCount = 0;
					_TimerBegin = 0;
				}
				Global.g_UserData.SaveData();

				_timernumber = 0;
			}
			else
			{
				// Moves the sample point forward so the same seconds are not subtracted twice.
				_timernumber = xiantten;
			}
		}
		else if (iPass > CGameConfig.i.TiLiBackTime)
		{
			//超过一次
			while (iPass >= CGameConfig.i.TiLiBackTime)
			{
				// Each full TiLiBackTime adds one point and moves TimerBegin one period forward,
				// stopping once stamina reaches 5. Example with a 300 s period and 700 s elapsed:
				// two points are added and 100 s is left over, so TimeCount becomes 200.
				iPass -= CGameConfig.i.TiLiBackTime;
				Global.g_UserData.TiLi ++;
				if (Global.g_UserData.TiLi >= 5)
				{
					Global.g_UserData.TimerBegin = Global.g_UserData.TimerBegin;
					Global.g_UserData.TimeCount = 0;
					_nTimeCount = 0;
					_TimerBegin = 0;
					_timernumber = 0;
					break;
				}
				else
					Global.g_UserData.TimerBegin += CGameConfig.i.TiLiBackTime *10000000L;
			}
			if (Global.g_UserData.TiLi < 5)
			{
				Global.g_UserData.TimeCount = CGameConfig.i.TiLiBackTime - iPass;
				_timernumber = xiantten;
			}
			if (Global.g_MainUI.GetwinMain().gameObject.activeSelf)
				Global.g_MainUI.GetwinMain().UpdateTili();
			Global.g_UserData.SaveData();
		}
		else
		{
			return;
		}
	}
	//获取玩家一共获取的星星数
	public int GetUserGetAllStarNum()
	{
		int starNum = 0;
		foreach(KeyValuePair<int, CUserLeveItemData> kvp in UserLevelData)
		{
			starNum += kvp.Value.star;
		}
		return starNum;
	}
	//获取玩家通过最大关卡ID数
	public int GetUserMaxLevelID()
	{
		int levelid = 0;
		foreach(KeyValuePair<int, CUserLeveItemData> kvp in UserLevelData)
		{
			// Only levels with at least one star count as passed.
			if(kvp.Value.star >0 && kvp.Value.levelid > levelid)
				levelid = kvp.Value.levelid;
		}
		return levelid;
	}

	//获取玩家某关卡ID的数据
	public CUserLeveItemData GetUserLevelData(int nLevelID)
	{
		if(_UserLevelData.ContainsKey(nLevelID))
		{
			return _UserLevelData[nLevelID];
		}
		
		// A missing level is created and stored, so a lookup also adds it to UserLevelData and to
		// the next save.
		CUserLeveItemData data = new CUserLeveItemData(nLevelID);
		_UserLevelData[nLevelID] = data;
		return data;
	}
	
	public void WinLevel(int nLevelID)
	{
		// levelid only moves upward. Non-guest players also send the level and its best money to
		// the server.
		if(nLevelID > levelid)
			levelid = nLevelID;

		Global.g_UserData.SaveData();


		if(!GameNetManger.i.IsGuest )
		{
			GameNetManger.i.updatelevel( nLevelID.ToString(),nLevelID.ToString(),
			                            GetUserLevelData(nLevelID).nMaxMoney.ToString()	);
		}

	}
	
	//
	//pp_load 存储接口
	//
	public bool LoadData()
	{
		string str = _datastroe.ReadData();
		Global.Log(str);
		if(str == string.Empty)
		{
		}
			
		return true;
	}
	//
	//pp_load 存储接口
	//
	public bool SaveData()
	{
		// Needs init to have created xmlMgr; the whole file is rebuilt from the current state.
		xmlMgr.SaveUserData (this);
		return true;
	}

	//开机时间
	public long SysStartTime
	{
		get
		{

			return _SysStartTime;
		}
		set
		{
			_SysStartTime =value;
		}
	}

	private bool IsChangeSysTime()
	{
		// Environment.TickCount is milliseconds since boot, and multiplying by 10,000 gives ticks.
		// Now minus uptime, in seconds, is the boot moment, which stays fixed unless the wall
		// clock changes.
		System.TimeSpan upTime = new System.TimeSpan (Convert.ToInt64(Environment.TickCount)*10000);
		
		long nowSeconds = System.DateTime.Now.Ticks/10000000;
		long upSeconds = upTime.Ticks / 10000000;
		long bootTime = nowSeconds - upSeconds;

		// A 60 s window on each side absorbs rounding; a zero _SysStartTime, as on a fresh save,
		// falls outside it and triggers a reset.
		if(_SysStartTime >= bootTime-60 && _SysStartTime <= bootTime+60)
		{
			return false;
		}

		return true;
	
	}

	private void ResetSysTime()
	{
		System.TimeSpan upTime = new System.TimeSpan (Convert.ToInt64(Environment.TickCount)*10000);
		
		long nowSeconds = System.DateTime.Now.Ticks/10000000;
		long upSeconds = upTime.Ticks / 10000000;
		long bootTime = nowSeconds - upSeconds;
		
		Global.Log("开机时间差:"+ _SysStartTime+"_"+bootTime);

		_SysStartTime = bootTime;//重新设置一下开机时间
		
		Global.Log("重置后开机时间差:"+ _SysStartTime+"_"+bootTime);

		SaveData();

		// Clearing the sample makes OnTimer measure from its next call instead of across the clock
		// jump.
		_timernumber = 0;//重新计数

	}
}
//xml数据方式
public class XMLManager
{
	/// <summary>
	/// Set when Init has to create the data directory or the data file.
	/// </summary>
	bool		_isFirstGame =false;
	public XMLManager()
	{
		Init();
	}

	public bool IsFirstGame(){return _isFirstGame;}

	string XmlDir_Path = "/mnt/sdcard/hlmoeny";
	string Xml_File = "/hluserinfo.xml";// 数据存储的XML文件名



	//根目录
	private XmlDocument _xmlDoc = new XmlDocument();// XML文档对象
	//用户数据
	string XmlUserData_Path = string.Empty;
	string XmlUser_root = "userdata";
	
	// 设置路径并创建XML文件
	private void Init()
	{
		//路径
		XmlDir_Path = CGameConfig.i.LocalFilePath;
		// DataFile is appended with no separator added.
		XmlUserData_Path = XmlDir_Path+CGameConfig.i.DataFile;
		

		//目录不存在
		if(!Directory.Exists(XmlDir_Path))
		{
			Directory.CreateDirectory(XmlDir_Path);
			_isFirstGame = true;
		}
		
		//创建文件
		CheckAndCreateXml(XmlUserData_Path,XmlUser_root);
	}
	//检查和创建xml文件
	void CheckAndCreateXml(string _name,string _root)
	{
		// A new file gets only an empty root element, so ReadUserData then finds no child and
		// loads nothing.
		if(!File.Exists(_name))
		{
			XmlDocument xmlDoc = new XmlDocument();
			
			//创建根目录
			XmlElement element =xmlDoc.CreateElement(_root);
			xmlDoc.AppendChild(element);
			
			xmlDoc.Save(_name);

			_isFirstGame = true;
		}
	}
	//保存
	public void SaveUserData(CUserData userData)
	{
		string xmlpath = string.Empty;
		string xmlroot = string.Empty;
		
		//保存的目录
		xmlpath =  XmlUserData_Path;
		xmlroot = XmlUser_root;

		// The file is reloaded and emptied below the root. It is then rebuilt as one user element
		// holding scalar attributes, an ItemData child and a leveldata child, in that order, and
		// ReadUserData reads those children by position.
		_xmlDoc.Load(xmlpath);
		
		_xmlDoc.DocumentElement.RemoveAll();
		XmlElement userElem =_xmlDoc.CreateElement("user");
		userElem.SetAttribute("userid", ""+GameNetManger.i.UserID_Jalvabex);
		userElem.SetAttribute("userid_sina", ""+GameNetManger.i.UserID_Sina);
		userElem.SetAttribute("tokenid", ""+GameNetManger.i.UserToken);
		userElem.SetAttribute("fb_account", ""+GameNetManger.i.AccountID);
		userElem.SetAttribute("fb_username", ""+GameNetManger.i.UserName);
		userElem.SetAttribute("fb_picurl", ""+GameNetManger.i.UserPicture);
		
		userElem.SetAttribute("name", ""+userData.Name);
		userElem.SetAttribute("levelid", ""+userData.levelid);
		userElem.SetAttribute("GameTimer", ""+userData.GameTimer);
		userElem.SetAttribute("CZMoney", ""+userData.CZMoeny);
		userElem.SetAttribute("ZSMoney", ""+userData.ZSMoeny);
		userElem.SetAttribute("GameMoney", ""+userData.GameMoney);
		userElem.SetAttribute("TiLi", ""+userData.TiLi);
		userElem.SetAttribute("nFriendTiLi", ""+userData._nFriendTiLi);
		userElem.SetAttribute("TimerBegin", ""+userData.TimerBegin);
		userElem.SetAttribute("nTimeCount", ""+userData.TimeCount);
		// Booleans are written via string concatenation as True or False, which Convert.ToBoolean
		// reads back.
		userElem.SetAttribute("BgAudio", ""+userData.BgAudio);
		userElem.SetAttribute("AudioEffect", ""+userData.AudioEffect);
		userElem.SetAttribute("SysStartTime", ""+userData.SysStartTime);

		_xmlDoc.DocumentElement.AppendChild(userElem);
			//道具数据
		XmlElement xmlelemItem =_xmlDoc.CreateElement("ItemData");
		userElem.AppendChild(xmlelemItem);
		foreach(KeyValuePair<int, int> kvp in userData.GameItemData)
		{
			XmlElement itemElem =_xmlDoc.CreateElement("item");
			itemElem.SetAttribute("id", ""+kvp.Key);
			itemElem.SetAttribute("value",""+kvp.Value);
			xmlelemItem.AppendChild(itemElem);
		}
		//关卡数据
		XmlElement levelDataElem =_xmlDoc.CreateElement("leveldata");
		userElem.AppendChild(levelDataElem);
		foreach(KeyValuePair<int, CUserLeveItemData> kvp in userData.UserLevelData)
		{
			XmlElement levelElem =_xmlDoc.CreateElement("levelitem");
			levelElem.SetAttribute("id", ""+kvp.Value.levelid);
			levelElem.SetAttribute("star",""+kvp.Value.star);
			levelElem.SetAttribute("MaxMoney",""+kvp.Value.nMaxMoney);
			levelElem.SetAttribute("ZYStatus",""+kvp.Value.nZYStatus);
			levelElem.SetAttribute("ZYStatus6",""+kvp.Value.nZYStatus6);
			levelDataElem.AppendChild(levelElem);
		}
		_xmlDoc.Save(xmlpath);
	}
	//读取
	public void  ReadUserData()
	{
		string xmlpath = string.Empty;
		//读取目录

		xmlpath = XmlUserData_Path;
		string xmlroot = XmlUser_root;


		_xmlDoc.Load(xmlpath);
		if (_xmlDoc.DocumentElement.HasChildNodes) 
		{
			// Attributes are applied by name, and unknown names are ignored. Only the first child
			// element is processed because of the break at the end of the loop.
			XmlNodeList userNodes = _xmlDoc.DocumentElement.ChildNodes;
			
			foreach (XmlNode node in userNodes) 
			{	
				XmlElement xe = (XmlElement)node;
				foreach (XmlAttribute xa in xe.Attributes) 
				{	
					string temp = xa.Value;						
					Global.Log(xa.Name+"="+(xa.Name == "tokenid" ? "***" : temp));
					
					switch (xa.Name) {
					case "userid":
						GameNetManger.i.UserID_Jalvabex = temp;				 
			                 break;
					case "userid_sina":
						GameNetManger.i.UserID_Sina = temp;				 
			                 break;
			             case "tokenid":
						GameNetManger.i.UserToken = temp;
			                 break;
			              case "fb_account":
						GameNetManger.i.AccountID = temp;
			                 break;
			             case "fb_username":
						GameNetManger.i.UserName = temp;
			                 break;
			             case "fb_picurl":
						GameNetManger.i.UserPicture = temp;
			                 break;
				case "name":
					Global.g_UserData.Name = temp;				 
		                 break;
		             case "levelid":
					Global.g_UserData.levelid = Convert.ToInt32(temp);
		                 break;
		              case "GameTimer":
					Global.g_UserData.GameTimer = Convert.ToInt64(temp);
		                 break;
		             case "CZMoney":
					Global.g_UserData.CZMoeny = Convert.ToInt32(temp);
		                 break;
		             case "ZSMoney":
					Global.g_UserData.ZSMoeny = Convert.ToInt32(temp);
		                 break;
				case "GameMoney":
					Global.g_UserData.GameMoney = Convert.ToInt32(temp);
					break;
				case "TiLi":
					Global.g_UserData.TiLi = Convert.ToInt32(temp);
		                 break;
		             case "nFriendTiLi":
					Global.g_UserData._nFriendTiLi = Convert.ToInt32(temp);
		                 break;
		             case "TimerBegin":
					Global.g_UserData.TimerBegin = Convert.ToInt64(temp);
					break;
			             case "nTimeCount":
					Global.g_UserData.TimeCount = Convert.ToInt32(temp);
		                 break;
		             case "BgAudio":
					Global.g_UserData.BgAudio = Convert.ToBoolean(temp);
		                 break;
		             case "AudioEffect":
					Global.g_UserData.AudioEffect = Convert.ToBoolean(temp);
		                 break;
		             case "SysStartTime":
					Global.g_UserData.SysStartTime = Convert.ToInt64(temp);
		                 break;
					}
				}
				//先计算倒计时时间
				long sysTime = System.DateTime.Now.Ticks;
				// Offline catch-up: whole seconds since TimerBegin, none when it is 0 (nothing timed).
				int iPass = Global.g_UserData.TimerBegin == 0 ? 0 : (int)((sysTime-Global.g_UserData.TimerBegin)/10000000);
				// Under one period since TimerBegin, the saved countdown is shortened only when
				// real elapsed time leaves less. Example with a 300 s period, saved count 250 and
				// 120 s elapsed: 120 > 50, so TimeCount becomes 180.
				if (iPass<CGameConfig.i.TiLiBackTime)
				{
					if (iPass>CGameConfig.i.TiLiBackTime-Global.g_UserData.TimeCount)
					{
						Global.g_UserData.TimeCount = CGameConfig.i.TiLiBackTime-iPass;
					}
				}
				else
				{
					// Offline catch-up follows OnTimer: one point per full period, capped at 5,
					// with TimerBegin moved forward each time so the remainder lands in TimeCount.
					while (iPass>=CGameConfig.i.TiLiBackTime)
					{
						iPass -= CGameConfig.i.TiLiBackTime;
						Global.g_UserData.TiLi ++;
						if (Global.g_UserData.TiLi >= 5)
						{
							Global.g_UserData.TimerBegin = 0;
							Global.g_UserData.TimeCount = 0;
							break;
						}
						else
							Global.g_UserData.TimerBegin += CGameConfig.i.TiLiBackTime*10000000L;
					}
					if (Global.g_UserData.TiLi<5)
					{
						Global.g_UserData.TimeCount = CGameConfig.i.TiLiBackTime-iPass;
					}
				}
				//加载道具
				foreach (XmlNode itemNode in xe.ChildNodes[0]) 
				{	
					XmlElement itemElem = (XmlElement)itemNode;
					Global.Log(itemElem.Name);
					int nitemid = Convert.ToInt32(itemElem.GetAttributeNode("id").Value);
					int nValue = Convert.ToInt32(itemElem.GetAttributeNode("value").Value);
					Global.g_UserData.GameItemData[nitemid] = nValue;
				}
				//加载关卡ID数据
				int lvId = 0;
				int star = 0;
				int Money = 0;
				int nZYStatus =0;
				int nZYStatus6 =0;
				foreach (XmlNode levelNode in xe.ChildNodes[1]) 
				{	
					XmlElement levelElem = (XmlElement)levelNode;
					Global.Log(levelElem.Name);
					lvId = Convert.ToInt32(levelElem.GetAttributeNode("id").Value);
					star = Convert.ToInt32(levelElem.GetAttributeNode("star").Value);
					Money = Convert.ToInt32(levelElem.GetAttributeNode("MaxMoney").Value);
					// The ZYStatus attributes default to 0 when absent, so files without them
					// still load; id, star and MaxMoney must be present.
					nZYStatus =0;
					if(levelElem.GetAttributeNode("ZYStatus")!=null)
						nZYStatus = Convert.ToInt32(levelElem.GetAttributeNode("ZYStatus").Value);
					nZYStatus6 =0;
					if(levelElem.GetAttributeNode("ZYStatus6")!=null)
						nZYStatus6 = Convert.ToInt32(levelElem.GetAttributeNode("ZYStatus6").Value);						

					CUserLeveItemData data = new CUserLeveItemData(lvId);
					data.star = star;
					data.nMaxMoney = Money;
					data.nZYStatus = nZYStatus;
					data.nZYStatus6 = nZYStatus6;
					Global.g_UserData.UserLevelData[lvId] = data;
					
				}
				break;
			}
		}
	}
	public void ClearXmlFile()
	{
		string xmlpath = string.Empty;
		//读取目录
		xmlpath = XmlUserData_Path;

		_xmlDoc.Load(xmlpath);
		// The root element stays, so the file still loads and ReadUserData finds no user in it.
		_xmlDoc.DocumentElement.RemoveAll();
		_xmlDoc.Save(xmlpath);
	}
}
