/*
 * Shows help for a locked level and keeps the level it was given only so OnBtnClick1 can reopen
 * LockFailed with it.
 */
using UnityEngine;

public class winLockHelp : winBase {

	// Use this for initialization
	public GameMainUI _Main;

	public GameObject _Title;
	public GameObject _Des;

	CLevelItemData _ItemData;

	void Start () {
		_Main = transform.parent.gameObject.GetComponent<GameMainUI> ();  

		_Title.GetComponent<UILabel>().text = "限制关卡";
        GameObject.Find("Btn_OK").GetComponentInChildren<UILabel>().text = "确定";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InitLevelData(CLevelItemData ItemData)
	{
		_ItemData = ItemData;
	}

    public void OnBtnClick1()
    {
        //返回管卡界面
        Debug.Log("OnBtnClick1");

		_Main.HideWinPanel ("LockHelp");

		_Main.ShowWinPanel ("LockFailed");

		// Hands the level back so LockFailed rewrites its text.
		_Main.GetwinLockFailed ().InitLevelData (_ItemData);

	}

    public void OnBtnClick2()
    {
       
    }
}
