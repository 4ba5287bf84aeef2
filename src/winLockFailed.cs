/*
 * Shows the locked-level dialog: Start labels the buttons and slides seven parts of the dialog in
 * with staggered delays, and one second later a pulse on _mbtn starts repeating in Update.
 * InitLevelData stores the level that every button handler uses and writes how many more stars are
 * needed. The buy button spends 10 money, opens the lock and refreshes the map 1.5 s later, or
 * else calls PopChongZhi on the main window. The other buttons swap this panel for LockHelp or
 * LockTip and hand over the same level.
 */
using UnityEngine;
using System.Collections;

public class winLockFailed : winBase {

	// Use this for initialization
	public GameMainUI _Main;

	public GameObject _Title;
	public GameObject _Des;

	/// <summary>
	/// Set only by InitLevelData; OnBtnClick2, 3 and 4 read it, so InitLevelData has to be called
	/// before them.
	/// </summary>
	CLevelItemData _ItemData;


    public GameObject _mbtn;

    public float _timeUpdate;
    public bool _aniplaying = false;
    public bool _ShowBtn = false;
    public Vector3 _BtnBigScale = new Vector3(1.2f, 1.2f, 1.0f);
    public Vector3 _BtnNormalScale = new Vector3(1.0f, 1.0f, 1.0f);

    public float _ToBitgTime = .4f;
    public float _ToNormalTime = .8f;

    public int _timeInterval = 2;

    /// <summary>
    /// Each element gets its current position and a position 960 units higher, plus duration, delay
    /// and ease, for AddMoveObj; the delays of 0, 0.2, 0.1, 0.2, 0.3, 0.4 and 0.6 s make Btn_Tips
    /// move last.
    /// </summary>
    private void WindowAniItemGet()
    {
        GameObject BackPanle = GameObject.Find("BigBack");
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
        BackPanle = GameObject.Find("Btn_Buy");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.3f, 0.4f, "easeInOutBack");

        BackPanle = GameObject.Find("Btn_Tips");
        SourcePosi = BackPanle.transform.localPosition;
        NewPosi = new Vector3(BackPanle.transform.localPosition.x, BackPanle.transform.localPosition.y + 960, BackPanle.transform.localPosition.z);
        AddMoveObj(BackPanle, SourcePosi, NewPosi, 0.3f, 0.6f, "easeInOutBack");

        _winStart = true;

