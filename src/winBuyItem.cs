/*
 * Runs a purchase window for one shop item. InitGameItem records the item id and, one second
 * later, adds that item's prefab and description to the window. Update keeps the prefab pinned in
 * place every frame. The confirm handler asks the user data to buy the id. On success it refreshes
 * whichever of the start-game and battle windows is active, then discards the prefab and hides the
 * panel; on failure it opens the recharge window.
 */
using UnityEngine;
using System.Collections;

public class winBuyItem : winBase 
{
	public GameMainUI _Main;

	public GameObject	_Title;
	public GameObject	_Des;
	
	/// <summary>
	/// Id of the item on show; both close paths reset it to 0, so a later request for the same id
	/// is treated as new.
	/// </summary>
	private int			_GameID;
	private GameObject	_GameItem;

	/// <summary>
	/// Moves the backdrop, labels and buttons toward spots 960 units above where they sit now, each
	/// with its own timing values, then marks the window as started.
	/// </summary>
	private void WindowAniItemGet() {
		GameObject _winobj = GameObject.Find("MidBack1");
		Vector3 src = _winobj.transform.localPosition; 
		Vector3 dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.3f,0f,"easeInOutBack");

		_winobj = GameObject.Find("Buy_Lab_title");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.2f,0.3f,"easeInOutBack");

		_winobj = GameObject.Find("Buy_Lab_shuoming");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.3f,0.4f,"easeInOutBack");

		_winobj = GameObject.Find("BuyOk");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.2f,0.35f,"easeInOutBack");

		_winobj = GameObject.Find("Close");
		src = _winobj.transform.localPosition; 
		dst = new Vector3(_winobj.transform.localPosition.x, _winobj.transform.localPosition.y + 960, _winobj.transform.localPosition.z);
		AddMoveObj(_winobj,src,dst,0.3f,0.45f,"easeInOutBack");
		_winStart = true;
	}
	
	public override void ShowWindows()
	{
		// A repeat call while already shown is ignored. On first activation Start has not yet run,
		// so _winStart is still false and the base show is delayed 0.1 s by the coroutine.
		if(gameObject.activeSelf)return;
		gameObject.SetActive(true);
		if(false == _winStart){
			StartCoroutine(IShowWindow());
			return;
		}
		base.ShowWindows();
		SetAudioEffect();

		// Re-enables the confirm button, which OnBtnClick2 disables during a purchase and leaves
		// disabled when the purchase succeeds and the panel closes.
		GameObject _btn1 = GameObject.Find("BuyOk");
		_btn1.GetComponentInChildren<UIButton>().isEnabled = true;
	}
	public IEnumerator  IShowWindow(){
		yield return new WaitForSeconds(0.1f);
		base.ShowWindows();
		SetAudioEffect();

		GameObject _btn1 = GameObject.Find("BuyOk");
		_btn1.GetComponentInChildren<UIButton>().isEnabled = true;
	}
	public void SetAudioEffect(){
		GameObject _btn = GameObject.Find("BuyOk");
		_btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
		_btn = GameObject.Find("Close");
		_btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
	}

	void Start () {
		_Main = transform.parent.gameObject.GetComponent<GameMainUI>();
		_Title.GetComponent<UILabel>().text = "道具购买";

		GameObject _btn2 = GameObject.Find("BuyOk");
		_btn2.GetComponentInChildren<UILabel>().text = "确认购买";
		WindowAniItemGet();
	}
	
	void Update () {
		// Holds the prefab at (0,117,0) every frame, overriding the (0,0,0) set when it is
		// created.
		if(_GameItem){
			_GameItem.transform.localPosition = new Vector3(0,117,0);
		}
	}
	
	public void InitGameItem(int nItemID){
		// The same id is already shown, so the existing prefab is kept rather than rebuilt.
		if(_GameID == nItemID){
			return;
		}

		_GameID = nItemID;

		//删除老的物体
		if(_GameItem){
			Destroy(_GameItem);
		}
		_GameItem = null;
		StartCoroutine(CreateBuyItem());
	}

	public IEnumerator CreateBuyItem(){
		yield return new WaitForSeconds(1);

		// The resource key is built from the id; for example, id 11002 gives "Item_11002".
		GameObject _prefab = GameManager.I._ResManager["Item_"+_GameID];
		_GameItem=NGUITools.AddChild(gameObject, _prefab);
		_GameItem.transform.localPosition = new Vector3(0,0,0);
		_Des.GetComponent<UILabel>().text = CShopManger.i.GetSysShopItem(_GameID)._ItemDetailDes;
	}

	public void OnBtnClick1(){
		winBattle _mwinBattle = Global.g_MainUI.GetwinBattle();
		GameObject _go = _mwinBattle.gameObject; 
		// Closing from inside a battle sets the level back to the playing status.
		if(_go.activeSelf){
			Global.g_LevelManger.SetGameStatus(HLHexagonMap.GameStatus.game_playing);
		}

		if(_GameItem){
			Destroy(_GameItem);
		}
		_GameItem = null;
		_GameID = 0;
		_Main.HideWinPanel("BuyItem");
	}

	public void OnBtnClick2(){
		// The button is disabled first so a second tap cannot buy again. It is re-enabled below on
		// failure, or by the next ShowWindows.
		UIButton.current.isEnabled = false;
		if(Global.g_UserData.BuyItem(_GameID)){
			//更新winstartgame
			winStartGame _mwinStar = Global.g_MainUI.GetwinStartGame();
			GameObject _go = _mwinStar.gameObject; 
			if(_go.activeSelf){
				Global.g_MainUI.GetwinStartGame().UpdateItemInfo();
			}
			
			//更新winbattle
			winBattle _mwinBattle = Global.g_MainUI.GetwinBattle();
			_go = _mwinBattle.gameObject; 
			if(_go.activeSelf){
				Global.g_MainUI.GetwinBattle().UpdateItemInfo();
				Global.g_LevelManger.SetGameStatus(HLHexagonMap.GameStatus.game_playing);
			}
			
			//删除老的物体
			if(_GameItem){
				Destroy(_GameItem);
			}
			_GameItem = null;
			_GameID = 0;
			_Main.HideWinPanel("BuyItem");
		}
		else{
			UIButton.current.isEnabled = true;
			_Main.GetwinMain().PopChongZhi();
		}
	}
}
