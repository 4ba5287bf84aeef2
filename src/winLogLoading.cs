/*
 * Waits 4.5 seconds after Start, then scales this object to 5x while fading its alpha to zero over
 * 1.1 seconds and destroys _LogAni at once. When the scale tween completes, DeleteWin calls
 * initmmpay and destroys _LogAniWin.
 */
using UnityEngine;

public class winLogLoading : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Invoke("CloseWin",4.5f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void CloseWin()
	{
		iTween.ScaleTo(this.gameObject,iTween.Hash("easeType",iTween.EaseType.linear,"time",1.1f,"scale",new Vector3(5f,5f,1f),
			"oncomplete","DeleteWin","oncompleteparams","end","oncompletetarget", this.gameObject));
	TweenAlpha.Begin(this.gameObject,1.1f,0);
		NGUITools.Destroy(Global.g_MainUI._LogAni.gameObject);
			Global.g_MainUI._LogAni = null;
	}
	
	/// <summary>
	/// iTween calls this by name, passing the oncompleteparams value "end", which is not read.
	/// </summary>
	void DeleteWin(string str)
	{
	    Global.g_Share.initmmpay("YOUR_MM_APP_ID","YOUR_MM_APP_KEY","UI Root");
		NGUITools.Destroy(Global.g_MainUI._LogAniWin.gameObject);
			Global.g_MainUI._LogAniWin = null;
	}
}
