/*
 * A shop panel that builds one row per item ID in _ItemNO inside a grid and routes each row's buy
 * button to BuyItem with that row's ID. Start finds the parent GameMainUI, sets the title and
 * marks the panel started. ShowWindows activates the panel, then builds the rows and refreshes the
 * close button's click sound, either at once or after a 0.1-second delay through IShowWindow. Rows
 * are built only once, guarded by bInitOk. BuyItem opens the recharge panel when the price check
 * fails; otherwise it opens the purchase panel for that item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
   
public class winShopping : winBase {
	
	public GameMainUI _Main;
	public GameObject _Title;
	private UIToggle [] toggles;
	
	public GameObject _Item_num_1;
	public GameObject _Item_num_2;
	public GameObject _Item_num_3;
	public GameObject _Item_num_4;
	public GameObject _Item_num_5;
	/// <summary>
	/// This is set once the rows exist, so later shows add no duplicate rows or duplicate click
	/// handlers.
	/// </summary>
	public bool bInitOk;
	//商城商品列表；
	private int [] _ItemNO = new int [] { 10001 ,10003 ,10004 ,12001, 12002,12003,12004, 12005,12006 };  
    public winShopping(){
		
	}
    void WindowAniItemGet()
    {

    }
    public void SetAudioEffect()//设置音效
    {
        // The close button's click sound is enabled only while sound effects are on.
        GameObject btnclose = GameObject.Find("Btn_Close");
        btnclose.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
    }
    void Start () {
        _Main = transform.parent.gameObject.GetComponent<GameMainUI>();

        _Title.GetComponent<UILabel>().text = "游戏商城"; ;

        // Start only prepares _Main and the title; the rows are built later, when ShowWindows
        // runs.
        _winStart = true;
        return;
	}

    
    void Update () {
	
	}

    public override void ShowWindows()
    {
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);
        // Before Start has run, _Main is unset, so building the rows waits for IShowWindow.
        if (!_winStart)
        {
            StartCoroutine(IShowWindow());
            return;
        }

        base.ShowWindows();

        UpdateItemInfo();
        SetAudioEffect();
    }

    public IEnumerator IShowWindow()
    {
        yield return new WaitForSeconds(0.1f);
        base.ShowWindows();

        UpdateItemInfo();
        SetAudioEffect();
    }
    public void UpdateItemInfo()
    {
        // If the grid path is not found, bInitOk stays false and the next show tries again.
        if (!bInitOk)
        {
            // The lookup uses the full hierarchy path, which only succeeds while the Shopping
            // panel is active; this is why the build runs after SetActive.
            GameObject gobjgrid = GameObject.Find("Shopping/ItemView/ItemSView/ShopGrid");
            if (gobjgrid != null)
            {
                UIGrid grid = gobjgrid.GetComponent<UIGrid>();
                for (int i = 0; i < _ItemNO.Length; i++)
                {
                    // One row per ID, created from the "Con_shopitem" resource in _ItemNO order
                    // and named by ID; for example, ID 10003 gives "ShopItem_10003".
                    GameObject objRow = NGUITools.AddChild(gobjgrid, GameManager.I._ResManager["Con_shopitem"]);
                    objRow.name = "ShopItem_" + _ItemNO[i];

                    Transform[] allgameobjs = objRow.GetComponentsInChildren<Transform>();
                    // The icon, description and button caption for the row all come from the shop
                    // manager's record for this ID.
                    CShopItem objitem = CShopManger.i.GetSysShopItem(_ItemNO[i]);

                    // Children are matched by tag, not name. "ShopIcon" gets the icon sprite,
                    // "ShopItemDes" the description, and "ShopBtn_1" the caption and click
                    // handler; any other tag is left unchanged.
                    foreach (Transform child in allgameobjs)
                    {
                        if (child.gameObject.tag == "ShopIcon")
                        {
                            UISprite sprite = child.gameObject.GetComponent<UISprite>();
                            sprite.spriteName = objitem._ItemIcon;

                            Debug.Log(sprite.spriteName);
                        }
                        else if (child.gameObject.tag == "ShopItemDes")
                        {
                            UILabel label = child.gameObject.GetComponent<UILabel>();
                            label.text = objitem._ItemDes;

                        }
                        else if (child.gameObject.tag == "ShopBtn_1")
                        {

                            UILabel btnlabel = child.gameObject.GetComponentInChildren<UILabel>();
                            btnlabel.text = objitem._ItemBtnName;

                            UIButton btn = child.gameObject.GetComponent<UIButton>();
                            // Each ID maps to a handler that calls BuyItem with that same ID; for
                            // example, 12002 goes to OnBtnItem2Click and 12001 to OnBtnItem7Click.
                            // An ID with no case gets a caption but no handler.
                            switch (_ItemNO[i])
                            {
                                case 10001:
                                    EventDelegate.Add(btn.onClick,
                                    new EventDelegate.Callback(OnBtnItem1Click));
                                    break;

                                case 12002:
                                    EventDelegate.Add(btn.onClick,
                                    new EventDelegate.Callback(OnBtnItem2Click));
                                    break;
                                case 10003:
                                    EventDelegate.Add(btn.onClick,
                                    new EventDelegate.Callback(OnBtnItem3Click));
                                    break;
                                case 10004:
                                    EventDelegate.Add(btn.onClick,
                                    new EventDelegate.Callback(OnBtnItem4Click));
                                    break;
                                case 10005:
                                    EventDelegate.Add(btn.onClick,
                                    new EventDelegate.Callback(OnBtnItem5Click));
                                    break;
                                case 10006:
                                    EventDelegate.Add(btn.onClick,
                                    new EventDelegate.Callback(OnBtnItem6Click));
                                    break;
                                case 12001:
                                    EventDelegate.Add(btn.onClick,
                                    new EventDelegate.Callback(OnBtnItem7Click));
                                    break;
                                case 12003:
                                    EventDelegate.Add(btn.onClick,
                                    new EventDelegate.Callback(OnBtnItem8Click));
                                    break;
                                case 12004:
                                    EventDelegate.Add(btn.onClick,
                                    new EventDelegate.Callback(OnBtnItem9Click));
                                    break;
                                case 12005:
                                    EventDelegate.Add(btn.onClick,
                                    new EventDelegate.Callback(OnBtnItem10Click));
                                    break;
                                case 12006:
                                    EventDelegate.Add(btn.onClick,
                                    new EventDelegate.Callback(OnBtnItem11Click));
                                    break;
                                default:
                                    break;
                            };


                        }
                        else
                        {

                        }
                    }
                }

                // This makes the grid arrange the newly added rows on its next update.
                grid.repositionNow = true;
                bInitOk = true;
            }
        }
    }

    public void OnBtnClose()
    {
        _Main.HideWinPanel("Shopping");
    }

    /// <summary>
    /// Each OnBtnItemNClick passes a fixed ID to BuyItem. N is not the row's position in _ItemNO:
    /// OnBtnItem2Click buys 12002.
    /// </summary>
    public void OnBtnItem1Click()
    {
       BuyItem(10001);
    }

    public void OnBtnItem2Click()
    {
        BuyItem(12002);
    }

    public void OnBtnItem3Click()
    {
        BuyItem(10003);
    }

    public void OnBtnItem4Click()
    {
        BuyItem(10004);
    }

    public void OnBtnItem5Click()
    {
        BuyItem(10005);
    }

    public void OnBtnItem6Click()
    {
        BuyItem(10006);
    }

    public void OnBtnItem7Click()
    {
        BuyItem(12001);
    }

    public void OnBtnItem8Click()
    {
        BuyItem(12003);
    }
    public void OnBtnItem9Click()
    {
        BuyItem(12004);
    }

    public void OnBtnItem10Click()
    {
        BuyItem(12005);
    }

    public void OnBtnItem11Click()
    {
        BuyItem(12006);
    }

    /// <summary>
    /// The item's price comes from the shop manager's record. When CheckCostMoney returns false for
    /// that price, only the recharge panel opens. Otherwise the BuyItem panel is shown and then
    /// initialised with this ID.
    /// </summary>
    public void BuyItem(int nItemID)
    {
        Debug.Log("BuyItem "+nItemID);

        CShopItem objItem = CShopManger.i.GetSysShopItem(nItemID);
        int nNeedCost = objItem._ItemPrice;
        if (!Global.g_UserData.CheckCostMoney(nNeedCost))
        {
            _Main.ShowWinPanel("Chongzhi");
            return;
        }

        _Main.ShowWinPanel("BuyItem");
        _Main.GetwinBuyItem().InitGameItem(nItemID);
    }
}
