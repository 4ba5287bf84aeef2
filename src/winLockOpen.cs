/*
 * Confirms that a locked level is opened: Start labels the buttons and slides six dialog parts in
 * with staggered delays, and InitLevelData stores the level and writes the description. The
 * confirm button hides the panel, opens that level's lock and refreshes the map view 1.5 s later.
 */
using UnityEngine;
using System.Collections;

public class winLockOpen : winBase {

	// Use this for initialization
	public GameMainUI _Main;

	public GameObject _Title;
	public GameObject _Des;
	CLevelItemData _ItemData;
    /// <summary>
    /// Uses the same 960-unit slide as the other lock dialogs, with MidBack1 and Btn_OK instead of
    /// BigBack and the buy and tips buttons; Btn_OK starts last, after 0.4 s.
    /// </summary>
    private void WindowAniItemGet()
    {
        GameObject BackPanle = GameObject.Find("MidBack1");
        Vector3 SourcePosi = BackPanle.transform.localPosition;
        Vector3 NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.5f, 0f, "easeInOutBack");

        BackPanle = GameObject.Find("Lab_shuoming");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.5f, 0.2f, "easeInOutBack");

        BackPanle = GameObject.Find("Lab_title");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.5f, 0.1f, "easeInOutBack");

        BackPanle = GameObject.Find("Spr_Lock");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.4f, 0.2f, "easeInOutBack");

        BackPanle = GameObject.Find("Btn_Close");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.3f, 0.3f, "easeInOutBack");
        BackPanle = GameObject.Find("Btn_OK");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.3f, 0.4f, "easeInOutBack");

        // _winStart is set here, so ShowWindows counts the window as started once the moves are
        // registered.
        _winStart = true;
    }

    public override void ShowWindows()
    {
        if (this.gameObject.activeSelf)

            return;

        this.gameObject.SetActive(true);

        // Until Start has run, the base display waits 0.1 s in IShowWindow.
        if (!_winStart)
        {
            StartCoroutine(IShowWindow());
            return;
        }

        base.ShowWindows();
        SetAudioEffect();
    }

    public IEnumerator IShowWindow()
    {
        yield return new WaitForSeconds(0.1f);

        base.ShowWindows();
        SetAudioEffect();
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so both buttons have to be active when this runs.
    /// </summary>
    public void SetAudioEffect()
    {
        GameObject curObj = GameObject.Find("Btn_Close");
        curObj.GetComponent <UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

        curObj = GameObject.Find("Btn_OK");
        curObj.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
    }

    void Start () {
		_Main = transform.parent.gameObject.GetComponent<GameMainUI> ();  

		_Title.GetComponent<UILabel>().text = "限制关卡";
        GameObject.Find("Btn_OK").GetComponentInChildren<UILabel>().text = "开启";

        WindowAniItemGet();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Has to run before OnBtnClick2, which reads _ItemData.levelid.
	/// </summary>
	public void InitLevelData(CLevelItemData ItemData)
	{
		_ItemData = ItemData;
		_Des.GetComponent<UILabel> ().text = "好极了，你已经成功开启了限制关卡";
	}

    public void OnBtnClick1()
    {
        //返回管卡界面
        Debug.Log("OnBtnClick1");
        _Main.HideWinPanel("LockOpen");
    }

    public void OnBtnClick2()
    {
        //打开限制管卡
        Debug.Log("开启指定管卡");
        _Main.HideWinPanel("LockOpen");
        
                // Unlike the LockFailed buy button, this neither checks nor spends money and
                // leaves levelid unchanged.
                Global.g_UserData.GetUserLevelData(_ItemData.levelid).OpenLock();
        // The map refresh runs 1.5 s after the panel is hidden; _ItemData is still held, so the
        // level id is there when it runs.
        StartCoroutine(UpdateMapLevelInfo());
    }
    public IEnumerator UpdateMapLevelInfo()
    {
        yield return new WaitForSeconds(1.5f);

        _Main.GetMapScrollView().UpdateLevelInfo(_ItemData.levelid);

    }
    public void OnBtnClick3()
    {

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
}
