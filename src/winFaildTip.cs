/*
 * Runs the level-failed window. InitData fills the labels with the shortfall, the remaining blue
 * count and a revive offer whose wording depends on the level type. The revive button pays shop
 * item 11002's price to revive the level, or opens the recharge window if funds are short. The
 * quit button unloads the scene and, on timed delays, brings up the lose, map and main windows,
 * then passes the battle's earnings to the lose window. The pulse of _mbtn follows the same Update
 * and iTween callback loop as the stamina window.
 */
using UnityEngine;
using System.Collections;

public class winFaildTip : winBase 
{
	public GameMainUI _Main;
	public GameObject _Dst1;
	public GameObject _Dst2;
	public GameObject _Tips;

	
	public Vector3 _BtnBigScale = new Vector3(1.2f,1.2f,1);
	public Vector3 _BtnNormalScale = new Vector3(1,1,1);
	public float _ToBitgTime = 0.4f;
	public float _ToNormalTime = 0.8f;
	public GameObject _mbtn;
	public float _timeUpdate;
	public bool _aniplaying;
	public bool _ShowBtn;
	public int _timeInterval = 2;
	/// <summary>
	/// Here the move setup runs from Awake rather than Start, and it also schedules the pulse to be
	/// enabled one second later.
	/// </summary>
	private void WindowAniItemGet() {
		GameObject _winobj = GameObject.Find("FaildTipMidBack1");
		Vector3 src = _winobj.transform.localPosition; 
		Vector3 dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.5f,0f,"easeInOutBack");
		
		_winobj = GameObject.Find("FaildTipLab_shuoming");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.5f,0.1f,"easeInOutBack");
		
		_winobj = GameObject.Find("FaildTipDST_Blue");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.3f,0.2f,"easeInOutBack");
		
		_winobj = GameObject.Find("FaildTipDST_Money");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.3f,0.25f,"easeInOutBack");

		_winobj = GameObject.Find("Faild_Btn_OK");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.3f,0.5f,"easeInOutBack");

		_winobj = GameObject.Find("Faild_Btn_Quit");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.3f,0.6f,"easeInOutBack");
		_winStart = true;
		Invoke("ButtonShow",1.0f);
	}

	public override void ShowWindows()
	{

		// Awake runs WindowAniItemGet when the object is first activated, so _winStart is normally
		// set by the time of the check below.
		if(gameObject.activeSelf)return;
		gameObject.SetActive(true);
		if(false == _winStart){
			StartCoroutine(IShowWindow());
			return;
		}
		Global.Log("ShowWindows Faild Show");
		base.ShowWindows();
		SetAudioEffect();

		// Re-enables both buttons, since OnBtnClick2 disables the quit button before closing.
		GameObject _btn1 = GameObject.Find("Faild_Btn_OK");
		_btn1.GetComponentInChildren<UIButton>().isEnabled = true;

		GameObject _btn2 = GameObject.Find("Faild_Btn_Quit");
		_btn2.GetComponentInChildren<UIButton>().isEnabled = true;
	}
	public IEnumerator  IShowWindow(){
		yield return new WaitForSeconds(0.1f);
		Global.Log("IShowWindow Faild Show");
		base.ShowWindows();
		SetAudioEffect();

		GameObject _btn1 = GameObject.Find("Faild_Btn_OK");
		_btn1.GetComponentInChildren<UIButton>().isEnabled = true;

		GameObject _btn2 = GameObject.Find("Faild_Btn_Quit");
		_btn2.GetComponentInChildren<UIButton>().isEnabled = true;
	}
	public void SetAudioEffect(){
		GameObject _btn = GameObject.Find("Faild_Btn_OK");
		_btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
	}

	void Awake() {
		WindowAniItemGet();
		Global.Log("Awake");
	}
	
	void Start () {
		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();
	}
	
	void Update () {
		// Pulse loop: grow, shrink through the callbacks, then reset the timer in
		// AnimationToNormal.
		if(_ShowBtn && false == _aniplaying){
			_timeUpdate += Time.deltaTime;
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

	public void InitData(int money,int blue){
		Global.Log("InitData");

		// The offer text depends on the level type: step levels offer extra steps, all others
		// extra seconds.
		if(Global.g_SelCurLevel.levelType == OLevelType.StepLevel){
			GameObject.Find("Faild_Btn_OK").GetComponentInChildren<UILabel>().text = "花费25个金砖在获得5步";
		}
		else{
			GameObject.Find("Faild_Btn_OK").GetComponentInChildren<UILabel>().text = "花费25个金砖获得10秒";
		}
		GameObject.Find("Faild_Btn_Quit").GetComponentInChildren<UILabel>().text = "退出";

		_Tips.GetComponent<UILabel>().text = "真可惜，失败了!";
		string text = string.Empty;
		text = string.Format("距胜利目标还少${0}！",money);
		_Dst1.GetComponentInChildren<UILabel>().text = text;

		// When the level has blue tiles, depth 5 brings the second target forward and its label
		// shows the count. Otherwise depth 0 is used and the label is cleared.
		if(Global.g_SelCurLevel.isHaveBlue == 1){
			_Dst2.GetComponent<UISprite>().depth = 5;
			text = string.Format(" 还存在{0}个蓝色背景！",blue);
			_Dst2.GetComponentInChildren<UILabel>().text = text;
		}
		else{
			_Dst2.GetComponent<UISprite>().depth = 0;
			_Dst2.GetComponentInChildren<UILabel>().text = string.Empty;
		}
	}
	
	public void OnBtnClick1(){
		// The revive price comes from shop item 11002. Nothing happens when there is no level
		// manager.
		CShopItem _item = CShopManger.i.GetSysShopItem(11002);
		int pay = _item._ItemPrice;
		if(Global.g_LevelManger){
			if(Global.g_UserData.CheckCostMoney(pay)){
				// The revive runs only when CostMoney returns zero or more. The panel is hidden in
				// either case once the balance check has passed.
				if(Global.g_UserData.CostMoney(pay) >= 0){
					Global.g_LevelManger.SetGameRevive();
				}
				_Main.HideWinPanel("FaildTip");
			}
			else{
				_Main.GetwinMain().PopChongZhi();
			}
		}
	}
	
	public void OnBtnClick2(){
		// Disabled first to block repeated quits while the scene unloads.
		GameObject _btn2 = GameObject.Find("Faild_Btn_Quit");
		_btn2.GetComponentInChildren<UIButton>().isEnabled = false;
		if(Global.g_LevelManger){
			Global.g_LevelManger.UnLoadScene();
			_Main.HideWinPanel("FaildTip");

			_Main.HideWinPanel("Battle");
			// The lose screen follows one second after both panels are hidden.
			Invoke("ShowLoseWindows", 1.0f);
		}
	}

	public void ShowLoseWindows(){
		_Main.ShowWinPanel("Lose");
		// The lose window gets the battle's earnings 0.5 s after it is shown, through DelayCall.
		Invoke("DelayCall",0.5f);
		_Main.ShowWinPanel("MapView");
		_Main.ShowWinPanel("Main");
		_Main.GetwinMain().UpdateInfo();
		_Main.HideBackGround();
	}

	public void DelayCall(){
		_Main.GetwinLose().GameOver(_Main.GetwinBattle().GetCurGameGetMoney());
	}
	
	public void OnBtnClick3(){
	}
	
	public void OnBtnClick4(){
	}
	
	public void OnBtnClick5(){
	}
	
	public void OnBtnClick6(){
	}
	
	public void OnBtnClick7(){
	}

	void ButtonShow(){
		_ShowBtn = true;
	}
	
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
