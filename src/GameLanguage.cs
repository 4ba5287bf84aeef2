/*
 * Holds the game's fixed interface text and item numbers as compile-time constants. They are
 * grouped into nested structs by screen, so callers refer to them as GameLanguage.Group.NAME. No
 * member has instance state, and the only writable value is the static language field; none of the
 * constants vary with it. Strings containing {0}, {1} or {2} are composite format templates that
 * the caller fills in argument order, for example through string.Format.
 */
using UnityEngine;

public struct GameLanguage
{
	/// <summary>
	/// This field is static and writable, so one value is shared by every reader in the process. It
	/// starts as CH, and reassigning it leaves every constant below unchanged.
	/// </summary>
	public static LanguageEnum myLang = LanguageEnum.CH;

	public struct Loading
	{
		public const string BTN_PLAY = "游客登录";
		public const string BTN_PLATFORM = "开始游戏";
	}

	/// <summary>
	/// Battle and Common both declare SECOND and SETP with the same text. They are separate
	/// constants, so editing one does not update the other.
	/// </summary>
	public struct Battle{
		public const string  SECOND = "秒";
		public const string  SETP =  "步";
	}
	
	public struct Common{
		public const string  SETTING = "游戏设置";
		public const string  HELP = "帮助";
		public const string  EXIT = "退出";
		public const string  BUY = "购买";
		public const string  SECOND = "秒";
		public const string  SETP =  "步";
		public const string  NOTIFY_NAME = "Money Crush";
		public const string  NOTIFY_DES = "FULL of Lives NOW! Keep on the Money Crush adventures!";
	}
	public struct BattleSetting
	{
		public const string Title = "游戏设置";
		
		public const string BNT_HELP = "帮助";
		public const string BNT_EXIT = "退出";
	}
	
	//  胜利目标
	public struct BattleTarget
	{
		public const string Title = "胜利条件";
		
		/// <summary>
		/// string.Format(DST_1, a, b) writes a and then b with nothing between them, followed by a
		/// space and the trailing text.
		/// </summary>
		public const string DST_1 = "{0}{1} 内";
		/// <summary>
		/// The dollar sign is literal text, not interpolation, so string.Format(DST_2, 500) ends in
		/// "$500". The same holds for FaildTip.Lab_MONEY_TIP and StartGame.Lab_Dst1.
		/// </summary>
		public const string DST_2 = "本局目标：${0}";
		public const string DST_3 = "将蓝色背景变成黄色背景";
	}
	
	//  道具购物
	public struct BuyItem
	{
		public const string Title = "道具购买";
		
		public const string BTN_BUY = "确认购买";
	}
	
	//  获取体力
	public struct BuyTili
	{
		public const string Title = "获取体力";
		/// <summary>
		/// Both of these labels need one argument. Calling string.Format on them with no argument
		/// throws FormatException.
		/// </summary>
		public const string BTN_BuyTiLi = "花费 {0} 金砖补充满体力";
		public const string BTN_CostOther = "使用好友赠送体力 ({0})";
		public const string BTN_SendFriend = "请求体力";
		public const string BTN_GetFromFriend = "添加好友获取好友增送体力";
		
		public const string Lab_GETOTHER_DES = "--------  获取体力  --------";
		public const string Lab_TIMER_BACK_DES_1 = "{0}后恢复一点体力";
		public const string Lab_TIMER_BACK_DES_2 = "体力已满!";
	}
	
	//  充值界面
	public struct ChongZhi
	{
		public const string Lab_Tilte = "兑换金砖";
		
		public const string Item_Des_1 = "";
		/// <summary>
		/// Prices and gold amounts are strings, so numeric use needs parsing; for example,
		/// int.Parse(Item_Gold_3) gives 36.
		/// </summary>
		public const string Item_Price_1 = "$0.99";
		public const string Item_Gold_1 = "10";
		
		public const string Item_Des_2 = "";
		public const string Item_Price_2 = "$1.99";
		public const string Item_Gold_2 = "22";
		
		public const string Item_Des_3 = "+20% More";
		public const string Item_Price_3 = "$2.99";
		public const string Item_Gold_3 = "36";
		
		public const string Item_Des_4 = "+30% More";
		public const string Item_Price_4 = "$9.99";
		public const string Item_Gold_4 = "130";
		
		public const string Item_Des_5 = "+40% More";
		public const string Item_Price_5 = "$19.99";
		public const string Item_Gold_5 = "280";
		
		public const string Item_Des_6 = "+50% More";
		public const string Item_Price_6 = "$49.99";
		public const string Item_Gold_6 = "750";
		
		public const string Item_Des_7 = "+60% More";
		public const string Item_Price_7 = "$69.99";
		public const string Item_Gold_7 = "1190";
		
		public const string Item_Des_8 = "+100% More";
		public const string Item_Price_8 = "$99.99";
		public const string Item_Gold_8 = "2000";		
	}

	public struct FaildTip
	{
		public const string Lab_MONEY_TIP = "距胜利目标还少${0}！";
		public const string Lab_BLUE_Tip = " 还存在{0}个蓝色背景！";
			
		public const string Lab_Faild_TIP_1 = "真可惜，失败了!";
		public const string Lab_Faild_TIP_2 = "再接再厉!";
		public const string Lab_Faild_TIP_3 = "好可惜，再来一次!";
		
		public const string BTN_EXIT_GAME = "退出";		
		/// <summary>
		/// The amounts 25, 5 and 10 are part of the fixed text rather than placeholders, so
		/// changing them means editing the strings themselves.
		/// </summary>
		public const string BTN_ADD_Five_Setp = "花费25个金砖在获得5步";
		public const string BTN_ADD_Ten_Second = "花费25个金砖获得10秒";
	}
		
