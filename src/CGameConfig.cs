/*
 * Holds game-wide settings in one lazily created shared instance: game id, display language, cache
 * and log file names, the cache folder and its resolved path, and three TiLi values. Creating the
 * instance runs InitGameConfig, which resets the language to cn and resolves the path once.
 */
using UnityEngine;


public class CGameConfig
{
	private int _gameid = 100;														//游戏ID
	private string _language = "cn";	//显示的语言
	private string _datafile = "hluserinfo.xml";										//游戏数据缓存文件
	private string _logfile = "hllog.txt";											//日志文件

	private string _dataFolder = "HltfMoney";										//游戏缓存文件夹
	private string _dataFolderPath = string.Empty;

	private int  _TiLiMax = 5;
	private int  _TiLiMoney= 10;
	private int  _TiLiBackTime = 900;
	private	static CGameConfig _i = null;
	public CGameConfig()
	{
        InitGameConfig();
	}
	
	public static CGameConfig  i
	{
		get
		{
			if (_i == null)
			{
				_i = new CGameConfig();
			}
			return _i;
		}
	}

	/// <summary>
	/// After this, the next access to i builds a fresh instance with all defaults.
	/// </summary>
	static public void LogoutGC()
	{
		_i = null;
	}
	
	#region Mothod
	public int   GameID
	{
		get{return _gameid;}
		set{_gameid = value;}
	}
	
	public string Language
	{
		get{return _language;}
		set{_language = value;}
	}
	
	//初始化語言
	public void InitLanguage(LanguageEnum lan)
	{
		// Values other than CN and TW leave the current language unchanged.
		switch (lan) {
		case LanguageEnum.CN:
			_language = "cn";
			break;
		case LanguageEnum.TW:
			_language = "tw";
			break;
		}
	}

	public string DataFile
	{
		get{return _datafile;}
		set{_datafile = value;}
	}
	public string LogFile
	{
		get{return _logfile;}
		set{_logfile = value;}
	}
	
	public string DataFolder
	{
		get{ return _dataFolder;}
		set{_dataFolder = value;}
	}

	public string LocalFilePath
	{
		get{return _dataFolderPath;}
	}
	
	public void InitGameConfig()
	{

        InitLanguage(LanguageEnum.CN);
		// The path is resolved only here, so later changes to DataFolder, Language or GameID do
		// not reach LocalFilePath until this runs again.
		_dataFolderPath = CommonUtils.GetStoreFilePath (_dataFolder, _language, _gameid.ToString ());
	}

	public int TiLiMax
	{
		get{return _TiLiMax;}
		set{_TiLiMax = value;}
	}
	public int TiLiMoney
	{
		get{return _TiLiMoney;}
		set{_TiLiMoney = value;}
	}

	public int TiLiBackTime
	{
		get{return _TiLiBackTime;}
		set{_TiLiBackTime = value;}
	}
	#endregion
}
