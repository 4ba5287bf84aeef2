/*
 * Runs the title screen: Start adds a background chosen by device type, opens the MapView panel
 * and scales in the two entry buttons, hiding the guest button when Facebook is already logged in.
 * When the second button's intro tween ends, Update pulses that button again and again through a
 * chain of iTween callbacks. Guest entry zooms and fades the whole window, then swaps the Loading
 * panel for Main; the Facebook button only hides both buttons, and FaceLoginFailed shows them
 * again. OnGUI copies scene-load progress to the slider while a load is running.
 */
using UnityEngine;
using System.Collections;

public class winLoading : winBase {

	public GameMainUI _Main ;

    [HideInInspector]  public UILabel mLab;

    /// <summary>
    /// Seconds of idle time between pulses of the second button.
    /// </summary>
    public int _timeInterval = 2;

    public float _timeUpdate;
    public bool _aniplaying = false;
    public bool _ShowBtn = false;

    public  GameObject m_btnEnter;
    public GameObject m_btnOther;
    public GameObject _Progress;

    public  GameObject _BackPreb;
    public  GameObject _BackObject;
    public  Vector3 _BtnBigScale = new Vector3(1.2f, 1.2f,1.0f);
    public  Vector3 _BtnNormalScale = new Vector3(1.0f, 1.0f,1.0f);

    public float _ToBitgTime = .4f;
    public float _ToNormalTime = .8f;

