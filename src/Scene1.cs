/*
 * Slides its button in at start; a click records scene 2 and plays the exit before loading it.
 */
using UnityEngine;
public class Scene1 : SceneBase
{
    public GameObject btn;
    
    void Awake()
    {
    }

	void Start () {
        Add(btn, Orientation.Up, new Vector3(0f,0f,0f));
        FirstAction();
	}

    public void OnClick()
    {
        LoadLevel(2);
        LastAction();
    }
}
