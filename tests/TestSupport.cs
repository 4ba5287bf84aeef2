using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh save folder and empty game singletons for each test: the game keeps its state in statics.
/// </summary>
static class TestSupport
{
    public static string FreshSave()
    {
        string dir = Path.Combine(Path.GetTempPath(), "hexsave-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Engine.Reset();
        CGameConfig.LogoutGC();
        CMapDataManger.LogoutGC();
        CShopManger.LogoutGC();
        GameNetManger.LogoutGC();
        return dir;
    }

    public static string Resource(string name)
    {
        return File.ReadAllText(Path.Combine(Engine.ResourcesRoot, name));
    }
}
