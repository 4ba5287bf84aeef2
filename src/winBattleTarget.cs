/*
 * Shows the level-goal popup: it slides in, shows half the selected level's gold as the target,
 * and on click hides itself and resumes play. ShowWindowsAni refreshes the text before tweening
 * each registered item into place, and EnableBtn gates the click handler through isHide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class winBattleTarget : winBase
{
	public GameMainUI _Main;

	public GameObject _Dst2;

	private bool isHide = false;

	/// <summary>
	/// Two elements rise 960 units after delays of 0.6 and 0.7 seconds.
	/// </summary>
	void WindowAniItemGet()
	{
		GameObject backGround = GameObject.Find("Littleback");
		Vector3 vPos1 = backGround.transform.localPosition;
		Vector3 vPos2 = new Vector3(backGround.transform.localPosition.x, backGround.transform.localPosition.y + 960.0f, backGround.transform.localPosition.z);
		AddMoveObj(backGround, vPos1, vPos2, 0.4f, 0.6f, "easeInOutBack");


		backGround = GameObject.Find("DST_Money");
		vPos1 = backGround.transform.localPosition;
		vPos2 = new Vector3(backGround.transform.localPosition.x, backGround.transform.localPosition.y + 960.0f, backGround.transform.localPosition.z);
		AddMoveObj(backGround, vPos1, vPos2, 0.4f, 0.7f, "easeInOutBack");
		
		
		_winStart = true;
	}

	void Start()
	{
		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();

		WindowAniItemGet();
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public override void ShowWindows()
	{
		if (gameObject.activeSelf)
		{
			return;
		}
		
		gameObject.SetActive(true);

		if (_winStart == false)
		{
			StartCoroutine(IShowWindow());
		}
		else
		{
			base.ShowWindows();
		}
	}

	public IEnumerator IShowWindow()
	{
		yield return new WaitForSeconds(0.1f);
		base.ShowWindows();
	}

	/// <summary>
	/// Resets the completion count, then tweens every _ObjList entry with iTween. Each completion
	/// calls OnShowMoveComplete on this object, passing its entry.
	/// </summary>
	public override void ShowWindowsAni()
	{
		Global.Log("ShowWindowsAni");
		_CurFinishedObjNum = 0;


		InitData();

		for (int i = 0; i < _ObjList.Count; ++i)
		{
			Hashtable args = iTween.Hash("islocal",true, "position", _ObjList[i].ItemShowPos);
			args.Add("easetype", _ObjList[i].easetype);
			args.Add("time", _ObjList[i].ItemMoveTime);
			args.Add("delay", _ObjList[i].ItemMoveDelayTime);
			args.Add("oncomplete", "OnShowMoveComplete");
			args.Add("oncompleteparams", _ObjList[i]);
			args.Add("oncompletetarget", gameObject);
			iTween.MoveTo(_ObjList[i].Item, args);
		}
	}

	public override void EnableBtn(bool bEnable = true)
	{
		if (bEnable)
		{
			isHide = false;
		}
		else
		{
			isHide = true;
		}
	}

	public void InitData()
	{
		if (Global.g_SelCurLevel == null)
		{
			return;
		}
		
		// The goal is levelGold times 0.5, truncated, matching winBattle's label, so 1001 shows
		// 500.
		_Dst2.GetComponentInChildren<UILabel>().text = string.Format("本局目标：${0}", (int)(Global.g_SelCurLevel.levelGold * 0.5));
	}

	/// <summary>
	/// Acts only when a level manager exists and the last EnableBtn call passed true.
	/// </summary>
	public void OnBtnClick1()
	{
		if (Global.g_LevelManger && ! isHide)
		{
			Global.Log("OnClick This");
			_Main.HideWinPanel("BattleTarget");
			Global.g_LevelManger.SetGameStatus(HLHexagonMap.GameStatus.game_playing);
		}




	}
}
