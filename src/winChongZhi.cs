/*
 * Builds and runs the recharge list. After the window starts, a coroutine waits until the grid
 * object exists. It then adds one entry per recharge item, filling each entry's icons, amount,
 * description and button label from the shop manager and wiring each button to a fixed-index
 * handler. A click sends a per-id pay code to the billing call, or in debug mode credits the
 * currency directly. OnBuyMessage receives the "status:id" result and credits the currency on
 * "ok".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

public class winChongZhi : winBase {
	public GameMainUI	_Main;
	public GameObject	_Title;
	/// <summary>
	/// Read by OnBtnClose, which refuses to close while it is true. The "remove" and "error"
	/// results clear it.
	/// </summary>
	private bool misOK;

	[DllImport ("__Internal")]  
	private static extern bool CanPurchase(string obj,string fun);
	
	[DllImport ("__Internal")]  
	private static extern void Buy(string identifier, int quantity);
	
	[DllImport ("__Internal")]  
	private static extern void Alert(string msg);

	void Awake () {
	}

	private void WindowAniItemGet() {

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
		GameObject _ObjClose = GameObject.Find("cz_btn_close");
		_ObjClose.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
	}
	
	private static Dictionary<string ,int> dd;
	void Start () {

		// Set here because WindowAniItemGet is empty, so later ShowWindows calls skip the delayed
		// path.
		_winStart = true;
		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();
		_Title.GetComponent<UILabel>().text = "兑换金砖";
		StartCoroutine(Init());
	}
	IEnumerator Init()
	{
		GameObject ngui_grid = null;
		// Polls once a second until the grid exists under its full path in the scene.
		while (ngui_grid == null)
		{
			ngui_grid = GameObject.Find("Chongzhi/CZItemView/CZItemSView/CZGrid");
			if (ngui_grid == null)//提取界面对象，直到找到对象为止
			{
				yield return new WaitForSeconds(1.0f);
			}
			else
			{
				break;
			}
		}

		UIGrid ngui_ui_grid = ngui_grid.GetComponent<UIGrid>();


		// Items are numbered from 1 and looked up as "ios_" plus the index, so entry 3 shows item
		// "ios_3".
		for (int i = 1; i <= CShopManger.i.GetSysCZItemCount(); ++i)
		{
			GameObject _gridItem = NGUITools.AddChild(ngui_grid, GameManager.I._ResManager["Con_chongzhi_0"]);
			_gridItem.name = "CZItem_"+i;
			Transform[] allChildren = _gridItem.GetComponentsInChildren<Transform>();
			CChongZhiItem ItemInfo =  CShopManger.i.GetSysCZItem("ios_"+i);
			foreach (Transform child in allChildren)
			{
				// This check is separate from the chain below, so a child matching it is still
				// tested against the other tags.
				if(child.gameObject.tag=="CZActiveIcon"){
					UISprite _ItemIcon =child.gameObject.GetComponent<UISprite>();
					_ItemIcon.spriteName = ItemInfo._ActiveIcon;
				}

				if(child.gameObject.tag=="CZIcon"){
					UISprite _ItemIcon =child.gameObject.GetComponent<UISprite>();
					_ItemIcon.spriteName = ItemInfo._ItemIcon;
				}
				else if(child.gameObject.tag=="CZCoins"){
					UILabel _ItemName =child.gameObject.GetComponent<UILabel>();
					_ItemName.text = ItemInfo._nItemNum.ToString();
				}
				else if(child.gameObject.tag=="CZDes"){
					UILabel _ItemName =child.gameObject.GetComponent<UILabel>();
					_ItemName.text = ItemInfo._ItemDes;
				}
				else if(child.gameObject.tag=="CZBtn1"){
					UILabel _ItemPrice =child.gameObject.GetComponentInChildren<UILabel>();
					_ItemPrice.text = ItemInfo._ItemBtnName;

					UIButton ub = child.gameObject.GetComponent<UIButton>();
					// Only indices 1 to 8 get a click handler; any later entry gets none.
					switch(i){
					case 1:{
						EventDelegate.Add(ub.onClick,OnBtnItem1Click);
						break;
					}
					case 2:{
						EventDelegate.Add(ub.onClick,OnBtnItem2Click);
						break;
					}
					case 3:{
						EventDelegate.Add(ub.onClick,OnBtnItem3Click);
						break;
					}
					case 4:{
						EventDelegate.Add(ub.onClick,OnBtnItem4Click);
						break;
					}
					case 5:{
						EventDelegate.Add(ub.onClick,OnBtnItem5Click);
						break;
					}
					case 6:{
						EventDelegate.Add(ub.onClick,OnBtnItem6Click);
						break;
					}
					case 7:{
						EventDelegate.Add(ub.onClick,OnBtnItem7Click);
						break;
					}
					case 8:{
						EventDelegate.Add(ub.onClick,OnBtnItem8Click);
						break;
					}
					}
				}
			}
		}
		// Tells the NGUI grid to lay out the newly added children.
		ngui_ui_grid.repositionNow=true;
	}
	
	void Update () {
	}
	
	public void OnBtnClose(){
		if(misOK)return;
		_Main.HideWinPanel("Chongzhi");
	}
	
	public void OnBtnItem1Click()
	{
		BuyApppItem("ios_1", 1);
	}
	public void OnBtnItem2Click()
	{
		BuyApppItem("ios_2", 1);
	}
	public void OnBtnItem3Click()
	{
		BuyApppItem("ios_3", 1);
	}
	public void OnBtnItem4Click()
	{
		BuyApppItem("ios_4", 1);
	}
	public void OnBtnItem5Click()
	{
		BuyApppItem("ios_5", 1);
	}
	public void OnBtnItem6Click()
	{
		BuyApppItem("ios_6", 1);
	}
	public void OnBtnItem7Click()
	{
		BuyApppItem("ios_7", 1);
	}
	public void OnBtnItem8Click()
	{
		BuyApppItem("ios_8", 1);
	}

	public void BuyApppItem(string appid, int quity)
	{
		// The debug path adds the item's amount to the balance, saves it and refreshes the money
		// display without billing.
		if(Global.g_MainUI._DEBUG){
			//门神处理，添加余额
			CChongZhiItem _pay = CShopManger.i.GetSysCZItem(appid);
			Debug.Log("BuyApppItem "+appid);
			Global.g_UserData.CZMoeny += _pay._nItemNum;
			Global.g_UserData.SaveData();
			Global.g_MainUI.GetwinMain().UpdateRMBMoney();
		}
		else{
			Global.Log("Buy Appid="+appid);
			// Ids without a case reach the default branch and send no billing request.
			switch(appid){
				case "ios_1":{
					Global.g_Share.mmbilling("YOUR_PAYCODE_1", 1);
					break;
				}
				case "ios_2":{
					Global.g_Share.mmbilling("YOUR_PAYCODE_2", 1);
					break;
				}
				case "ios_3":{
					Global.g_Share.mmbilling("YOUR_PAYCODE_3", 1);
					break;
				}
				case "ios_4":{
					Global.g_Share.mmbilling("YOUR_PAYCODE_4", 1);
					break;
				}
				case "ios_5":{
					Global.g_Share.mmbilling("YOUR_PAYCODE_5", 1);
					break;
				}
				case "ios_6":{
					Global.g_Share.mmbilling("YOUR_PAYCODE_6", 1);
					break;
				}
				default:
					break;
			}
		}
	}
	
	public static bool IsCanPurchase()
	{
		if(!Global.g_MainUI._DEBUG){
			return true;
		}
		else{
			return true;
		}
	}
	
	public static void SysAlert(string msg)
	{
		Global.Log("SysAlert:"+msg);
	}
	
	/// <summary>
	/// Expects "status:id" text. For example, "ok:ios_2" credits item ios_2's amount, saves and
	/// refreshes the display. An empty string is ignored.
	/// </summary>
	public void OnBuyMessage(string str)
	{
		Global.Log(str);
		if(str.Length > 0){
			string[] strs = str.Split(':');
			if(strs[0] == "ok"){
				CChongZhiItem _pay = CShopManger.i.GetSysCZItem(strs[1]);
				Global.g_UserData.CZMoeny += _pay._nItemNum;
				Global.g_UserData.SaveData();
				Global.g_MainUI.GetwinMain().UpdateRMBMoney();
				Global.Log("充值成功");
			}
			else if(strs[0] == "no"){
			}
			else if(strs[0] == "remove"){
				misOK = false;
			}
			else if(strs[0] == "error"){
				misOK = false;
			}
		}
	}

	

}
