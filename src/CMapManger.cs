/*
 * Component whose handlers only write to the log: a fixed message on enable, and the selected
 * object's name in OnSelectItem.
 */
using UnityEngine;

//-----------------------------------------------------------------------
// 关卡地图管理类.
//-----------------------------------------------------------------------
public class CMapManger : MonoBehaviour {

	void Start () {}
    void Awake() {}
    void OnEnable() { Debug.Log("OnEnable");  }
    public void OnSelectItem(GameObject go) {
        Debug.Log("选择:" + go.name);
    }
}
