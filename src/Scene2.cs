/*
 * Registers Button1 and Button2 in Awake and slides them in; a click plays the exit tween and then
 * loads scene 1.
 */
using UnityEngine;
public class Scene2 : SceneBase
{   
    
    void Awake()
    {

        Add(GameObject.Find("Button1"), Orientation.Up, new Vector3(0f, 0f, 0f));
        Add(GameObject.Find("Button2"), Orientation.Down,  new Vector3(0f, 0f, 0f));
        FirstAction();
	}

    public void OnClick()
    {
        LoadLevel(1);
        LastAction();
    }
}
