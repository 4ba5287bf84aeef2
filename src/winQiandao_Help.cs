/*
 * Two small NGUI popups that remove themselves. winQiandao_Help turns its close button's click
 * sound on or off from the user's sound-effect flag, and destroys its own object when closed.
 * winQiandao_Tips fills a scene-wide icon sprite and reward label, found by object name, and
 * destroys itself when SacaleToEnd is called.
 */
using UnityEngine;
   
public class winQiandao_Help: MonoBehaviour {
	public GameMainUI _Main;
    public winQiandao_Help(){

	}
    public void SetAudioEffect() {
        GameObject btnclose = GameObject.Find("qdh_Close");
        btnclose.GetComponent<UIPlaySound>().enabled = Global.g_UserData.AudioEffect;
    }
    void Start () {
        SetAudioEffect();
	}
    void Update() {
    }

    public void OnBtnClick1()
    {
        Debug.Log("Click Help close");
        NGUITools.Destroy(this.gameObject);
    }
 
}

public class winQiandao_Tips : MonoBehaviour {
    public string picname = string.Empty;
    public string destext = string.Empty;

    void Start()
    {
    }
    void Update()
    {
    }

    public void InitTips(string objname, string strtext)
    {
        GameObject spr_icon = GameObject.Find("Spr_icon");
        spr_icon.GetComponent<UISprite>().spriteName = objname;

        spr_icon = GameObject.Find("Lab_Jiangli");
        spr_icon.GetComponent<UILabel>().text = strtext;
    }

    public void SacaleToEnd()
    {
        Debug.Log(  "可以删除了");
        NGUITools.Destroy(this.gameObject);
    }
}
