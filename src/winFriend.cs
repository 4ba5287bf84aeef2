/*
 * Builds the friend list window: once the grid object exists, Init adds one row per entry of
 * GameNetManger.i.FriendDic, skipping the player's own account, and fills each row by matching the
 * tags of its children. Each button is renamed to the friend's dictionary key, so the shared click
 * handlers read UIButton.current.name to know which friend was pressed. The gettili and sendtili
 * flags decide whether a button starts disabled, and the handlers set them, so a repeat click for
 * the same friend is ignored while the flag stays set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class winFriend : winBase {

    public GameMainUI _Main;

        public GameObject _Title;
  

        /// <summary>
        /// GameObject.Find sees only active objects, so this must run after the window is active,
        /// which is how ShowWindows and IShowWindow call it.
        /// </summary>
        public void SetAudioEffect()
        {
            GameObject curObj = GameObject.Find("FBtn_Close");
            curObj.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
        }
	// Use this for initialization
	void Start () {

      
                // Marks the window as started, so a later ShowWindows call shows it at once
                // instead of after 0.1 s.
                _winStart = true;
		_Main = transform.parent.gameObject.GetComponent<GameMainUI> (); 
            _Title.GetComponent<UILabel>().text = "Friend List";


            StartCoroutine( Init());
	}

    public IEnumerator Init()
    {

        GameObject ngui_grid = null;

        // Polls once per second until the grid path resolves; if the grid never appears, the
        // coroutine keeps waiting and no rows are built.
        while (ngui_grid == null)
        {
                ngui_grid = GameObject.Find("Friend/FriendSView/FriendGrid");
             if( ngui_grid ==null)
             {
                   yield return new WaitForSeconds(1); 
             }
             else 
             {
                    break;
             }
        }
        UIGrid ngui_ui_grid = ngui_grid.GetComponent<UIGrid>();


        foreach (KeyValuePair<string, CFriendItemData> kvp in GameNetManger.i.FriendDic)
        {
            if (kvp.Key == GameNetManger.i.AccountID)
            {
                continue;
            }

            GameObject _gridItem = NGUITools.AddChild(ngui_grid, GameManager.I._ResManager["Con_Friend"]);

                     _gridItem.name = kvp.Key;
                    Global.Log("Add" + kvp.Key);
            // GetComponentsInChildren includes the row's own Transform as well as nested ones; a
            // child whose tag matches none of the four cases is left as it is.
            Transform[] allChildren = _gridItem.GetComponentsInChildren<Transform>();
            foreach (Transform child in allChildren)
                   {
                        Global.Log("Tag:" + child.gameObject.tag);
                         if (child.gameObject.tag == "FriendHead")
                         {
                             UITexture _ItemHead = child.gameObject.GetComponentInChildren<UITexture>();
                             _ItemHead.mainTexture = kvp.Value.mPicture;
                             Global.Log("value:" + kvp.Value.picurl);
                    }
                    else if (child.gameObject.tag == "FriendLable")
                   {
                         UILabel _ItemName = child.gameObject.GetComponent<UILabel>();
                         _ItemName.text = kvp.Value.name;
                         Global.Log("value:" + kvp.Value.name);
                    }
                    else if (child.gameObject.tag == "FriendBtnRec")
                    {
                        UILabel _BtnLabel = child.gameObject.GetComponentInChildren<UILabel>();
                         _BtnLabel.text = "Ask Friends";                       
                        Global.Log("value:" + _BtnLabel.text);
                            UIButton ub = child.gameObject.GetComponent<UIButton>();
                          // This renames the button's GameObject to the friend key; OnBtnRecClick
                          // reads it back through UIButton.current.name, so another name here
                          // breaks the lookup.
                          ub.name = kvp.Key;
                          EventDelegate.Add(ub.onClick, OnBtnRecClick);
                          if ( kvp.Value.gettili ==true)
                         {
                             ub.isEnabled = false;
                         }
                         else
                         {

                             ub.isEnabled = true;
                         }
                    }

                    else if (child.gameObject.tag == "FriendBtnSend")
                    {
                        UILabel _BtnLabel = child.gameObject.GetComponentInChildren<UILabel>();
                        _BtnLabel.text = "Send";
                        Global.Log("value:" + _BtnLabel.text);
                        UIButton ub = child.gameObject.GetComponent<UIButton>();
                        ub.name = kvp.Key;
                        EventDelegate.Add(ub.onClick, OnBtnRecSend);

                        if (kvp.Value.sendtili == true)
                        {
                            ub.isEnabled = false;
                        }
                        else
                        {

                            ub.isEnabled = true;
                        }
                    }
       
                }
        }
        // The rows were added after the grid's last layout, so this asks the grid to lay them out
        // again.
        ngui_ui_grid.repositionNow = true;
    }

    // Update is called once per frame
	void Update () {
	
	}

    public override void ShowWindows()
    {
        if (this.gameObject.activeSelf)

            return;

        this.gameObject.SetActive(true);

        // Start has not run yet, so the base display waits 0.1 s in IShowWindow.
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

    public void OnBtnRecClick()
    {        
        // There is no current button unless the call comes from an NGUI click, and then nothing
        // happens.
        if (UIButton.current == null)
            return;

        string rec_id =  UIButton.current.name;

        Global.Log("Rec"+rec_id);
        Dictionary<string, CFriendItemData> friends = GameNetManger.i.FriendDic;
     
        if (friends.ContainsKey(rec_id))
        {
            // The flag is set before SendMail and the button is disabled, so two quick clicks on
            // one row send one mail.
            if (friends[rec_id].gettili == true)
                return;
            friends[rec_id].gettili = true;
            GameNetManger.i.SendMail(rec_id, 0);
            UIButton.current.isEnabled = false;
        }



    }
    public void OnBtnRecSend()
    {
        if (UIButton.current == null)
            return;

        string send_id = UIButton.current.name;
        Global.Log("Send" + send_id);
        Dictionary<string, CFriendItemData> friends = GameNetManger.i.FriendDic;

        if (friends.ContainsKey(send_id))
        {
            if (friends[send_id].sendtili == true)
                return;           
            // This passes the friend's stored id rather than the dictionary key, and sets the flag
            // only after the call.
            GameNetManger.i.sendlife(friends[send_id].id);
            friends[send_id].sendtili = true;
            UIButton.current.isEnabled = false;

        }
    }
    public void OnBtnClose()
	{
		_Main.HideWinPanel ("Friend");
	}

}
