/*
 * Slides mObj in at start after storing 900 as its offset. The back button returns to scene 1
 * after the exit tween, while the other handlers only log.
 */
using UnityEngine;

public class SelectLevel : SceneBase  {

    public GameObject mObj;

    void Start()
    {
        Offset(900);
        Add(mObj, Orientation.Up ,new Vector3(0f,0f,0f));
        FirstAction();
    }

    void Update()
    {

    }

    public void OnBackClick()
    {
        LoadLevel(1);
        LastAction();
    }

    public void OnShopClick()
    {
        Debug.Log("woca1");
    }

    public void OnSelectLevelClick(GameObject obj)
    {
        print("click:" + obj.name);
    }

    public void OnSelectLevelLockClick(GameObject obj)
    {
        print("click1:" + obj.name);
    }
}
