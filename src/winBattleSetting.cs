/*
 * Runs the in-battle settings panel. It has music and sound-effect toggles that write to
 * Global.g_UserData and save at once, a close button that resumes play, an exit button that ends
 * the game after a delay, and a help button. Awake wires every child UIToggle to ButtonClick.
 * Start sets captions and runs the slide-in setup, and each showing copies the saved settings back
 * onto the toggles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class winBattleSetting : winBase
{
	public GameMainUI _Main;

	public GameObject _Title;

	private UIToggle[] toggles;

	

	void Awake()
	{
		toggles = gameObject.GetComponentsInChildren<UIToggle>();
		foreach( UIToggle toggle in toggles )
		{
			toggle.gameObject.AddComponent<UIEventListener>();
			UIEventListener.Get(toggle.gameObject).onClick = ButtonClick ;
		}
	}
	
	/// <summary>
	/// The music toggle also reaches the main UI and the main window when they are active; the
	/// effects toggle only refreshes this panel's click sounds. Data is saved after every click,
	/// including clicks on toggles with other names.
	/// </summary>
	void ButtonClick(GameObject obj)
	{
		switch (obj.name)
		{
		case "Btn_CheckBox1":
			Global.g_UserData.BgAudio = obj.GetComponent<UIToggle>().value;
			if (Global.g_MainUI != null && Global.g_MainUI.gameObject.activeSelf)
			{
				Global.g_MainUI.SetBgAudio();
			}

			if (Global.g_MainUI.GetwinMain() != null && Global.g_MainUI.GetwinMain().gameObject.activeSelf)
			{
				Global.g_MainUI.GetwinMain().SetAudioEffect();
			}
		break;
		case "Btn_CheckBox2":
			
			Global.g_UserData.AudioEffect = obj.GetComponent<UIToggle>().value;
			SetAudioEffect();
		break;
		}

		Global.g_UserData.SaveData();
	}
	
	/// <summary>
	/// Slides six elements up 960 units with staggered delays from 0 to 0.7 seconds, then sets
	/// _winStart.
	/// </summary>
	void WindowAniItemGet()
	{
		GameObject backGround = GameObject.Find("Littleback");
		Vector3 vPos1 = backGround.transform.localPosition;
		Vector3 vPos2 = new Vector3(backGround.transform.localPosition.x, backGround.transform.localPosition.y + 960.0f, backGround.transform.localPosition.z);
		AddMoveObj(backGround, vPos1, vPos2, 0.5f, 0.0f, "easeInOutBack");


		backGround = GameObject.Find("Lab_title");
		vPos1 = backGround.transform.localPosition;
		vPos2 = new Vector3(backGround.transform.localPosition.x, backGround.transform.localPosition.y + 960.0f, backGround.transform.localPosition.z);
		AddMoveObj(backGround, vPos1, vPos2, 0.5f, 0.2f, "easeInOutBack");


		backGround = GameObject.Find("Btn_CheckBox1");
		vPos1 = backGround.transform.localPosition;
		vPos2 = new Vector3(backGround.transform.localPosition.x, backGround.transform.localPosition.y + 960.0f, backGround.transform.localPosition.z);
		AddMoveObj(backGround, vPos1, vPos2, 0.3f, 0.5f, "easeInOutBack");


		backGround = GameObject.Find("Btn_CheckBox2");
		vPos1 = backGround.transform.localPosition;
		vPos2 = new Vector3(backGround.transform.localPosition.x, backGround.transform.localPosition.y + 960.0f, backGround.transform.localPosition.z);
		AddMoveObj(backGround, vPos1, vPos2, 0.3f, 0.45f, "easeInOutBack");

		backGround = GameObject.Find("Exit");
		vPos1 = backGround.transform.localPosition;
		vPos2 = new Vector3(backGround.transform.localPosition.x, backGround.transform.localPosition.y + 960.0f, backGround.transform.localPosition.z);
		AddMoveObj(backGround, vPos1, vPos2, 0.3f, 0.6f, "easeInOutBack");

		backGround = GameObject.Find("Btn_Close");
		vPos1 = backGround.transform.localPosition;
		vPos2 = new Vector3(backGround.transform.localPosition.x, backGround.transform.localPosition.y + 960.0f, backGround.transform.localPosition.z);
		AddMoveObj(backGround, vPos1, vPos2, 0.3f, 0.7f, "easeInOutBack");

		
		_winStart = true;
	}

	/// <summary>
	/// Returns early when the panel is already active, so a repeated request cannot restart the
	/// show. Both paths resync the toggles from saved data and re-enable Exit, which OnBtnClick2
	/// disables.
	/// </summary>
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

			GameObject BgAudio = GameObject.Find("Btn_CheckBox1");
			BgAudio.GetComponent<UIToggle>().value = Global.g_UserData.BgAudio;
			
			
			
			BgAudio = GameObject.Find("Btn_CheckBox2");
			BgAudio.GetComponent<UIToggle>().value = Global.g_UserData.AudioEffect;
			
			SetAudioEffect();
			
			GameObject.Find("Exit").GetComponent<UIButton>().isEnabled = true;
		}
	}

	public IEnumerator IShowWindow()
	{
		yield return new WaitForSeconds(0.1f);
		base.ShowWindows();
		GameObject BgAudio = GameObject.Find("Btn_CheckBox1");
		BgAudio.GetComponent<UIToggle>().value = Global.g_UserData.BgAudio;
		
		BgAudio = GameObject.Find("Btn_CheckBox2");
		BgAudio.GetComponent<UIToggle>().value = Global.g_UserData.AudioEffect;
		
		SetAudioEffect();
		
		GameObject.Find("Exit").GetComponent<UIButton>().isEnabled = true;
	}

	public void SetAudioEffect()
	{
		GameObject back = GameObject.Find("Exit");
		back.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

		back = GameObject.Find("Btn_Close");
		back.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

		back = GameObject.Find("Btn_CheckBox1");
		back.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

		back = GameObject.Find("Btn_CheckBox2");
		back.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
	}

	/// <summary>
	/// Start runs only after the first activation, so the first ShowWindows still sees _winStart
	/// false and takes the delayed IShowWindow path.
	/// </summary>
	void Start()
	{
		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();

		_Title.GetComponent<UILabel>().text = "游戏设置";

		GameObject.Find("Exit").GetComponentInChildren<UILabel>().text = "退出";
		GameObject.Find("Btn_CheckBox1").GetComponentInChildren<UILabel>().text = "音乐";
		GameObject.Find("Btn_CheckBox2").GetComponentInChildren<UILabel>().text = "音效";

		WindowAniItemGet();


	}

	// Update is called once per frame
	void Update()
	{
		
	}

	/// <summary>
	/// This resumes the play that winBattle paused before opening this panel.
	/// </summary>
	public void OnBtnClick1()
	{
		_Main.HideWinPanel("BattleSetting");
		if (Global.g_LevelManger)
		{
			Global.g_LevelManger.SetGameStatus(HLHexagonMap.GameStatus.game_playing);
		}
	}

	/// <summary>
	/// Exit is disabled first so clicks during the 1.5-second wait cannot start a second forced
	/// game over.
	/// </summary>
	public void OnBtnClick2()
	{
		UIButton.current.isEnabled = false;
		_Main.HideWinPanel("BattleSetting");
		StartCoroutine(GameForceOver());
	}

	public IEnumerator GameForceOver()
	{
		yield return new WaitForSeconds(1.5f);
		_Main.GameForceOver(); 
	}

	public void OnBtnClick3()
	{
		_Main.ShowWinPanel("Help");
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