        // Invoke needs a method with no parameters, which is why this ButtonShow takes none,
        // unlike the iTween callbacks.
        Invoke("ButtonShow", 1f);

    }

    public override void ShowWindows()
    {
        if (this.gameObject.activeSelf)

            return;

        this.gameObject.SetActive(true);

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
    /// GameObject.Find sees only active objects, so all three buttons have to be active when this
    /// runs.
    /// </summary>
    public void SetAudioEffect()
    {
        GameObject curObj = GameObject.Find("Btn_Close");
        curObj.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

        curObj = GameObject.Find("Btn_Buy");
        curObj.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

        curObj = GameObject.Find("Btn_Tips");
        curObj.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
    }

    void Start () {
		_Main = transform.parent.gameObject.GetComponent<GameMainUI> ();  

		_Title.GetComponent<UILabel>().text = "限制关卡";
        GameObject.Find("Btn_Buy").GetComponentInChildren<UILabel>().text = "花费10金砖直接开启关卡";
        GameObject.Find("Btn_Tips").GetComponentInChildren<UILabel>().text = "确定";

        WindowAniItemGet();
        
	}
	
	// Update is called once per frame
	void Update () {

        // There is no visibility check, so once ButtonShow has run the pulse repeats as long as
        // the window updates.
        if (_ShowBtn && !_aniplaying)
        {
            _timeUpdate += Time.deltaTime;
            if (_timeUpdate >= _timeInterval && !_aniplaying)
            {
                _aniplaying = true;

                Hashtable readyForButtonMove = new Hashtable();
                readyForButtonMove.Add("easeType", iTween.EaseType.easeInOutBack);
                readyForButtonMove.Add("time", _ToBitgTime);
                // AnimationToBig and AnimationToNormal are called by name by iTween, and the
                // string they get is the "end" oncompleteparams.
                readyForButtonMove.Add("oncomplete", "AnimationToBig");
                readyForButtonMove.Add("oncompleteparams", "end");
                readyForButtonMove.Add("oncompletetarget", this.gameObject);
                readyForButtonMove.Add("scale", _BtnBigScale);
                iTween.ScaleTo(_mbtn, readyForButtonMove);

            }
        }
      
	}

    void AnimationToBig(string f)
    {
        Hashtable readyForButtonMove = new Hashtable();
        readyForButtonMove.Add("easeType", iTween.EaseType.linear);
        readyForButtonMove.Add("time", _ToNormalTime);
        readyForButtonMove.Add("delay", .1);
        readyForButtonMove.Add("oncomplete", "AnimationToNormal");
        readyForButtonMove.Add("oncompleteparams", "end");
        readyForButtonMove.Add("oncompletetarget", this.gameObject);
        readyForButtonMove.Add("scale", _BtnNormalScale);
        iTween.ScaleTo(_mbtn, readyForButtonMove);
    }
    void AnimationToNormal(string f)
    {
        _aniplaying = false;
        _timeUpdate = 0;
    }

	public void InitLevelData(CLevelItemData ItemData)
	{
		_ItemData = ItemData;
		// Stars still missing equal the level's levelStepOrTime minus the user's total stars; a
		// requirement of 30 with 24 stars earned shows 6.
		string Desc = string.Format("你还需要 {0} 个小星星才能开启限制关卡",ItemData.levelStepOrTime - Global.g_UserData.GetUserGetAllStarNum  ());
		_Des.GetComponent<UILabel> ().text = Desc;
	}

    public void OnBtnClick1()
    {
        //返回管卡界面
        Debug.Log("OnBtnClick1");

        _Main.HideWinPanel("LockFailed");
    }

    public void OnBtnClick2()
    {
        //打开限制管卡
		Debug.Log("开启指定管卡");
		// Money is spent, and the lock opened, only when CheckCostMoney allows a cost of 10.
		if(Global.g_UserData.CheckCostMoney(10))
		{
			Global.g_UserData.CostMoney(10);
			// Besides opening this level's lock, buying moves the stored levelid on by one and
			// clears the current level selection.
			Global.g_UserData.levelid = Global.g_UserData.levelid + 1;
			Global.g_SelCurLevel = null;
            _Main.HideWinPanel("LockFailed");
			// _ItemData is still held after the panel is hidden, so the level is still known here.
			Global.g_UserData.GetUserLevelData(_ItemData.levelid).OpenLock();

            StartCoroutine(UpdateMapLevelInfo());

        }
		else
		{
			// Without enough money the dialog stays open.
			_Main.GetwinMain().PopChongZhi();
		}
      
    }
    public IEnumerator UpdateMapLevelInfo()
    {   yield return new WaitForSeconds(1.5f);

                    _Main.GetMapScrollView().UpdateLevelInfo(_ItemData.levelid);
      
    }

    public void OnBtnClick3()
    {
        //开启限制管卡说明 帮助界面LockHelp
        _Main.HideWinPanel("LockFailed");
        _Main.ShowWinPanel("LockHelp");
		// The level is handed over after ShowWinPanel so the help panel can pass it back when it
		// returns here.
		_Main.GetwinLockHelp ().InitLevelData (_ItemData);
    }

    public void OnBtnClick4()
    {

		_Main.HideWinPanel ("LockFailed");
		_Main.ShowWinPanel ("LockTip");
		// LockTip gets the same level, and its buttons bring it back to this dialog.
		_Main.GetwinLockTips ().InitLevelData (_ItemData);

    }
    private void ButtonShow()
    {            

        _ShowBtn = true;
    }
}
