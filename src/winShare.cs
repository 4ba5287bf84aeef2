/*
 * A share panel. On Start it finds its GameMainUI parent and turns the click sounds of its four
 * share buttons and its close button on or off from the user's sound-effect flag.
 */
using UnityEngine;
   
public class winShare : MonoBehaviour {
	public GameMainUI _Main;
    public void SetAudioEffect()
    {
        GameObject btn = GameObject.Find("Btn_weixinquan");
        btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

        btn = GameObject.Find("Btn_qqfriend");
        btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

        btn = GameObject.Find("Btn_qqzone");
        btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

        btn = GameObject.Find("Btn_weixinfriend");
        btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;

        btn = GameObject.Find("ShareClose");
        btn.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
    }
    // Use this for initialization
	void Start () {
        // _Main comes from the direct parent, so the panel has to be created under the GameMainUI
        // object before Start runs.
        _Main = transform.parent.gameObject.GetComponent<GameMainUI>();

        SetAudioEffect();
    }
    
	void Update () {
	
	}
    
    public void OnBtnClick1()
    {
    }

    public void OnBtnClick2()
    {
    }

    public void OnBtnClick3()
    {
    }

    public void OnBtnClick4()
    {
    }

    public void OnBtnClick5()
    {
    }
}
