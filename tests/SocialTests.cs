/*
 * Tests the friend and mail features end to end against a local server. Each test signs users in
 * over HTTP, which stores each user's raw reply, and then runs the game as one user with Play,
 * which passes the token and user info to the UI root and taps into the login. SignIn must run for
 * an id before Play uses that id, because Play reads users[id]. Each Play resets the game's
 * statics through TestSupport.StartGame, but the server keeps its data for the whole test, so mail
 * one player sends is seen when another player logs in. Results are checked both in game state and
 * in the server's own mail store through ServerMail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Friends and mail through the game's own code: players sign in at the server stand-in's sign-in
/// side (as the native SDK would), their games get I2UToken / I2UUserInfo and log in, then use the
/// Friend and Mail windows against the same server.
/// </summary>
public class SocialTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own server, and Dispose
    /// stops it.
    /// </summary>
    Server server = Server.Start(0);
    /// <summary>
    /// Maps a user id to that user's raw sign-in reply, and signing the same id in again overwrites
    /// it.
    /// </summary>
    Dictionary<string, string> users = new Dictionary<string, string>();

    public void Dispose()
    {
        server.Stop();
        // Clearing the variable lets a later test's FreshSave fall back to its closed local port
        // instead of this stopped server.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
    }

    static string Http(string url)
    {
        // Blocks on the task through Result, so a failed request surfaces as an exception inside
        // the test.
        using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
            return http.GetStringAsync(url).Result;
    }

    // The sign-in side: the user's answer (token and user info) from the provider stand-in.
    void SignIn(string id, string name)
    {
        users[id] = Http(server.Url + "signin?id=" + id + "&name=" + name);
    }

    // The game on its own save folder: the sign-in callbacks, then the server login (or the guest entry).
    string Play(string id, string dir = null, bool guest = false)
    {
        // This must be set before StartGame, because FreshSave fills in its default address only
        // when the variable is null.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        // A null dir gives a fresh save folder, and passing back a returned dir reloads that save,
        // as the restart test does.
        dir = TestSupport.StartGame(dir);
        Engine.Run(3f);
        // Throws KeyNotFoundException for an id that was never signed in. The whole reply is also
        // sent as the user info.
        string token = ((Dictionary<string, object>)MiniJSON.Json.Deserialize(users[id]))["access_token"].ToString();
        // The guest entry still receives both sign-in messages and only taps a different login
        // button.
        TestSupport.Do("send \"UI Root\" I2UToken " + token, "send \"UI Root\" I2UUserInfo " + users[id], "wait 1",
            guest ? "tap Loading/BtnGuest" : "tap Loading/BtnStart", "wait 3");
        return dir;
    }

    // BuyTiLi (open below full stamina) and its friend list.
    static void OpenFriends()
    {
        // Dropping stamina below full makes the add button open BuyTiLi, which holds the friend
        // button.
        Global.g_UserData.CostTiLi(1);
        TestSupport.Do("tap Main/Button_tili_add", "wait 1", "tap BuyTiLi/Btn_Friend", "wait 1");
    }

    static Transform Row(string id)
    {
        // Rows are named by friend id, so this returns null for a friend with no row.
        return TestSupport.Window("Friend").transform.FindChild("FriendSView/FriendGrid/" + id);
    }

    static string[] MailTexts()
    {
        Transform grid = TestSupport.Window("Mail").transform.FindChild("MailSView/MailGrid");
        // Reads the first label of each row in child order, so callers sort the result before
        // comparing.
        return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponentInChildren<UILabel>().text).ToArray();
    }

    // The server's mail for an account, as "type from" strings.
    string[] ServerMail(string account)
    {
        Dictionary<string, object> reply = (Dictionary<string, object>)MiniJSON.Json.Deserialize(Http(server.Url + "getinfors?account=" + account));
        // An ask from 1002 reads "0 1002" and a send reads "1 1002". Sorting keeps the server's
        // order out of the comparison.
        return ((List<object>)reply["data"]).Cast<Dictionary<string, object>>().Select(m => m["type"] + " " + m["friendid"]).OrderBy(s => s).ToArray();
    }

    /// <summary>
    /// Bob's FriendDic holds both Ann and his own entry, but his window lists only Ann, so the grid
    /// has one row.
    /// </summary>
    [Fact]
    public void FriendListReplyFillsFriendDicWithPicturesAndTheFriendWindowHasARowPerFriend()
    {
        SignIn("1001", "Ann");
        SignIn("1002", "Bob");
        Play("1002");
        Dictionary<string, CFriendItemData> f = GameNetManger.i.FriendDic;
        Assert.Equal(new[] { "1001", "1002" }, f.Keys.OrderBy(k => k).ToArray());
        Assert.Equal("Ann", f["1001"].name);
        Assert.True(f["1001"].installed);
        Assert.Equal(server.Url + "picture?id=1001", f["1001"].picurl);
        Assert.NotNull(f["1001"].mPicture);
        Assert.NotNull(f["1002"].mPicture);

        OpenFriends();
        Transform grid = TestSupport.Window("Friend").transform.FindChild("FriendSView/FriendGrid");
        Assert.Equal(1, grid.childCount);
        Assert.Equal("Ann", Row("1001").FindChild("Name").GetComponent<UILabel>().text);
        Assert.Same(f["1001"].mPicture, Row("1001").FindChild("Head").GetComponent<UITexture>().mainTexture);
    }

    [Fact]
    public void AskAndSendGoOutOnceAndAreRefusedTheSecondTime()
    {
        SignIn("1001", "Ann");
        SignIn("1002", "Bob");
        string dir = Play("1002");
        OpenFriends();
        // #0 is the ask button and #1 the send button, stored on the server as types 0 and 1.
        string ask = "tap Friend/FriendSView/FriendGrid/1001/1001#0", send = "tap Friend/FriendSView/FriendGrid/1001/1001#1";
        // Each button is tapped twice, yet the server holds one mail of each type.
        TestSupport.Do(ask, "wait 0.5", ask, send, "wait 0.5", send, "wait 0.5");
        Assert.Equal(new[] { "0 1002", "1 1002" }, ServerMail("1001"));
        Assert.False(Program.Find("Friend/FriendSView/FriendGrid/1001/1001#0").GetComponent<UIButton>().isEnabled);
        Assert.False(Program.Find("Friend/FriendSView/FriendGrid/1001/1001#1").GetComponent<UIButton>().isEnabled);

        // The same day after a restart the buttons are open again, but the server refuses a second mail.
        Play("1002", dir);
        OpenFriends();
        TestSupport.Do(ask, send, "wait 0.5");
        Assert.Equal(new[] { "0 1002", "1 1002" }, ServerMail("1001"));
    }

    /// <summary>
    /// Two sends add one stamina each to what is left after CostTiLi(3), giving 4, and answering
    /// the ask leaves a send, "1 1001", in Bob's mail.
    /// </summary>
    [Fact]
    public void MailReplyListsEachMailAndAcceptAllGivesStaminaAnswersAsksAndEmptiesTheList()
    {
        SignIn("1001", "Ann");
        SignIn("1002", "Bob");
        SignIn("1003", "Cid");
        Play("1002");
        OpenFriends();
        TestSupport.Do("tap Friend/FriendSView/FriendGrid/1001/1001#0", "tap Friend/FriendSView/FriendGrid/1001/1001#1", "wait 0.5");
        Play("1003");
        OpenFriends();
        TestSupport.Do("tap Friend/FriendSView/FriendGrid/1001/1001#1", "wait 0.5");

        Play("1001");
        Global.g_UserData.CostTiLi(3);
        TestSupport.Do("tap Main/Button_openmail", "wait 1");
        Assert.Equal(3, GameNetManger.i.MailDic.Count);
        Assert.Equal(new[] { "Friend Bob ask life for you", "Friend Bob send you 1 life", "Friend Cid send you 1 life" }, MailTexts().OrderBy(s => s).ToArray());
        Assert.True(Program.Find("Mail/ClearAll").GetComponent<UIButton>().isEnabled);

        TestSupport.Do("tap Mail/ClearAll", "wait 1");
        Assert.Equal(4, Global.g_UserData.TiLi);
        Assert.Empty(GameNetManger.i.MailDic);
        Assert.Empty(MailTexts());
        Assert.Empty(ServerMail("1001"));
        Assert.Equal(new[] { "1 1001" }, ServerMail("1002"));
    }

    /// <summary>
    /// Ann's earlier send to 1003 is on the server, yet the guest's mail list stays empty.
    /// </summary>
    [Fact]
    public void AGuestSendsNothingAndItsMailListStaysEmptyWithAcceptAllDisabled()
    {
        SignIn("1001", "Ann");
        SignIn("1003", "Cid");
        Play("1001");
        OpenFriends();
        TestSupport.Do("tap Friend/FriendSView/FriendGrid/1003/1003#1", "wait 0.5");
        Assert.Equal(new[] { "1 1001" }, ServerMail("1003"));

        Play("1003", null, true);
        Assert.True(GameNetManger.i.IsGuest);
        OpenFriends();
        TestSupport.Do("tap Friend/FriendSView/FriendGrid/1001/1001#0", "tap Friend/FriendSView/FriendGrid/1001/1001#1", "wait 0.5");
        Assert.Empty(ServerMail("1001"));

        // Both open windows are closed before the main mail button is tapped.
        TestSupport.Do("tap Friend/FBtn_Close", "tap BuyTiLi/Btn_Close", "wait 2", "tap Main/Button_openmail", "wait 1");
        Assert.Empty(GameNetManger.i.MailDic);
        Assert.Empty(MailTexts());
        Assert.False(Program.Find("Mail/ClearAll").GetComponent<UIButton>().isEnabled);
    }
}