	void Start () {
		_Main = transform.parent.gameObject.GetComponent<GameMainUI> ();  

        // Device type 2 picks the pad background and raises both buttons by 50 units; any other
        // value uses the iPhone background.
        if (Global.g_device_type == 2)
        {
            _BackPreb = GameManager.I._ResManager["Loading_pad"];
        }
        else
        {
            _BackPreb = GameManager.I._ResManager["Loading_iphone"];
        }
        
        
        _BackObject = NGUITools.AddChild(this.gameObject, _BackPreb);
        _Main.ShowWinPanel("MapView");

        m_btnEnter.GetComponentInChildren<UILabel>().text = "游客登录";
        m_btnOther.GetComponentInChildren<UILabel>().text = "开始游戏";
        if (GameNetManger.i.FacebookIsLogin()) {
            m_btnEnter.SetActive(false);         
        }

        Hashtable readyForButtonMove = new Hashtable();
        readyForButtonMove.Add("easeType", iTween.EaseType.easeInOutBack);
        readyForButtonMove.Add("delay", .2);
        readyForButtonMove.Add("time", .5);
        readyForButtonMove.Add("scale", new Vector3(0.1f, 0.1f, 1f));
        // ScaleFrom starts the button at one tenth size and tweens it back to its current scale;
        // the second button follows 0.2 s later and its completion calls ButtonShow, which starts
        // the pulse in Update.
        iTween.ScaleFrom(m_btnEnter, readyForButtonMove);

        readyForButtonMove.Clear();
        readyForButtonMove.Add("easeType", iTween.EaseType.easeInOutBack);
        readyForButtonMove.Add("delay", .4);
        readyForButtonMove.Add("time", .5);
        // iTween calls this method by name on oncompletetarget with oncompleteparams as its
        // argument, which is why ButtonShow takes a string it ignores; if the method is renamed,
        // the callback silently stops.
        readyForButtonMove.Add("oncomplete", "ButtonShow");
        readyForButtonMove.Add("oncompleteparams", "end");
        readyForButtonMove.Add("oncompletetarget", this.gameObject);
        readyForButtonMove.Add("scale", new Vector3(0.1f, 0.1f, 1f));
        iTween.ScaleFrom(m_btnOther, readyForButtonMove);


        if (Global.g_device_type == 2)
        {
            m_btnEnter.transform.localPosition = new Vector3(m_btnEnter.transform.localPosition.x, m_btnEnter.transform.localPosition.y + 50, 0);
        }

        if (Global.g_device_type == 2)
        {
            m_btnOther.transform.localPosition = new Vector3(m_btnOther.transform.localPosition.x, m_btnOther.transform.localPosition.y + 50, 0);
        }


        // Set last, so ShowWindows stops deferring only once the buttons are set up.
        _winStart = true;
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

    public void SetAudioEffect()
    {      
        m_btnEnter.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
        m_btnOther.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
    }

    private void ButtonShow(string f)
    {
        
        _ShowBtn = true;
    }

    void OnGUI()
    {
        // display progresss
        if (asyncOperation != null && !asyncOperation.isDone)
        {
            // progress comes from the AsyncOperation that loadScene stores; while that field is
            // null the slider is left alone.
            _Progress.GetComponent<UISlider>().value = asyncOperation.progress;           
        }
    }

	// Update is called once per frame
	void Update () {

        // The pulse runs only while the second button is active and its intro has finished; hiding
        // the button pauses the timer where it stands.
        if (m_btnOther.activeSelf && _ShowBtn && !_aniplaying)
        {
            _timeUpdate += Time.deltaTime;
            // With the defaults one cycle is a 2 s wait, 0.4 s growing to 1.2, a 0.1 s delay and
            // 0.8 s shrinking to 1.0, so a pulse starts about every 3.3 s.
            if (_timeUpdate >= _timeInterval && !_aniplaying)
            {
                _aniplaying = true;

                Hashtable readyForButtonMove = new Hashtable();
                readyForButtonMove.Add("easeType", iTween.EaseType.easeInOutBack);
                readyForButtonMove.Add("time", _ToBitgTime);
                readyForButtonMove.Add("oncomplete", "AnimationToBig");
                readyForButtonMove.Add("oncompleteparams", "end");
                readyForButtonMove.Add("oncompletetarget", this.gameObject);
                readyForButtonMove.Add("scale", _BtnBigScale);
                iTween.ScaleTo(m_btnOther, readyForButtonMove);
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
        iTween.ScaleTo(m_btnOther, readyForButtonMove);
    }
    void AnimationToNormal(string f)
    {
        // Clearing the flag and the timer restarts the wait; without this Update never pulses
        // again.
        _aniplaying = false;
        _timeUpdate = 0;
    }
    public void EnterGame()
    {
        Global.Log("Click BtnEnterGane : " + UIButton.current);
        Hashtable readyForButtonMove = new Hashtable();
        readyForButtonMove.Add("easeType", iTween.EaseType.linear);
        readyForButtonMove.Add("time", 1.1f);
        readyForButtonMove.Add("scale", new Vector3(5f, 5f, 1f));
        readyForButtonMove.Add("oncomplete", "SacaleToBig");
        readyForButtonMove.Add("oncompleteparams", "end");
        readyForButtonMove.Add("oncompletetarget", this.gameObject);
        // Scaling to 5x and fading to alpha 0 both take 1.1 s, so they end together; SacaleToBig
        // then swaps the panels.
        iTween.ScaleTo(this.gameObject, readyForButtonMove);

        TweenAlpha.Begin(this.gameObject, 1.1f, 0);
    }

    public void OnBtnEnterGame()
    {
        GameNetManger.i.IsGuest = true;

        EnterGame();

        m_btnEnter.SetActive(false);
        m_btnOther.SetActive(false);
    }
    public void OnBtnFacebook()
    {
        // Only FaceLoginFailed shows the buttons again in this class.
        GameNetManger.i.LocalLogin();
        m_btnEnter.SetActive(false);
        m_btnOther.SetActive(false);
    }
    public void FaceLoginFailed()
    {
        m_btnEnter.SetActive(true);
        m_btnOther.SetActive(true);
    }
    /// <summary>
    /// Logs either the response text or the error to the NGUI debug output and returns nothing to
    /// the caller.
    /// </summary>
    public IEnumerator GET(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        if (www.error != null)
        {
            NGUIDebug.Log("error :" + www.error);
        }
        else
        {
            NGUIDebug.Log(www.text);
        }
    }
    void SacaleToBig(string f)
    {
		_Main.HideWinPanel ("Loading");
		_Main.ShowWinPanel ("Main");
    }

    AsyncOperation asyncOperation;
    bool isComlete = false;
    public int level = 1;
    private IEnumerator loadScene(string sceneName)
    {
        // Because the assignment sits inside the yield, OnGUI can read the operation at once, and
        // the coroutine resumes once the load finishes.
        yield return asyncOperation = Application.LoadLevelAsync(sceneName);
        print("load Complete!");
    }
}
