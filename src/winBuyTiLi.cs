/*
 * Runs the stamina window. It shows one icon per stamina point, up to five, and a countdown to the
 * next point, both refreshed about once a second from the user data. Its buttons buy a full
 * refill, spend friend stamina, or close the window. After a one-second delay Update starts a
 * repeating grow-and-shrink pulse on _mbtn, driven by iTween callbacks that chain AnimationToBig
 * into AnimationToNormal. Only AnimationToNormal clears _aniplaying, which lets the next pulse
 * start.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class winBuyTiLi : winBase {
	public GameMainUI	_Main;
	public GameObject	_Title;
	public GameObject	_LabTiliBackDes;
	public GameObject	_LabTiliGet;
	
	public GameObject	_tili0;
	public GameObject	_tili1;
	public GameObject	_tili2;
	public GameObject	_tili3;
	public GameObject	_tili4;
	private float		_LasTimer;
	/// <summary>
	/// The icons are added in order _tili0.._tili4 in Start, and UpdateTili relies on that index
	/// order.
	/// </summary>
	private List<GameObject> _tilimanger = new List<GameObject>();

	
	public UnityEngine.Vector3 _BtnBigScale = new Vector3(1.2f,1.2f,1);
	public UnityEngine.Vector3 _BtnNormalScale = new Vector3(1,1,1);
	public float _ToBitgTime = 0.4f;
	public float _ToNormalTime = 0.8f;
	public GameObject _mbtn;
	public float _timeUpdate;
	public bool _aniplaying;
	public bool _ShowBtn;
	/// <summary>
	/// Sets the pulse cycle: wait this many seconds, grow over _ToBitgTime, pause 0.1 s, shrink
	/// over _ToNormalTime, then repeat.
	/// </summary>
	public int _timeInterval = 2;

	/// <summary>
	/// Used both as the refresh period in seconds and as the delay before the pulse is enabled.
	/// </summary>
	private const int _WAIT_TIME = 1;

	
	private void WindowAniItemGet() {
		GameObject _winobj = GameObject.Find("BuyMidBack1");
		Vector3 src = _winobj.transform.localPosition; 
		Vector3 dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.5f,0f,"easeInOutBack");
		
		_winobj = GameObject.Find("Buy_Lab_Title");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.5f,0.2f,"easeInOutBack");
		
		_winobj = GameObject.Find("Btn_BuyTiLi");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.3f,0.4f,"easeInOutBack");

		_winobj = GameObject.Find("Con_tili");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.3f,0.4f,"easeInOutBack");

		_winobj = GameObject.Find("Btn_Close");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.3f,0.7f,"easeInOutBack");
		// Set after the moves are registered, so later ShowWindows calls show at once instead of
		// through the delayed coroutine.
		_winStart = true;
	}
	
	public override void ShowWindows()
	{
		if(gameObject.activeSelf)return;
		gameObject.SetActive(true);
		if(false == _winStart){
			StartCoroutine(IShowWindow());
			return;
		}
		base.ShowWindows();
		SetAudioEffect();
	}
	public IEnumerator  IShowWindow(){
		yield return new WaitForSeconds(0.1f);
		base.ShowWindows();
		SetAudioEffect();
	}
	public void SetAudioEffect(){
		GameObject _ObjClose = GameObject.Find("Btn_Close");
		_ObjClose.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

		GameObject _ObjBuyOne = GameObject.Find("Btn_BuyTiLi");
		_ObjBuyOne.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
	}

	void Start () {
		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();
		_Title.GetComponent<UILabel>().text = "获取体力";

		_tilimanger.Add(_tili0);
		_tilimanger.Add(_tili1);
		_tilimanger.Add(_tili2);
		_tilimanger.Add(_tili3);
		_tilimanger.Add(_tili4);

		WindowAniItemGet();
		// The refill price is read from shop item 11001 and written into the buy button's label.
		CShopItem _item = CShopManger.i.GetSysShopItem(11001);
		int pay = _item._ItemPrice;
		GameObject _btn = GameObject.Find("Btn_BuyTiLi");
		_btn.GetComponentInChildren<UILabel>().text = string.Format("花费 {0} 金砖补充满体力",pay);

		_LabTiliBackDes.GetComponent<UILabel>().text = "--------  获取体力  --------";
		// Runs after the label text above is set, and its UpdateTiliTimer call replaces that text
		// with the countdown.
		InitData();
		Invoke("ButtonShow",_WAIT_TIME);
	}
	
	void Update () {
		// Runs the refresh once per elapsed second rather than every frame. Because InitData
		// zeroes _LasTimer, the first check passes as soon as Time.time reaches 1.
		if(Time.time - _LasTimer >= _WAIT_TIME){
			_LasTimer = Time.time;
			UpdateTiliTimer();
			UpdateTili();
		}

		if(_ShowBtn && false == _aniplaying){
			_timeUpdate += Time.deltaTime;
			// The pulse starts only after ButtonShow has fired and no pulse is running. Setting
			// _aniplaying at once stops the next frames from starting a second tween.
			if(_timeUpdate >= _timeInterval && _aniplaying == false){
				_aniplaying = true;
				Hashtable hash = new Hashtable();
				hash.Add("easeType",iTween.EaseType.easeInOutBack);
				hash.Add("time",_ToBitgTime);
				hash.Add("oncomplete","AnimationToBig");
				hash.Add("oncompleteparams","end");
				hash.Add("oncompletetarget",this.gameObject);
				hash.Add("scale",_BtnBigScale);
				iTween.ScaleTo(_mbtn,hash);
			}
		}
	}
	
	public void InitData(){
		_LasTimer = 0;
		UpdateTili();
		UpdateTiliTimer();
		if(GameNetManger.i.IsGuest){
		}
	}
	
	void UpdateTili(){
		for (int i =0;i<_tilimanger.Count;++i){
			// Shows the first TiLi icons; for example, TiLi 3 shows icons 0 to 2 and hides 3 and
			// 4.
			if(i < Global.g_UserData.TiLi){
				_tilimanger[i].SetActive(true);
			}
			else{
				_tilimanger[i].SetActive(false);
			}
		}
	}
	
	void UpdateTiliTimer(){
		string _shijiancuo = string.Empty;
		string _allstr = string.Empty;
		if(Global.g_UserData.TimeCount > 0 && Global.g_UserData.TiLi < CGameConfig.i.TiLiMax){
			// Builds the countdown text from TimeCount seconds and drops the hours part. For
			// example, 330 gives "00:05:30", and Substring(3) leaves "05:30".
			TimeSpan ts = new TimeSpan(0,0,Global.g_UserData.TimeCount);
			_shijiancuo = ts.ToString().Substring(3);
			_allstr = string.Format("{0}后恢复一点体力",_shijiancuo);
		}
		else{
			_allstr = "体力已满!";
		}
		_LabTiliBackDes.GetComponent<UILabel>().text = _allstr;
	}
	
	public void OnBtnClick1(){
		Global.Log("Click:"+UIButton.current.name);
		_Main.HideWinPanel("BuyTiLi");
	}
	
	public void OnBtnClick2(){
		Global.Log("OnBtnClick2");
		// A negative result from BuyTiLi means the purchase did not go through, so the recharge
		// window opens and this one stays open.
		if(Global.g_UserData.BuyTiLi(5) < 0){
			_Main.GetwinMain().PopChongZhi();
		}
		else{
			_Main.HideWinPanel("BuyTiLi");
		}
	}
	
	public void OnBtnClick3(){
		Global.Log("OnBtnClick3");
		Global.g_UserData.CostFriendTiLi();
		_Main.HideWinPanel("BuyTiLi");
	}
	
	public void OnBtnClick4(){
	}
	
	public void ShowFriendList(){
		_Main.ShowWinPanel("Friend");
	}

	void ButtonShow(){
		_ShowBtn = true;
	}
	
	/// <summary>
	/// Called by iTween when the grow tween ends. It starts the shrink tween, whose completion
	/// calls AnimationToNormal.
	/// </summary>
	void AnimationToBig(string f){
		Hashtable hash = new Hashtable();
		hash.Add("easeType",iTween.EaseType.linear);
		hash.Add("time",_ToNormalTime);
		hash.Add("delay",0.1);
		hash.Add("oncomplete","AnimationToNormal");
		hash.Add("oncompleteparams","end");
		hash.Add("oncompletetarget",this.gameObject);
		hash.Add("scale",_BtnNormalScale);
		iTween.ScaleTo(_mbtn,hash);
	}
	
	void AnimationToNormal(string f){
		_aniplaying = false;
		_timeUpdate = 0;
	}
	

}