	//  好友界面
	public struct Friends
	{
		public const string Lab_Tilte = "Friend List";
		public const string Btn_Rec = "Ask Friends";
		public const string Btn_Send = "Send";
	}
	
	public struct Lose
	{
		/// <summary>
		/// The whole title comes from the caller: string.Format(Lab_Tilte, x) returns x as text.
		/// StartGame and Win use the same pattern.
		/// </summary>
		public const string Lab_Tilte = "{0}";
		public const string Lab_Des = "好可惜，差一点就成功了!";
		public const string Lab_Des1 = "----- 获得金钱 -----";		
		public const string BTN_Continue = "继续游戏";		
	}	
	
	//  关卡开启界面
	public struct LockFailed
	{
		public const string Lab_Tilte = "限制关卡";
		/// <summary>
		/// LockFailed, LockHelp and LockTips each carry this same description template as a
		/// separate constant, so a wording change must be made in all three.
		/// </summary>
		public const string Lab_Des = "你还需要 {0} 个小星星才能开启限制关卡";
		
		public const string BTN_Buy = "花费10金砖直接开启关卡";
		public const string BTN_Help = "帮助";
		public const string BTN_Tips = "确定";		
	}	
	
	//  帮助界面
	public struct LockHelp
	{
		public const string Lab_Tilte = "限制关卡";
		public const string Lab_Des = "你还需要 {0} 个小星星才能开启限制关卡";
		public const string BTN_OK = "确定";		
	}
	
	//  解锁出现界面
	public struct LockOpen
	{
		public const string Lab_Tilte = "限制关卡";
		public const string Lab_Des = "好极了，你已经成功开启了限制关卡";
		
		public const string BTN_Open = "开启";
				
	}	
	
	//  关卡开启界面
	public struct LockTips
	{
		public const string Lab_Tilte = "限制关卡";
		public const string Lab_Des = "你还需要 {0} 个小星星才能开启限制关卡";
		public const string BTN_OK = "确定";		
	}	
		
	//  邮件界面
	public struct Mail
	{
		public const string Lab_Tilte = "Mail list";
				
		public const string Btn_Clear = "Accept All";
		
		public const string Into_Send = "Friend {0} send you 1 life";
		public const string Into_Receive = "Friend {0} ask life for you";
	}
	
	public struct Setting
	{
		public const string Lab_Tilte = "游戏设置";
		
		public const string BTN_CHECK_1 = "音乐";
		public const string BTN_CHECK_2 = "音效";
		public const string BTN_CHECK_3 = "推送";
		public const string BTN_CHECK_4 = "联网";
		
		/// <summary>
		/// All four labels hold identical text but stay independent constants.
		/// </summary>
		public const string BTN_1 = "Help";
		public const string BTN_2 = "Help";
		public const string BTN_3 = "Help";
		public const string BTN_4 = "Help";
	}		
	
	public struct Share
	{	
		public const string  content = "全球只有4000人通关的游戏，智商达到240才有机会见到最终关卡。快来试试吧！";
		public const string  image = "http://203.0.113.10/download/sm_ch.jpg";
		/// <summary>
		/// Title and description hold identical text.
		/// </summary>
		public const string  title = "抢钱达人";
		public const string  description = "抢钱达人";
		public const string  url = "http://203.0.113.10/page/index.html";
		public const string  type = "";
		public const string  siteUrl = "";
		public const string  site = "";
		public const string  musicUrl = "";
	}
	
	public struct Shopping
	{
		public const string Lab_Tilte = "游戏商城";
	}
	
	public struct ShopingItemNO{
		/// <summary>
		/// Item numbers fall in three blocks with distinct leading digits: 10001–10007, 11001–11002
		/// and 12001–12006. No two constants share a value, and any new number should stay unique
		/// across the blocks.
		/// </summary>
		public const int ITEM_1 = 10001;
		public const int ITEM_2 = 10002;
		public const int ITEM_3 = 10003;
		public const int ITEM_4 = 10004;
		public const int ITEM_5 = 10005;
		public const int ITEM_6 = 10006;
		public const int ITEM_7 = 10007;

		public const int ITEM_TILI = 11001;
		public const int ITEM_FUHUO = 11002;
		
		public const int ITEM_NEW_1 = 12001;
		public const int ITEM_NEW_2 = 12002;
		public const int ITEM_NEW_3 = 12003;
		public const int ITEM_NEW_4 = 12004;
		public const int ITEM_NEW_5 = 12005;
		public const int ITEM_NEW_6 = 12006;
	}		

	//  开始界面
	public struct StartGame
	{
		public const string Lab_Tilte = "{0}";
		public const string Lab_Des = "------选择使用道具------";
		/// <summary>
		/// The three placeholders fill in order, so string.Format(Lab_Dst1, a, b, 500) ends with
		/// "$500 ", including the trailing space.
		/// </summary>
		public const string Lab_Dst1 = "{0}{1}内获得 ${2} ";
		public const string Lab_Dst2 = "将蓝色背景变成黄色背景";
		
		public const string Btn_Start = "开始游戏";
		/// <summary>
		/// string.Format(Lab_num, 3) yields "x3".
		/// </summary>
		public const string Lab_num = "x{0}";
		
		public const string Lab_Dst3 = "选择使用道具，可以使游戏变得更简单！";
	}	
		
	//  获胜界面
	public struct Win
	{
		public const string Lab_Tilte = "{0}";
		
		public const string Lab_Des = "----- 获得金钱 -----";
		public const string Btn_Friend = "分享";
		public const string Btn_Start = "继续游戏";
		public const string SHARE_DES = "Money Crush Mania, addictive and unique gameplays bring you tons of joy and challenges!";
	}	
}
