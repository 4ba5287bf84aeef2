/*
 * Holds one shared copy of a player's social-platform login, friend list, pictures and mail, and
 * sends every server request through Global.g_MainUI.URLGet or URLPost. Each request carries a
 * command tag, and the reply comes back with that tag to NetResultCallBack. Login runs as a chain:
 * the native _AuthLogin call leads to LoginSuccess with the profile JSON, which requests the
 * friend list. The "ptfriendlist" reply fills the friend and picture dictionaries and starts a
 * one-at-a-time picture fetch that continues through NetTextureFinished. A "login" reply decides
 * IsGuest and then uploads level scores through SaveData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// One friend, or the player, as stored in FriendDic under id; mPicture stays null until the
/// picture chain delivers that id's texture, and nlevel is the field GetLevelFriendData matches on.
/// </summary>
public class CFriendItemData
{
    public string id = string.Empty;
    public string name = string.Empty;
    public bool installed;
    public string picurl = string.Empty;

    public long gettime;
    public bool gettili;

    public long sendtime;
    public bool sendtili;
    public Texture2D mPicture;
    public int nlevel;
    
};

/// <summary>
/// One message from a "getinfors" reply, stored in MailDic under mailid; FinishedAllMails treats
/// type 1 with CostTiLi(-1) and every other type by sending a type-1 mail back to friendid.
/// </summary>
public class CMailItemData
{
    public string accountid = string.Empty;
    public string friendid = string.Empty;
    public string pf_name = string.Empty;
    public int type = -1;
    public int mailid;
};

public class CFriendLevelInfo
{
    public string friendid = string.Empty;
    public int score;
};

public class GameNetManger
{
    private static GameNetManger _i; 
    /// <summary>
    /// Built on first access; after LogoutGC the next access builds a fresh instance with default
    /// fields, guest status included.
    /// </summary>
    public static GameNetManger i
    {
        get
        {
            if (_i == null) _i = new GameNetManger();
            return _i;
        }
    }

    //Facebook接口
    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void _AuthLogin();
    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void _LoginOut();


    //变量
    private string _UserToken = string.Empty;
    public Dictionary<string, object> _leveScore = new Dictionary<string, object>();
    /// <summary>
    /// Tokens, ids, friends and mail all go with the dropped instance, but a caller still holding
    /// the old reference keeps the old state.
    /// </summary>
    public static void LogoutGC()
    {
        _i = null;
    }

    // The setting GAME_SERVER_URL, when set, stands for all three server URLs (the social one, the
    // login one and the graph host's).
    GameNetManger()
    {
        string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        // The chained assignment sets all three at once, and only when the variable exists; a set
        // but empty value still counts, leaving all three URLs empty.
        if (url != null) _url = _url_jalvabex = _url_graph = url;
    }

    /// <summary>
    /// Starts true and becomes false only after a "login" reply with code "0"; SendMail,
    /// GetFriendLevelinfo, SendQianDao and sendlife return early while it is true.
    /// </summary>
    bool _IsGuest = true;

	string _platform = "facebook";
	string _appname = "money";

    string _accountid = string.Empty;
    string _username = string.Empty;
    string _userpicture = string.Empty;
    private string _userid = string.Empty;
    private string _userid_jalvabex = string.Empty;
    private string _userid_sina = string.Empty;

    /// <summary>
    /// Both values come from the "login" and "qiandao" replies as integers.
    /// </summary>
    private int _qd_isqd = 0;
    private int _qd_award = 0;

    string _url = "http://fruitsocial.example/";
    string _url_jalvabex = "http://203.0.113.10/qqdr/index.php?cfg=1&sv=GService";
    string _url_graph = "https://graph.facebook.com/";
    Dictionary<string, object> _friendlist = new Dictionary<string, object>();
    /// <summary>
    /// Filled only through AddFriend, so the first entry added for an id wins.
    /// </summary>
    Dictionary<string, CFriendItemData> _fbfriendlist = new Dictionary<string, CFriendItemData>();
    Dictionary<int, CMailItemData> _maillist = new Dictionary<int, CMailItemData>();
    /// <summary>
    /// Ids whose pictures are still to be fetched, mapped to their URLs; NetTextureFinished removes
    /// one per finished fetch.
    /// </summary>
    Dictionary<string, string> _picurl = new Dictionary<string, string>();

    /// <summary>
    /// ntype is not used; in the editor nothing is called, so no LoginSuccess callback follows.
    /// </summary>
    public void AuthLogin(int ntype)
    {
        if (Application.platform != RuntimePlatform.OSXEditor
            && Application.platform != RuntimePlatform.WindowsEditor)
        {
            _AuthLogin();
        }
    }

	public void AuthLogOut(int ntype)
	{
		if (Application.platform != RuntimePlatform.OSXEditor
            && Application.platform != RuntimePlatform.WindowsEditor)
        {
            _LoginOut();
        }
	}

    //索引器
    public string UserToken { get { return _UserToken; } set { _UserToken = value; } }
    public bool IsGuest { get { return _IsGuest; } set { _IsGuest = value; } }
    public Dictionary<string, CFriendItemData> FriendDic { get { return _fbfriendlist; } }
    public Dictionary<int, CMailItemData> MailDic { get { return _maillist; } }
    public string UserID { get { return _userid; } set { _userid = value; } }
    public string UserID_Jalvabex { get { return _userid_jalvabex; } set { _userid_jalvabex = value; } }
    public string UserID_Sina { get { return _userid_sina; } set { _userid_sina = value; } }
    public int IsQd { get {return _qd_isqd;} set {_qd_isqd = value;}}
    public int QdAward { get {return _qd_award;} set {_qd_award = value;}}

    //公用
    public string UserName { get { return _username; } set { _username = value; } }
    public string UserPicture { get { return _userpicture; } set { _userpicture = value; } }
    public string AccountID { get { return _accountid; } set { _accountid = value; } }

    //元验登录
    public void LocalLogin()
    {
        // 暂时取消元验，模拟已登录
        LoginGame();
    }

    //fb是否已经登录了
    public bool FacebookIsLogin()
    {
        // Any non-empty token counts as logged in without being checked; a null token also differs
        // from string.Empty and returns true.
        if (UserToken != string.Empty) return true;
        return false;
    }

    //fb登录回调
    public void LoginSuccess(string strinfo)
    {
        // Cleared first so a repeated login does not keep friends or queued pictures from the
        // previous one.
        _friendlist.Clear();
        _fbfriendlist.Clear();
        _picurl.Clear();

        Global.Log("LoginSuccess:"+strinfo);
        // strinfo must be a JSON object with id, name and picture.data.url; a missing key throws
        // KeyNotFoundException, and non-object JSON leaves dict null.
        Dictionary<string, object> dict = Json.Deserialize(strinfo) as Dictionary<string, object>;
        AccountID = dict["id"].ToString();
        UserName = dict["name"].ToString();
        Dictionary<string,object> imgdata = dict["picture"] as Dictionary<string,object>;
        UserPicture = (imgdata["data"] as Dictionary<string,object>)["url"].ToString();
        Global.Log("Facebookid:" + AccountID);
        Global.Log("FacebookName:" + UserName);
        Global.Log("Facebookidpic:" + UserPicture);
        
        // The player is added as their own friend with installed true, which also queues the
        // player's picture.
        AddFriend(AccountID, UserName, true, UserPicture);

		Global.g_UserData.SaveData();

        Global.Log("pic count:"+_picurl.Count);

        // Offline, the player stays a guest and login ends here; the friend list is not requested,
        // so the picture chain never starts and the player's picture stays queued.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            IsGuest = true;
            Global.g_MainUI.LoginAllFinished(string.Empty);
        }
        else GetPlatformFriendlist();
    }

    // A friend entry (the player's own from LoginSuccess, the others from the friend list), its
    // picture waiting to be fetched.
    void AddFriend(string id, string name, bool installed, string picurl)
    {
        // When id is already present, both dictionaries stay unchanged; if the player's own id
        // comes back in the friend list, the entry from LoginSuccess with installed true is kept.
        CFriendItemData memdata = new CFriendItemData();
        memdata.id = id;
        memdata.name = name;
        memdata.installed = installed;
        memdata.picurl = picurl;
        if (!_fbfriendlist.ContainsKey(id)) _fbfriendlist.Add(id, memdata);
        if (!_picurl.ContainsKey(id)) _picurl.Add(id, picurl);
    }

    //图片返回
    public void NetTextureFinished(string key, int status, Texture2D pictrue)
    {
        Global.Log("Get Pic status:" + status + " Key:" + key);
        // The texture is stored whatever the status, so a failed fetch can leave mPicture null.
        if(_fbfriendlist.ContainsKey(key)) _fbfriendlist[key].mPicture = pictrue;
        

        // Removing the key before asking for the next picture keeps the same URL from being
        // requested again; an unknown key is a no-op and the chain still moves on.
        _picurl.Remove(key);

        GetNextPicture();
    }

    // The first picture still waiting; each one fetched asks for the next.
    void GetNextPicture()
    {
        // foreach with break takes only the first queued entry, so one fetch is in flight at a
        // time; an empty queue ends the chain.
        foreach(KeyValuePair<string,string> p in _picurl)
        {
            Global.g_MainUI.URLGetTexture(p.Value, p.Key);
            break;
        }
    }

    //全局的httppost回调
    public void NetResultCallBack(string cmd, int status, string strtxt, Dictionary<string, string> @get = null)
    {
        Global.Log(cmd + "  " + strtxt + " " + status.ToString());

        // A reply whose text contains "<b>" is treated as a failure, so an HTML page is never
        // parsed as JSON; only "login" tells the UI, and other commands stop after the log, so a
        // failed "ptfriendlist" never starts the picture chain.
        if (status == 1 || strtxt.LastIndexOf("<b>") >= 0)
        {
            if ("login" == cmd)
            {
                IsGuest = true;
                Global.g_MainUI.LoginAllFinished(string.Empty);
            }
            Global.Log(cmd + " error:" + strtxt);
            return;
        }

        Global.Log(cmd);

        // Replies tagged with commands not listed here are only logged.
        switch (cmd)
        {
            case "login":
            {
                Dictionary<string, object> dict = Json.Deserialize(strtxt) as Dictionary<string, object>;
                string strcode = dict["code"].ToString();
                // A code other than "0" clears both ids before saving, so the next LoginGame sends
                // no _id.
                if (strcode!="0")
                {
                    IsGuest = true;
                    
                    UserID = string.Empty;
                    UserID_Jalvabex = string.Empty;
					Global.g_UserData.SaveData();
                    
                    Global.g_MainUI.LoginAllFinished(string.Empty);
                    return;
                }
                Dictionary<string, object> datadict = dict["data"] as Dictionary<string, object>;
                
                // Keys not listed are ignored, and listed keys missing from the reply keep their
                // previous values.
                foreach(var x in datadict)
                {
                    switch (x.Key)
                    {
                        case "_id":
                        {
                            UserID_Jalvabex = x.Value.ToString();
                            break;
                        }

                        case "qd_award":
                        {
                            // ToString then Convert.ToInt32 accepts both 5 and "5" as 5;
                            // non-numeric text throws FormatException.
                            QdAward = Convert.ToInt32(x.Value.ToString());
                            break;
                        }
                        case "isqd":
                        {
                            IsQd = Convert.ToInt32(x.Value.ToString());
                            break;
                        }
                    }
                }
                Global.g_UserData.SaveData();
                
                // IsGuest is cleared before LoginAllFinished so the UI sees the logged-in state
                // when it is notified.
                IsGuest = false;
                

                Global.g_MainUI.LoginAllFinished(string.Empty);

                List<Dictionary<string, string>> listlevel = new List<Dictionary<string, string>>();
                foreach(var x in Global.g_UserData.UserLevelData)
                {
                    // Keeps keys up to and including levelid: with levelid 3 and data for levels 1
                    // to 5, levels 1, 2 and 3 are sent with their nMaxMoney as score.
                    if(x.Key < Global.g_UserData.levelid + 1)
                    {
                        Dictionary<string, string> levelinfo = new Dictionary<string, string>();
                        levelinfo.Add("level", x.Key.ToString());
                        levelinfo.Add("score", x.Value.nMaxMoney.ToString());
                        listlevel.Add(levelinfo);
                    }
                }
                // Sent as a JSON array of {"level","score"} string pairs, together with the
                // current levelid.
                SaveData(Global.g_UserData.levelid.ToString(), listlevel);
                break;
            }
            case "savedata":
            {
                break;
            }
            case "updatelevel":
            {
                break;
            }
            // Each entry needs id, name and picture.data.url; installed is optional and counts as
            // false when absent.
            case "ptfriendlist":
            {
                Dictionary<string, object> dict = Json.Deserialize(strtxt) as Dictionary<string, object>;
                List<object> datalist = dict["data"] as List<object>;
                foreach(object x in datalist)
                {
                    Dictionary<string, object> frienddict = x as Dictionary<string, object>;
                    Dictionary<string,object> imgdata = frienddict["picture"] as Dictionary<string,object>;
                    AddFriend(frienddict["id"].ToString(), frienddict["name"].ToString(), frienddict.ContainsKey("installed") && Convert.ToBoolean(frienddict["installed"]),
                        (imgdata["data"] as Dictionary<string,object>)["url"].ToString());
                }
                Global.Log("friend count:" + _fbfriendlist.Count + " pic count:" + _picurl.Count);

                // Starts the picture chain, which also covers the player's own picture queued by
                // LoginSuccess.
                GetNextPicture();
                break;
            }
            case "getinfors":
            {
                Dictionary<string, object> dict = Json.Deserialize(strtxt) as Dictionary<string, object>;
                string strcode = dict["code"].ToString();
                // Only code "0" replaces the mail list; any other code leaves the old list in
                // place.
                if(strcode == "0")
                {
                    _maillist.Clear();
                    List<object> datalist = dict["data"] as List<object>;
                    foreach(object x in datalist)
                    {
                        Dictionary<string, object> maildict = x as Dictionary<string, object>;
                        CMailItemData maildata = new CMailItemData();
                        maildata.mailid = Convert.ToInt32(maildict["mailid"].ToString());
                        maildata.accountid = maildict["accountid"].ToString();
                        maildata.friendid = maildict["friendid"].ToString();
                        maildata.pf_name = maildict["pf_name"].ToString();
                        maildata.type = Convert.ToInt32(maildict["type"].ToString());
                        // A repeated mailid keeps the first mail.
                        if (!_maillist.ContainsKey(maildata.mailid)) _maillist.Add(maildata.mailid, maildata);
                    }
                    // The mail window is rebuilt only if it is currently shown.
                    if(Global.g_MainUI.GetwinMail().gameObject.activeSelf)
                        Global.g_MainUI.GetwinMail().InitMailList();
                }
                break;
            }
            // Replies from both qiandao() and GetQianDao arrive here, since both use this tag.
            case "qiandao":
            {
                
                Dictionary<string, object> dict = Json.Deserialize(strtxt) as Dictionary<string, object>;
                string strcode = dict["code"].ToString();
                if(strcode == "0")
                {
                    // SendQdAward receives QdAward before this reply overwrites it, so it gets the
                    // amount from the previous "login" or "qiandao" reply.
                    Global.g_MainUI.SendQdAward(QdAward);
                    Dictionary<string, object> datadict = dict["data"] as Dictionary<string, object>;
                
                    foreach(var x in datadict)
                    {
                        switch (x.Key)
                        {
                            case "qd_award":
                            {
                                QdAward = Convert.ToInt32(x.Value.ToString());
                                break;
                            }
                            case "isqd":
                            {
                                IsQd = Convert.ToInt32(x.Value.ToString());
                                break;
                            }
                        }
                    }
                    // Called after the new values are stored so the UI shows them.
                    Global.g_MainUI.UpdateQdFace();
                }
                break;
            }
        }
    }

    //游戏自定义协议------------------------------------------

    //取得用户信息
    public void GetPlatformAccount(string token)
    {
        Global.Log("GetPlatformAccount");

        // Uses a fixed Graph address instead of _url_graph, so GAME_SERVER_URL does not redirect
        // it; its "ptaccountinfomation" reply has no case in NetResultCallBack.
        string url = "https://graph.facebook.com/me";
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("fields", "id,name,picture");
        dict.Add("access_token", token);
        Global.g_MainUI.URLGet(url, dict, "ptaccountinfomation");
    }

    //取得facebook好友信息
    public void GetPlatformFriendlist()
    {
        Global.Log("GetPlatformFriendlist");

        string url = _url_graph + "me/friends";
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("fields", "id,name,installed,picture");
        // One request with offset 0 and limit 5000; only the reply's data list is read.
        dict.Add("limit", "5000");
        dict.Add("offset", "0");
        dict.Add("access_token", _UserToken);
        Global.g_MainUI.URLGet(url, dict, "ptfriendlist");
    }

    //取得单个好友信息
    public void GetPlatformFriendInfo(string friendid)
    {
        // Also uses the fixed Graph address; the "friendinfo" reply has no case in
        // NetResultCallBack.
        string url = "https://graph.facebook.com/" + friendid + "/";
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("fields", "id,picture");
        dict.Add("access_token", _UserToken);
        Global.g_MainUI.URLGet(url, dict, "friendinfo");
    }

    //登陆自己的游戏服务器
    public bool LoginGame()
    {
        Global.Log("LoginGame");

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("api", "login");
        // _id is left out while the id is empty, as after a rejected login.
        if(_userid_jalvabex.Length > 0)
        {
            dict.Add("_id", _userid_jalvabex);
        }
        Global.g_MainUI.URLPost(_url_jalvabex, dict, "login");
        // Always returns false; the result arrives later as the "login" reply.
        return false;
    }

    public bool LoginJalvabexGame()
    {
        Global.Log("LoginJalvabexGame" + _userid_jalvabex);
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("api", "login");
        if(_userid_jalvabex.Length > 0)
        {
            dict.Add("_id", _userid_jalvabex);
        }
        // The "login_jalvabex" tag has no case in NetResultCallBack and is not "login", so even a
        // failed reply does not call LoginAllFinished.
        Global.g_MainUI.URLPost(_url_jalvabex, dict, "login_jalvabex");
        return false;
    }

    public bool SaveData(string levelid, object levelinfo)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("api", "savedata");
        dict.Add("_id", _userid_jalvabex);
        dict.Add("levelid", levelid);
        // levelinfo is turned into JSON text so it travels as one string field; _id is sent even
        // when empty.
        string outData = Json.Serialize(levelinfo);
        dict.Add("levelinfos", outData);

        Global.g_MainUI.URLPost(_url_jalvabex, dict, "savedata");
        return false;
    }

    public bool qiandao()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("api", "qiandao");
        // The server replies under the "qiandao" tag handled in NetResultCallBack.
        dict.Add("_id", _userid_jalvabex);
        

        Global.g_MainUI.URLPost(_url_jalvabex, dict, "qiandao");
        return false;
    }

    public bool updatelevel(string levelid, string level, string score)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("api", "updatelevel");
        dict.Add("_id", _userid_jalvabex);
        dict.Add("levelid", levelid);
        dict.Add("level", level);
        dict.Add("score", score);

        Global.g_MainUI.URLPost(_url_jalvabex, dict, "updatelevel");
        return false;
    }
    

    //取得好友信息
    public string GetFriends()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        // The friend list goes as one JSON string from GetFriendsList.
        string stringlist= GetFriendsList();

        dict.Add("account", stringlist);
		dict.Add("platform", _platform);
		dict.Add("app", _appname);
        Global.g_MainUI.URLPost(_url + "getfriends", dict, "getfriends");
        return string.Empty;
    }

    //取得消息信
    public string GetMails()
    {
        Global.Log("GetMails");

        Dictionary<string, string> dict = new Dictionary<string, string>();
        // Replies land in the "getinfors" case, which rebuilds MailDic.
        dict.Add("account", _accountid);
		dict.Add("platform", _platform);
		dict.Add("app", _appname);
        Global.g_MainUI.URLPost(_url + "getinfors", dict, "getinfors");
        return string.Empty;
    }

    //发送消息
    public void SendMail(string friendid, int type)
    {
        // Checks the current singleton rather than this object; after LogoutGC the new instance
        // starts as a guest, so a call through an old reference also returns here.
        if(i.IsGuest == true) return;

        // The body is
        // {"infors":[{"account":friendid,"friend":_accountid,"platform":...,"type":type}]}:
        // account is the recipient and friend is the sender, and app appears only in the outer
        // fields.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("account", friendid);
		dict.Add("friend", _accountid);
		dict.Add("platform", _platform);
		dict.Add("type", type);

        List<object> list = new List<object>();
        list.Add(dict);

        Dictionary<string, object> pdict = new Dictionary<string, object>();
        pdict.Add("infors", list);

        Dictionary<string, string> post = new Dictionary<string, string>();
        post.Add("infors", Json.Serialize(pdict));
		post.Add("platform", _platform);
		post.Add("app", _appname);
        Global.g_MainUI.URLPost(_url + "sendinfor", post, "sendinfor");
    }

    //取消删除消息
    public void DeldMails(string mailids)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        // mailids is a JSON array of id strings, as FinishedAllMails builds it, e.g. ["3","7"].
        dict.Add("infors", mailids);
		dict.Add("platform", _platform);
		dict.Add("app", _appname);
        Global.g_MainUI.URLPost(_url + "resolveinfor", dict, "resolveinfor");
    }

    public string GetFriendName(string friendid)
    {
        if (_fbfriendlist.ContainsKey(friendid))
        {
            return _fbfriendlist[friendid].name;
        }
        // Ids not in FriendDic get the fixed text "UnKnow".
        return "UnKnow";
    }

    //清空好友邀请信息
    public void FinishedAllMails()
    {
        List<string> idlist = new List<string>();

        // With mails 3 of type 1 and 7 of type 0, this gives CostTiLi(-1) once and SendMail to
        // mail 7's friendid with type 1; for a guest, SendMail returns silently.
        foreach (var it in _maillist)
        {
            if (it.Value.type == 1)
            {
                Global.g_UserData.CostTiLi(-1);
            }
            else
            {
                SendMail(it.Value.friendid, 1);
            }
            idlist.Add(it.Value.mailid.ToString());
        }

        // Every id is sent, whatever its type or whether its SendMail went out; an empty list
        // still posts "[]".
        DeldMails(Json.Serialize(idlist));

        // The local list is cleared at once, without waiting for the "resolveinfor" reply.
        _maillist.Clear();
    }

    //取得好友关卡信息
    public void GetFriendLevelinfo(string levelid)
    {
        if(i.IsGuest == true) return;

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("account", _accountid);

        string stringlist= GetFriendsList();
        dict.Add("friends", stringlist);
        dict.Add("level", levelid);
        
		dict.Add("platform", _platform);
		dict.Add("app", _appname);

        Global.g_MainUI.URLPost(_url + "getlevels", dict, "getlevels");
    }

    //保存最后一次请求的好友
    public void SaveFriendHelpStatus(string friendid)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("friend", friendid);
        dict.Add("account", _accountid);
		dict.Add("platform", _platform);
		dict.Add("app", _appname);

        Global.g_MainUI.URLPost(_url + "savehelp", dict, "savehelp");
    }

    //取得好友列表
    public string GetFriendsList()
    {
        // Removing spaces also strips them from keys and values: {"a b":1} becomes {"ab":1}.
        string json = Json.Serialize(_friendlist);
        return json.Replace(" ","");
    }

    //求助列表
    public void GetFriendHelpStatus()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();

        string stringlist= GetFriendsList();

        // AccountID reads the same field as _accountid used elsewhere.
        dict.Add("user", AccountID);
        dict.Add("account", stringlist);
		dict.Add("platform", _platform);
		dict.Add("app", _appname);

        Global.g_MainUI.URLPost(_url + "gethelp", dict, "gethelp");
    }

    //签到
    public void GetQianDao()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("account", _accountid);
		dict.Add("platform", _platform);
		dict.Add("app", _appname);
        Global.g_MainUI.URLPost(_url + "qiandao", dict, "qiandao");
    }

    //领取
    public void SendQianDao(int index)
    {
        // Only IsGuest is checked; the log text is just a message.
        if(i.IsGuest == true)
        {
            Global.Log("_userid is null");
            return;
        }
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("account", _accountid);
        dict.Add("ling", index.ToString());
		dict.Add("platform", _platform);
		dict.Add("app", _appname);
        Global.g_MainUI.URLPost(_url + "lingqu", dict, "lingqu");
    }

    //赠送体力
    public void sendlife(string friendid)
    {
        if(i.IsGuest == true)
        {
            Global.Log("_accountid is null");
            return;
        }
        Dictionary<string, string> dict = new Dictionary<string, string>();
        // Unlike the other social-server requests, no platform or app field is sent.
        dict.Add("account", _accountid);
        dict.Add("friend", friendid);
        Global.g_MainUI.URLPost(_url + "sendlife", dict, "sendlife");
    }

    /// <summary>
    /// Returns the first friend whose nlevel matches, or null when none does; AddFriend leaves
    /// nlevel at 0, so nLevel 0 matches any entry whose nlevel was never set.
    /// </summary>
    public CFriendItemData GetLevelFriendData(int nLevel)
    {
        foreach (var it in GameNetManger.i.FriendDic)
        {
            if (it.Value.nlevel == nLevel)
            {
                return it.Value;
            }
        }
        return null;
    }
}
