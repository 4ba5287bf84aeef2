using System;
using GameServer;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class SocialTests
{
    ITestOutputHelper o;
    public SocialTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Dbg()
    {
        TestSupport.StartGame();
        Engine.Run(3f);
        TestSupport.Do("tap Loading/BtnGuest OnBtnEnterGame", "wait 3");
        GameObject b = Program.Find("Main/Button_tili_add");
        UIButton ub = b.GetComponent<UIButton>();
        o.WriteLine("active " + b.activeInHierarchy + " en " + ub.enabled + " isEn " + ub.isEnabled);
        for (Transform t = b.transform; t != null; t = t.parent) o.WriteLine(t.name + " " + t.gameObject.activeSelf);
    }
}
