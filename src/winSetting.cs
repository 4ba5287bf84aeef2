/*
 * A settings panel with four toggles that keeps the music and sound-effect toggles in step with
 * Global.g_UserData and saves user data after every toggle click. Awake routes each child UIToggle
 * to ButtonClick. Start finds the parent GameMainUI, labels the toggles and runs the slide-in
 * setup, which sets _winStart. ShowWindows activates the panel, then copies the saved flags into
 * the toggles and refreshes click sounds; if Start has not run yet, it defers this work through
 * IShowWindow. Other buttons switch to the help panel, close the panel or quit the application.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
   
public class winSetting : winBase {
	public GameMainUI _Main;
	
	public GameObject _Title;
	public GameObject _ExitGame;
	private UIToggle [] toggles;
	
    public winSetting(){
		
	}

    static Dictionary<string, int> df = new Dictionary<string, int>() { };


    private void Awake()
    {

        // This runs in Awake, so the listeners exist before any click can arrive; toggles are
        // later told apart by their GameObject name.
        toggles = GetComponentsInChildren<UIToggle>();
        foreach (UIToggle toggle in toggles)
        {
            toggle.gameObject.AddComponent<UIEventListener>();
            UIEventListener.Get(toggle.gameObject).onClick = ButtonClick;
        }
    }

    private void ButtonClick(GameObject obj)
    {
        switch (obj.name)
        {
            case "Btn_CheckBox1":
                // Music stores the new toggle state, then reapplies background audio and refreshes
                // the main window's button sounds.
                Global.g_UserData.BgAudio = obj.GetComponent<UIToggle>().value;
                Global.g_MainUI.SetBgAudio();
                Global.g_MainUI.GetwinMain().SetAudioEffect();
                break;
            case "Btn_CheckBox2":
                Global.g_UserData.AudioEffect = obj.GetComponent<UIToggle>().value;
                // Sound effects mute this panel's and the main window's buttons here; other panels
                // pick up the flag when they next run their own SetAudioEffect.
                SetAudioEffect();
                Global.g_MainUI.GetwinMain().SetAudioEffect();
                break;
            case "Btn_CheckBox3":
                // The push and network toggles only log their new value; nothing in user data is
                // set for them.
                Global.Log(obj.GetComponent<UIToggle>().value.ToString());
                break;
            case "Btn_CheckBox4":
                Global.Log(obj.GetComponent<UIToggle>().value.ToString());
                break;
        }
        // This is reached for every click, including names with no case, so each change is
        // persisted at once.
        Global.g_UserData.SaveData();
    }

    void WindowAniItemGet()
    {
        // Each element gets a target 960 units above its current local position, with the same x
        // and z and the same easing name. Only the two float arguments differ per element: the
        // background uses 0.5f and 0f, while the close button uses 0.3f and 0.7f.
        GameObject MainBack = GameObject.Find("BigBack");
        Vector3 Pos = MainBack.transform.localPosition;
        Vector3 DescPos = new Vector3(MainBack.transform.localPosition.x, MainBack.transform.localPosition.y + 960, MainBack.transform.localPosition.z);
        AddMoveObj(MainBack, Pos, DescPos, 0.5f, 0f, "easeInOutBack");

        GameObject winExTitels = GameObject.Find("Lab_title");
        Pos = winExTitels.transform.localPosition;
        DescPos = new Vector3(winExTitels.transform.localPosition.x, winExTitels.transform.localPosition.y + 960, winExTitels.transform.localPosition.z);
        AddMoveObj(winExTitels, Pos, DescPos, 0.5f, 0.2f, "easeInOutBack");


        GameObject checkboxMusic = GameObject.Find("Btn_CheckBox1");
        Pos = checkboxMusic.transform.localPosition;
        DescPos = new Vector3(checkboxMusic.transform.localPosition.x, checkboxMusic.transform.localPosition.y + 960, checkboxMusic.transform.localPosition.z);
        AddMoveObj(checkboxMusic, Pos, DescPos, 0.3f, 0.5f, "easeInOutBack");


        GameObject checkbox = GameObject.Find("Btn_CheckBox2");
        Pos = checkbox.transform.localPosition;
        DescPos = new Vector3(checkbox.transform.localPosition.x, checkbox.transform.localPosition.y + 960, checkbox.transform.localPosition.z);
        AddMoveObj(checkbox, Pos, DescPos, 0.3f, 0.45f, "easeInOutBack");


        checkbox = GameObject.Find("Btn_CheckBox3");
        Pos = checkbox.transform.localPosition;
        DescPos = new Vector3(checkbox.transform.localPosition.x, checkbox.transform.localPosition.y + 960, checkbox.transform.localPosition.z);
        AddMoveObj(checkbox, Pos, DescPos, 0.5f, 0.45f, "easeInOutBack");

        checkbox = GameObject.Find("Btn_CheckBox4");
        Pos = checkbox.transform.localPosition;
        DescPos = new Vector3(checkbox.transform.localPosition.x, checkbox.transform.localPosition.y + 960, checkbox.transform.localPosition.z);
        AddMoveObj(checkbox, Pos, DescPos, 0.3f, 0.6f, "easeInOutBack");

        GameObject objBtnClose = GameObject.Find("Btn_Close");
        Pos = objBtnClose.transform.localPosition;
        DescPos = new Vector3(objBtnClose.transform.localPosition.x, objBtnClose.transform.localPosition.y + 960, objBtnClose.transform.localPosition.z);
        AddMoveObj(objBtnClose, Pos, DescPos, 0.3f, 0.7f, "easeInOutBack");

        _winStart = true;
    }

    void Start () {
        // The panel must sit directly under the GameMainUI object; this overwrites any _Main set
        // in the Inspector.
        _Main = transform.parent.gameObject.GetComponent<GameMainUI>();

        _Title.GetComponent<UILabel>().text = "游戏设置"; ;

        WindowAniItemGet();
        GameObject sysset = GameObject.Find("Btn_CheckBox1");
        sysset.GetComponentInChildren<UILabel>().text = "音乐";

        sysset = GameObject.Find("Btn_CheckBox2");
        sysset.GetComponentInChildren<UILabel>().text = "音效";

        sysset = GameObject.Find("Btn_CheckBox3");
        sysset.GetComponentInChildren<UILabel>().text = "推送";

        sysset = GameObject.Find("Btn_CheckBox4");
        sysset.GetComponentInChildren<UILabel>().text = "联网";

        _winStart = true;
    }


    
    void Update () {
	
	}
    
    public void OnBtnClick1()
    {
        _Main.HideWinPanel("Setting");
        _Main.ShowWinPanel("Help");
    }

    public void OnBtnClick2()
    {
        // UIButton.current is the button raising this click, so this handler must be called from
        // an NGUI button event.
        Global.Log("Click:" + UIButton.current.name);
        _Main.HideWinPanel("Setting");
    }

    public override void ShowWindows()
    {
        // A repeated call while the panel is visible does nothing, so toggles are not reset to the
        // saved values while in use.
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);
        // GameObject.Find only sees active objects, so the panel is activated first. Before Start
        // has run, the sync waits in IShowWindow.
        if (!_winStart)
        {
            StartCoroutine(IShowWindow());
            return;
        }

        base.ShowWindows();
        GameObject checkboxBgAudio = GameObject.Find("Btn_CheckBox1");
        checkboxBgAudio.GetComponent<UIToggle>().value = Global.g_UserData.BgAudio;

        checkboxBgAudio = GameObject.Find("Btn_CheckBox2");
        checkboxBgAudio.GetComponent<UIToggle>().value = Global.g_UserData.AudioEffect;

        SetAudioEffect();
    }
    
    /// <summary>
    /// This waits 0.1 seconds, giving Start time to run, then does the same work as the direct path
    /// in ShowWindows.
    /// </summary>
    public IEnumerator IShowWindow()
    {
        yield return new WaitForSeconds(0.1f);
        base.ShowWindows();
        GameObject checkboxBgAudio = GameObject.Find("Btn_CheckBox1");
        checkboxBgAudio.GetComponent<UIToggle>().value = Global.g_UserData.BgAudio;

        checkboxBgAudio = GameObject.Find("Btn_CheckBox2");
        checkboxBgAudio.GetComponent<UIToggle>().value = Global.g_UserData.AudioEffect;

        SetAudioEffect();
    }

    /// <summary>
    /// Each button's UIPlaySound is enabled only when sound effects are on, so with effects off the
    /// four toggles and the close button click silently. All five are looked up by scene-wide name.
    /// </summary>
    public void SetAudioEffect()
    {
        GameObject btn = GameObject.Find("Btn_CheckBox1");
        btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;


        btn = GameObject.Find("Btn_CheckBox2");
        btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

        btn = GameObject.Find("Btn_CheckBox3");
        btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

        btn = GameObject.Find("Btn_CheckBox4");
        btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

        btn = GameObject.Find("Btn_Close");
        btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
    }

    public void OnBtnClick3()
    {
        // This ends the running application; in the editor Application.Quit has no effect.
        Application.Quit();
    }

    public void OnBtnClick4()
    {
    }

    public void OnBtnClick5()
    {
    }

    public void OnBtnClick6()
    {
    }

    public void OnBtnClick7()
    {
    }
    
    public void OnBtnCheck()
    {
    }
}
