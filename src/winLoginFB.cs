/*
 * Popup that slides four named children up 960 units through winBase's AddMoveObj, then shows them
 * through winBase.ShowWindows. A show request is ignored while the window is already active. Until
 * Start has registered the moves (_winStart false), the base show waits 0.1 seconds in a coroutine
 * so Start has run first. The login button calls GameNetManger.i.LocalLogin and hides the panel
 * unless EnableBtn(false) has set mIsClick; the close button only hides it.
 */
using UnityEngine;
using System.Collections;

public class winLoginFB : winBase
{
	public GameMainUI _Main;
	bool mIsClick;
	/// <summary>
	/// Each entry pairs the object's current local position with one 960 units higher, plus
	/// per-object numbers and an ease name for AddMoveObj; _winStart is set only after all four are
	/// registered.
	/// </summary>
	private void WindowAniItemGet()
	{
		GameObject obj = GameObject.Find("Spr_black");
		Vector3 src = obj.transform.localPosition;
		Vector3 dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj,src, dest,0.3f, 0.0f, "easeInOutBack");
		
		obj = GameObject.Find("Lab_login");
		src = obj.transform.localPosition;
		dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj,src, dest,0.2f, 0.30f, "easeInOutBack");
		
		obj = GameObject.Find("Btn_login");
		src = obj.transform.localPosition;
		dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj,src, dest,0.3f, 0.40f, "easeInOutBack");
		
		obj = GameObject.Find("Btn_close");
		src = obj.transform.localPosition;
		dest = new Vector3(obj.transform.localPosition.x,
			obj.transform.localPosition.y+ 960, obj.transform.localPosition.z);
		AddMoveObj(obj,src, dest,0.2f, 0.35f, "easeInOutBack");
			
		_winStart = true;
	}
	
	public override void ShowWindows()	
	{
		if(this.gameObject.activeSelf)
		{
			return;
		}
		this.gameObject.SetActive(true);			
		// Before Start has set _winStart, the coroutine path gives Start a chance to register the
		// moves before the base show uses them.
		if(_winStart == false)
		{
			StartCoroutine(IShowWindow());
		}
		else
		{
			base.ShowWindows();			
			SetAudioEffect();//update audioeffect
		}	
	}
	
	public IEnumerator IShowWindow()
	{
		yield return new WaitForSeconds(0.1f);			
		base.ShowWindows();
		SetAudioEffect();//update audioeffect
	}
	
	public void SetAudioEffect()
	{
		GameObject go = GameObject.Find("Btn_login");
		// UIPlaySound follows the user's audio-effect setting; it is refreshed on every show, so a
		// change in settings applies the next time the window opens.
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		
		go = GameObject.Find("Btn_close");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		
	}	
	// Use this for initialization
	void Start () {
		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();
		WindowAniItemGet();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnBtnClick1()
	{
		// mIsClick is true after EnableBtn(false), so taps are ignored while buttons are disabled;
		// both handlers hide the same panel key.
		if(!mIsClick)
		{
			GameNetManger.i.LocalLogin();
			_Main.HideWinPanel("LoingFB");
		}
	}	

	public void OnBtnClose()
	{
		_Main.HideWinPanel("LoingFB");
	}	
	
	public override void EnableBtn(bool bEnable = true)
	{
		if(bEnable)
		{
			mIsClick = false;
		}
		else
		{
			mIsClick = true;
		}
	}
}
