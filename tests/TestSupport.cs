using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh save folder and empty game singletons for each test: the game keeps its state in statics.
/// </summary>
static class TestSupport
{
    public static string FreshSave(string dir = null)
    {
        dir = dir ?? Path.Combine(Path.GetTempPath(), "hexsave-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        // No test calls the code's fixed server address: without a server of its own, a closed local port.
        if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9/");
        Engine.Reset();
        CGameConfig.LogoutGC();
        CMapDataManger.LogoutGC();
        CShopManger.LogoutGC();
        GameNetManger.LogoutGC();
        return dir;
    }

    /// <summary>The host's scene on a fresh (or the given) save folder, after its first frame.</summary>
    public static string StartGame(string dir = null)
    {
        dir = FreshSave(dir);
        GameScene.Build();
        Engine.Frame();
        return dir;
    }

    /// <summary>Runs host commands, e.g. "tap Loading/BtnGuest".</summary>
    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Program.Do(line);
    }

    /// <summary>A guest who has reached level id before opens it (as its map marker does), ticks the given
    /// StartGame boosters and starts it; with begin, the goal pop-up is tapped away and play begins.</summary>
    public static HLHexagonMap Play(int id, bool begin = true, params string[] boosters)
    {
        StartGame();
        Do("tap Loading/BtnGuest", "wait 2");
        Global.g_UserData.levelid = id - 1;
        Global.g_MainUI.On_GuanQiaClick(CMapDataManger.i.GetSysLevelItem(id));
        Do("wait 1");
        Do(boosters.Select(b => "tap StartGame/" + b).ToArray());
        Do("tap StartGame/Btn_Start", "wait 3");
        if (begin)
            Do("tap BattleTarget", "wait 1");
        return Global.g_LevelManger.GetGameMapClass();
    }

    public static GameObject Window(string name)
    {
        return GameScene.UIRoot.transform.FindChild(name).gameObject;
    }

    /// <summary>Runs the game a second at a time, up to a minute, until the window is shown.</summary>
    public static void WaitFor(string window)
    {
        for (int i = 0; i < 60 && !Window(window).activeSelf; i++)
            Do("wait 1");
    }

    /// <summary>Waits for a won level's Win window and closes it once its buttons answer (its stars shown).</summary>
    public static void CloseWin()
    {
        WaitFor("Win");
        for (int i = 0; i < 10 && Window("Win").activeSelf; i++)
            Do("wait 1", "tap Win/Btn_Close", "wait 1");
    }

    public static string Resource(string name)
    {
        return File.ReadAllText(Path.Combine(Engine.ResourcesRoot, name));
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>What the game prints while the action runs.</summary>
    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
