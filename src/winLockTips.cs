/*
 * Tells the player how many stars a locked level still needs and slides the dialog in like the
 * other lock dialogs. Both buttons close it and reopen LockFailed with the stored level. Unlike
 * its sibling dialogs, its ShowWindows leaves button sounds alone.
 */
using UnityEngine;
using System.Collections;

public class winLockTips : winBase {

	// Use this for initialization
	public GameMainUI _Main;

	public GameObject _Title;
	public GameObject _Des;
	CLevelItemData _ItemData;

    private void WindowAniItemGet()
    {
        // These paths start with LockTip/, so each Find looks for the name under that object,
        // although other dialogs use the same child names.
        GameObject BackPanle = GameObject.Find("LockTip/MidBack1");
        Vector3 SourcePosi = BackPanle.transform.localPosition;
        Vector3 NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.5f, 0f, "easeInOutBack");

        BackPanle = GameObject.Find("LockTip/Lab_shuoming");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.5f, 0.2f, "easeInOutBack");

        BackPanle = GameObject.Find("LockTip/Lab_title");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.5f, 0.1f, "easeInOutBack");

        BackPanle = GameObject.Find("LockTip/Spr_Lock");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.4f, 0.2f, "easeInOutBack");

        BackPanle = GameObject.Find("LockTip/Btn_Close");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.3f, 0.3f, "easeInOutBack");
        BackPanle = GameObject.Find("LockTip/Btn_OK");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.3f, 0.4f, "easeInOutBack");

        // _winStart is set only after the moves are registered, so until then ShowWindows defers
        // the base display.
        _winStart = true;
    }

    void Start () {
		_Main = transform.parent.gameObject.GetComponent<GameMainUI> ();  

		_Title.GetComponent<UILabel>().text = "限制关卡";
        GameObject.Find("Btn_OK").GetComponentInChildren<UILabel>().text = "确定";

        WindowAniItemGet();

	}
	
	// Update is called once per frame
	void Update () {
	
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
    }

    public IEnumerator IShowWindow()
    {
        yield return new WaitForSeconds(0.1f);

        base.ShowWindows();
    }

    public void InitLevelData(CLevelItemData ItemData)
	{
		_ItemData = ItemData;
		// Needed stars equal levelStepOrTime minus the user's total stars; 30 required with 12
		// earned shows 18.
		int needstar = ItemData.levelStepOrTime - Global.g_UserData.GetUserGetAllStarNum();
		string Desc = string.Format("你还需要 {0} 个小星星才能开启限制关卡",needstar);
		_Des.GetComponent<UILabel> ().text = Desc;
	}

    public void OnBtnClick1()
    {
        //返回管卡界面
        Debug.Log("OnBtnClick1");

		_Main.HideWinPanel ("LockTip");

		_Main.ShowWinPanel ("LockFailed");

		// LockFailed rewrites its own description from the same level data.
		_Main.GetwinLockFailed ().InitLevelData (_ItemData);
    }
    public void OnBtnClick2()
    {
		Debug.Log("OnBtnClick1");

		_Main.HideWinPanel ("LockTip");
		
		_Main.ShowWinPanel ("LockFailed");
		
		// This does the same as OnBtnClick1, so either button returns to LockFailed.
		_Main.GetwinLockFailed ().InitLevelData (_ItemData);
	}
}
