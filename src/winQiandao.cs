/*
 * Seven-slot check-in window whose gift sprites follow GameNetManger.i.QdAward, the count of
 * finished slots, and IsQd, where 0 enables the check-in button. UpdateFace builds each sprite
 * name from m_pic plus a state suffix: "3" for finished slots and "2" for later ones. OnBtnClick1
 * disables the button and calls qiandao, OnBtnClick2 adds a help child to _Main, and OnBtnClick3
 * destroys the window and clears _Main._qiandao.
 */
using UnityEngine;

public class winQiandao : MonoBehaviour
{

	public GameMainUI _Main;

	/// <summary>
	/// One base sprite name per slot, indexed 0 to 6; UpdateFace appends the state suffix.
	/// </summary>
	public string[] m_pic = new string[] { "jz0", "tl0", "xbx0", "tl0", "jz0", "jz0","dbx0"};


	public void SetAudioEffect()
	{

		GameObject go = GameObject.Find("Btn_Qiandao");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

		go = GameObject.Find("Btn_Close");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

		go = GameObject.Find("Btn_Help");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		
	}

	// Use this for initialization
	void Start()
	{
		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();

		SetAudioEffect();
		
	
		UpdateFace();
	}


	public void UpdateFace()
	{	
		Global.Log("=====================Debug=======================");
		GameObject item = null;
		int index = 0;		
		//签到过 的 物品
		for (int i = 0; i < GameNetManger.i.QdAward; ++i)
		{	
			// Scene objects are numbered from 1, so slot i maps to gift_(i+1).
			index = i + 1;
			item = GameObject.Find("gift_" + index);

			if (item != null)
			{
				item.GetComponent<UISprite>().spriteName = m_pic[i]+"3";		

				Global.Log("finished Item Pic name="+m_pic[i]+"3i="+i);	
			}			
		}

		
		//没领取过的图片
		for (int i = GameNetManger.i.QdAward+1; i < 7; ++i)
		{		
			// Starts at QdAward+1, so slot QdAward is skipped here and set below only when IsQd is
			// 1. For example, QdAward 2 gives "3" on slots 0 and 1 and "2" on slots 3 to 6.
			index = i + 1;
			item = GameObject.Find("gift_" + index);
			
			if (item != null)
			{
				item.GetComponent<UISprite>().spriteName = m_pic[i] + "2";

				Global.Log("noget Item Pic name="+m_pic[i]+"2i="+i);	
			}
		}
		
		
		// QdAward below 7 keeps the m_pic index in range.
		if(GameNetManger.i.QdAward < 7 && GameNetManger.i.IsQd == 1)
		{			
			//今天领取的物品
			index = GameNetManger.i.QdAward + 1;
			item = GameObject.Find("gift_" + index);
			item.GetComponent<UISprite>().spriteName = m_pic[GameNetManger.i.QdAward] + "2";
			Global.Log("get Item Pic name="+m_pic[GameNetManger.i.QdAward]+"2QdAward="+GameNetManger.i.QdAward);
		}
		Global.Log("=====================Debug=======================");
		
		
		GameObject go = GameObject.Find("Btn_Qiandao");
		// Enabled only when IsQd is 0.
		go.GetComponent<UIButton>().isEnabled = (GameNetManger.i.IsQd == 0)?true:false;	
		Global.Log("Update Qiandao 2"+GameNetManger.i.IsQd);	
	}


	// Update is called once per frame
	void Update()
	{
	
	}

	public void OnBtnClick1()
	{		
		GameObject go = GameObject.Find("Btn_Qiandao");
		// Disabled before calling qiandao so a second tap cannot send another request.
		go.GetComponent<UIButton>().isEnabled = false;		
		Debug.Log("Click Help OnBtnClick1");
		        
		GameNetManger.i.qiandao();			
	}

	public void OnBtnClick2()
	{
		Debug.Log("Click Help OnBtnClick2");
		
		GameObject go = NGUITools.AddChild(_Main.gameObject,GameManager.I._ResManager["Qiandao_Help"]);		
	}

	public void OnBtnClick3()
	{
		Debug.Log("Click Help close");
				
		NGUITools.Destroy(this.gameObject);

		// Clears _Main's reference after destroying this window, so _Main no longer holds the
		// destroyed object.
		_Main._qiandao = null;
	}
}
