//试图脚本，关卡用的几个变量，通关后记得先保存数据，再重置。
using UnityEngine;
using System.Runtime.InteropServices;
public static class Global
{
    public static string nUuid;

	public static GameLevelManger g_LevelManger = null;
	public static GameMainUI g_MainUI = null;

    public static GameShare g_Share = null;

	public static CLevelItemData g_SelCurLevel = null;	//没进入地图之前，先选择地市，就赋值地图，玩游戏需要用到。

	//统一的道具管理，留着吧
	public static int[] g_ItemUsing = new int[3];
	public static CUserData g_UserData = null;

    public static int g_device_type = 0;

    public static int nLevel;       //本购买的最大关卡

    public static int g_MaxLevel;       //上传的最大关卡

    public static int GameEndNum = 0;

    public static float g_WinAniHight = 960;   //窗口元素移入的高度
    public static int FreezItemID = 10004;     //开局道具1，GetUsingItemNum 的第一格
    public static int FreezTimeItemID = 10003; //开局道具2
    public static int ChangeItemid = 10001;    //开局道具3，减色

	// -- 初始化数据 在服务器数据加载完后调用
	public static void InitGlobal()
	{
		string cacheFileName = CGameConfig.i.DataFile;
        g_UserData = new CUserData();
        g_UserData.init();

		g_ItemUsing[0] = 0;
		g_ItemUsing[1] = 0;
		g_ItemUsing[2] = 0;
	}
	
	public static void RestLevelData()		//通关后重置
	{
		g_SelCurLevel = null;
		
		g_ItemUsing[0] = 0;
        g_ItemUsing[1] = 0;
        g_ItemUsing[2] = 0;
	}
	
	public static void UsingItem(int Item1, int Item2, int Item3)
	{
		g_ItemUsing[0] = Item1; 
		g_ItemUsing[1] = Item2;
        g_ItemUsing[2] = Item3; 
	}

	public static int GetUsingItemNum(int ItemID)
	{
        switch (ItemID)
        {
            case 10004: return g_ItemUsing[0];
            case 10003: return g_ItemUsing[1];
            case 10001: return g_ItemUsing[2];
            default: return 0;
        }
	}

    //消息发出
    public static void Log(string log)
    {
        Debug.Log("unity:"+log);
    }

    public static void PushNotify()
    {
    }

    public static void ADShow()
    {
#if UNITY_IPHONE && !UNITY_EDITOR
        _ADShow();
#endif
    }

    //通知
    [DllImport("__Internal")]
    private static extern void PushNotify(int time, string anotitle, string anodes);

    //adshow
    [DllImport("__Internal")]
    private static extern void _ADShow();

    //分享api
    [DllImport("__Internal")]
    
	private static extern void _ShareAPI(string name, string des);

    public static void PopAD()
    {
    }

    public static void ShareAPI(string name, string des)
    {
#if UNITY_IPHONE && !UNITY_EDITOR
        _ShareAPI(name, des);
#endif
    }
    /// <summary>
    /// 这个委托 只能传入2个GameObjcet
    /// </summary>
	public delegate void AnimationCallBack(GameObject curobj, GameObject aniobj);

}
