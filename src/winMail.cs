/*
 * Mail popup that asks GameNetManger for mail on every show unless the user is a guest, and
 * disables Accept All until a list is built. InitMailList rebuilds the grid from
 * GameNetManger.i.MailDic, with one MailItem child per entry whose label text and colour depend on
 * the mail type. Accept All is enabled only when mail exists. OnBtnClick2 calls FinishedAllMails,
 * has the main window refresh through UpdateTili, and empties the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class winMail : winBase
{
	public GameMainUI _Main;
	public GameObject _Title;
	
		
	public void SetAudioEffect()
	{
		GameObject go = GameObject.Find("MBtn_Close");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		
		go = GameObject.Find("ClearAll");
		go.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		
	}
	
	
	// Use this for initialization
	void Start () {
		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();
		_Title.GetComponent<UILabel>().text = "Mail list";

		GameObject.Find("ClearAll").GetComponentInChildren<UILabel>().text = "Accept All";
		
		// There is no entrance animation here, so _winStart is set directly. The first show still
		// takes the coroutine path because it runs before Start.
		_winStart = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	public override void ShowWindows()	
	{
		if(this.gameObject.activeSelf)
		{
			return;
		}
		this.gameObject.SetActive(true);			
		if(_winStart == false)
		{
			StartCoroutine(IShowWindow());
		}
		else
		{
			base.ShowWindows();
			
			SetAudioEffect();//update audioeffect
		}	
		
		
		// The fetch is issued after the base show on every opening, whichever path is taken, and
		// the button is disabled until InitMailList finds entries.
		if(!GameNetManger.i.IsGuest)
		{
			GameNetManger.i.GetMails();
		}

		GameObject go = GameObject.Find("ClearAll");
		go.GetComponent<UIButton>().isEnabled = false;
	}
	
	public IEnumerator IShowWindow()
	{
		yield return new WaitForSeconds(0.1f);			
		base.ShowWindows();
		
		SetAudioEffect();//update audioeffect
		
		if(!GameNetManger.i.IsGuest)
		{
			GameNetManger.i.GetMails();
		}
		GameObject go = GameObject.Find("ClearAll");
		go.GetComponent<UIButton>().isEnabled = false;
	}
	
	public void InitMailList()
	{
		ClearMailList();
		
		GameObject viewgo = GameObject.Find("Mail/MailSView/MailGrid");
		UIGrid viewgrid= viewgo.GetComponent<UIGrid>();	
				
		Color color;
		
		string text = string.Empty;
		string friendname = string.Empty;
		foreach(KeyValuePair<int ,CMailItemData> kvp in GameNetManger.i.MailDic)
		{
			friendname = GameNetManger.i.GetFriendName(kvp.Value.friendid);
			
			// Type 1 entries are gifts drawn in white; any other type is treated as a request
			// drawn in black.
			if(kvp.Value.type ==1)//give
			{
				text = string.Format("Friend {0} send you 1 life", friendname);
				
				color = new Color(1f,1f,1f);				
			}
			else
			{
				text = string.Format("Friend {0} ask life for you", friendname);			
				
				color = new Color(0f,0f,0f);
			
			}						
			
			GameObject itemgo = NGUITools.AddChild(viewgo,GameManager.I._ResManager["MailItem"]);
			
			// The item's name is the mail's dictionary key as text.
			itemgo.name = kvp.Key.ToString();				
			Global.Log("Add"+kvp.Key);
			Transform[] children = itemgo.GetComponentsInChildren<Transform>();
			
			foreach(Transform child in children)
			{
				Global.Log("Tag:"+child.gameObject.tag);
				// Only children tagged FriendLable receive the text; GetComponentsInChildren also
				// returns the item's own transform, so the root is checked too.
				if(child.gameObject.tag == "FriendLable")
				{
					UILabel label = child.gameObject.GetComponent<UILabel>();
					label.text = text;					
					label.color = color;
				}				
			}			
		}
		
		viewgrid.repositionNow = true;
		GameObject go = GameObject.Find("ClearAll");
		// Accept All is enabled only when MailDic has at least one entry.
		go.GetComponent<UIButton>().isEnabled = GameNetManger.i.MailDic.Count>0;
	}	
	
	public void ClearMailList()
	{
		GameObject viewgo = GameObject.Find("Mail/MailSView/MailGrid");
		UIGrid viewgrid= viewgo.GetComponent<UIGrid>();			
		
		// Destroy is deferred to the end of the frame, so childCount stays the same during the
		// loop and every child is visited. Reposition therefore runs while they still exist.
		for(int i = 0;i<viewgo.transform.childCount;i++)
		{
			GameObject tmpgo = viewgo.transform.GetChild(i).gameObject;
			Destroy(tmpgo);
		}
		viewgrid.Reposition();
	}
	
	public void OnBtnClick1()
	{
		_Main.HideWinPanel("Mail");
	}	

	public void OnBtnClick2()
	{	
		// The list is cleared locally without waiting for MailDic to change; UpdateTili redraws
		// the main window's icons from user data.
		GameNetManger.i.FinishedAllMails();
		Global.g_MainUI.GetwinMain().UpdateTili();
		ClearMailList();
	}	
	
}
