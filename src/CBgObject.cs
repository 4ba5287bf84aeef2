/*
 * Fills this object at startup with copies of mItemTemplate on an 18-row by 22-column grid and
 * leaves a rectangular hole in the middle empty.
 */
using UnityEngine;

public class CBgObject : MonoBehaviour {
    public GameObject mItemTemplate;
    public int m_offsetX = 1;
    public int m_offsetY = 1;
	
	void Start () {
	    for(int i = 0;i < 18;i++) {
            for (int j = 0; j < 22; j++) {
                var pos = new Vector3(400 - j * (40 - m_offsetX),580 - i * (70  + m_offsetY),0);
                // Cells with |x| under 300 and |y| under 400 are skipped; with both offsets at 1,
                // column 10 of row 5 lands at (10, 225) and stays empty.
                if(Mathf.Abs(pos.x) < 300 && Mathf.Abs(pos.y) < 400) {
                    continue;
                }
                GameObject item = NGUITools.AddChild(this.gameObject,mItemTemplate);
                item.gameObject.transform.localPosition = pos;
            }
        }
	}
    void Update() {

    }
}
