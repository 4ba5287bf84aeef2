using UnityEngine;

/// <summary>
/// Help window; the first button hides the panel registered as "Help".
/// </summary>
public class winHelp : winBase {

	// Use this for initialization

	public GameMainUI _Main;

	void Start () {
		_Main = transform.parent.gameObject.GetComponent<GameMainUI> ();  
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnBtnClick1()
	{
		_Main.HideWinPanel("Help");
	}
	public void OnBtnClick2()
	{

	}

}
