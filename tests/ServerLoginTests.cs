/*
 * Runs the game's login and daily check-in against a game server started inside the test process.
 * The server's address reaches the game through the GAME_SERVER_URL environment variable. xUnit
 * builds a fresh ServerLoginTests for each test, so each test gets its own running server, and
 * Dispose stops it and clears the variable. Login starts the game on a save folder and returns
 * that folder, so calling it again with the folder restarts the game on the same save.
 */
using System;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Server login and the daily check-in through the game's own code, against the game server
/// stand-in started in this process.
/// </summary>
public class ServerLoginTests : IDisposable
{
    /// <summary>
    /// Started with 0, and addressed afterwards only through server.Url.
    /// </summary>
    Server server = Server.Start(0);

    public void Dispose()
    {
        server.Stop();
        // Cleared so a later game start in this process does not pick up this test's server
        // address.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
    }

    // The host's scene pointed at the url, then the login tap wired to Loading.OnBtnFacebook.
    static string Login(string url, string dir = null)
    {
        // Set before StartGame, so the starting game sees it.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
        dir = TestSupport.StartGame(dir);
        // The game gets 3 s before the BtnStart tap and 3 s after it, before the caller checks the
        // result.
        Engine.Run(3f);
        TestSupport.Do("tap Loading/BtnStart", "wait 3");
        return dir;
    }

    [Fact]
    public void LoginEntersMainAsAPlayerAndOpensTheCheckInAndTheIdSurvivesARestart()
    {
        string dir = Login(server.Url);
        // A non-guest login leaves Main shown, Loading hidden and the check-in window open.
        Assert.False(GameNetManger.i.IsGuest);
        Assert.True(TestSupport.Window("Main").activeSelf);
        Assert.False(TestSupport.Window("Loading").activeSelf);
        Assert.NotNull(Global.g_MainUI._qiandao);
        string id = GameNetManger.i.UserID_Jalvabex;
        // A non-empty id marks a server account; logging in again from the same save folder must
        // bring back the same id.
        Assert.NotEqual("", id);

        Login(server.Url, dir);
        Assert.Equal(id, GameNetManger.i.UserID_Jalvabex);
    }

    [Fact]
    public void LoginWithTheServerStoppedEntersAsAGuest()
    {
        // A server started and stopped at once gives a url with nothing answering, so login falls
        // back to guest and no check-in window opens.
        Server down = Server.Start(0);
        down.Stop();
        Login(down.Url);
        Assert.True(GameNetManger.i.IsGuest);
        Assert.True(TestSupport.Window("Main").activeSelf);
        Assert.Null(Global.g_MainUI._qiandao);
    }

    [Fact]
    public void CheckInGrantsTheDaysRewardAndIsNotOfferedAgainThatDay()
    {
        string dir = Login(server.Url);
        int money = Global.g_UserData.GetTotalMoney();
        TestSupport.Do("tap Qiandao/Btn_Qiandao", "wait 1");
        // Checking in adds 10 to the total, and IsQd and QdAward both read 1 afterwards.
        Assert.Equal(money + 10, Global.g_UserData.GetTotalMoney());
        Assert.Equal(1, GameNetManger.i.IsQd);
        Assert.Equal(1, GameNetManger.i.QdAward);
        GameObject tips = GameObject.Find("Qiandao_Tips(Clone)");
        Assert.Equal("获得10金砖", tips.transform.FindChild("Lab_Jiangli").GetComponent<UILabel>().text);
        TestSupport.Do("tap Qiandao_Tips", "wait 1");
        // Destroyed objects compare equal to null in Unity, so this confirms the tips window was
        // removed, not just hidden.
        Assert.True(tips == null);

        TestSupport.Do("tap Qiandao/Btn_Help", "wait 1");
        GameObject help = GameObject.Find("Qiandao_Help(Clone)");
        Assert.NotNull(help);
        TestSupport.Do("tap Qiandao_Help/qdh_Close", "tap Qiandao/Btn_Close", "wait 1");
        Assert.True(help == null);
        // Closing the help and then the check-in window clears _qiandao.
        Assert.Null(Global.g_MainUI._qiandao);

        // Same folder, same day: the check-in is not offered again and the 10 coins are not
        // granted a second time.
        Login(server.Url, dir);
        Assert.Null(Global.g_MainUI._qiandao);
        Assert.Equal(money + 10, Global.g_UserData.GetTotalMoney());
    }
}
