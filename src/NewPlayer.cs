/*
 * Guides a tutorial through steps. Progress is kept per level in ZYStatus. Start hides the guide,
 * Init shows the message and icon for the saved step, and Next advances only when num matches
 * limitArray for the current step and saves the new index. Start must have found the NewPlayer
 * object before Init runs.
 */
using UnityEngine;

[AddComponentMenu("HLTool/Hexagon/NewPlayer")]
public class NewPlayer : MonoBehaviour {
	public int stepMax;		// 总共有多少步
	public string[] msgArray;
	public string[] msgIcon;
	public int[] limitArray;
	public GameObject tip;
	public GameObject tipTxt;
	public GameObject tipIcon;
	public GameObject hand;
	/// <summary>
	/// Indexed by the 1-based numbers in msgIcon minus one.
	/// </summary>
	string[] iconSpriteNames = new string[]{"prompt_Normal","prompt_success","prompt_wakeup"};
	public NewPlayer() {
	}

	// Use this for initialization
	void Start () {
		// The cached reference stays usable after the object is deactivated, which GameObject.Find
		// would no longer return.
		mNewPlayer = GameObject.Find("NewPlayer");
		if (mNewPlayer == null)
		{
			return ;
		}
		if(hand.activeSelf){
			hand.SetActive(false);
			mNewPlayer.SetActive(false);
			tip.SetActive(false);
		}
	}
	int curIndex = 0; 	// 当前步数
	public void Init()
	{
		curIndex = Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).ZYStatus;
		if (curIndex < stepMax)
	    {
			hand.SetActive(true);
			mNewPlayer.SetActive(true);
			tip.SetActive(true);
			tipTxt.GetComponent<UILabel>().text = msgArray[curIndex];
			// msgIcon holds 1-based numbers as text into iconSpriteNames: "1" gives prompt_Normal, "3"
			// gives prompt_wakeup.
			int iconIndex = int.Parse(msgIcon[curIndex])-1;
			tipIcon.GetComponent<UISprite>().spriteName = iconSpriteNames[iconIndex];
			if(curIndex==1 && hand.activeSelf){
				hand.SetActive(false);
				GameObject.Find("NewPlayer").SetActive(false);
				Global.g_LevelManger.GetGameMapClass().mIsNewPlayerComplete = true;
			}
		}
		else
		{
			if(hand.activeSelf)
			{
				hand.SetActive(false);
				GameObject.Find("NewPlayer").SetActive(false);
				tip.SetActive(false);
			}
		}
	}
	GameObject mNewPlayer = null;
	public bool Next(int num)
	{
	    // A mismatch or an index past limitArray hides the guide and returns false without
	    // changing progress.
	    if(curIndex<limitArray.Length && limitArray[curIndex]==num)
	    {
	        curIndex++;
	        if (curIndex< msgArray.Length)
	        {
	            tipTxt.GetComponent<UILabel>().text = msgArray[curIndex];
	        }
			if (curIndex< msgIcon.Length)
	        {
				int iconIndex = int.Parse(msgIcon[curIndex])-1;
				tipIcon.GetComponent<UISprite>().spriteName = iconSpriteNames[iconIndex];
	        }

	        if (hand.activeSelf)
	        {
				hand.SetActive(false);
				GameObject.Find("NewPlayer").SetActive(false);
			}
			if (tip.activeSelf && num==0)
	        {
				tip.SetActive(false);
			}
			Global.g_UserData.GetUserLevelData(Global.g_SelCurLevel.levelid).ZYStatus =  curIndex;
			Global.g_UserData.SaveData();
			return true;

	    }
		else
		{
			if (hand.activeSelf)
	        {
				GameObject.Find("NewPlayer").SetActive(false);
				hand.SetActive(false);
				tip.SetActive(false);
			}
		}
		return false;
	}
}
