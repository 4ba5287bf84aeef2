using UnityEngine;

public class Main : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void OnSClick()
	{
        // Loads the scene at index 2 in the build settings.
        Application.LoadLevel(2);
	}
}
