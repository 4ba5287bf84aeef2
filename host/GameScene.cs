// The game's Unity scene, built in code: the scene roots and the scripts on them.
using UnityEngine;

public static class GameScene
{
    public static GameObject UIRoot;
    public static GameObject GameCamera;
    public static GameObject LogLoading;

    // All roots exist before any script wakes, as when Unity loads the scene; GameManager wakes
    // before GameMainUI, whose Start asks it for the windows.
    public static void Build()
    {
        UIRoot = new GameObject("UI Root");
        GameCamera = new GameObject("____GameCamera____");
        LogLoading = new GameObject("winLogLoading");

        UIRoot.AddComponent<UIRoot>();
        UIRoot.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("audio/menubk", typeof(AudioClip)); // the menu music, blank
        UIRoot.AddComponent<GameManager>();
        UIRoot.AddComponent<GameMainUI>();
        UIRoot.AddComponent<GameShare>();
        GameCamera.AddComponent<LineDraw>();
        LogLoading.AddComponent<winLogLoading>();
    }
}
