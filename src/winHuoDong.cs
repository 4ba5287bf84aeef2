using UnityEngine;

/// <summary>
/// Window with no behaviour of its own beyond what winBase provides.
/// </summary>
public class winHuoDong : winBase {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
