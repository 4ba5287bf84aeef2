/*
 * Test scene that registers nine named objects to slide in and plays their entry tweens at start.
 * A click or FreeScene destroys the scene root directly, with no exit tween and no scene load.
 */
using UnityEngine;
public class TestWin : SceneBase
{   
    
    void Awake()
    {
    }

	void Start () {
        // GameObject.Find returns null for missing or inactive objects, and Add calls SetActive on
        // whatever it receives, so each name must be active at Start.
        Add(GameObject.Find("btn_start"),       Orientation.Down, new Vector3(0f, 0f, 0f));
        Add(GameObject.Find("spr_starbg_1"),    Orientation.Down, new Vector3(0f, 0f, 0f));
        Add(GameObject.Find("spr_starbg_2"),    Orientation.Down, new Vector3(0f, 0f, 0f));
        Add(GameObject.Find("spr_starbg_3"),    Orientation.Down, new Vector3(0f, 0f, 0f));
        Add(GameObject.Find("Sprite_1"),        Orientation.Down, new Vector3(0f, 0f, 0f));
        Add(GameObject.Find("Sprite_2"),        Orientation.Down, new Vector3(0f, 0f, 0f));
        Add(GameObject.Find("Sprite_3"),        Orientation.Down, new Vector3(0f, 0f, 0f));
        Add(GameObject.Find("Sprite_4"),        Orientation.Down, new Vector3(0f, 0f, 0f));
        Add(GameObject.Find("stargamebg"),      Orientation.Down, new Vector3(0f, 0f, 0f));
        FirstAction();
	}

    public void OnClick()
    {
        Debug.Log("Destory");       

        Destroy(this.gameObject);
    }

    public void FreeScene()
    {
        Destroy(this.gameObject);
    }
}
