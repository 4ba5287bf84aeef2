// Stands in for NGUI's UIScrollView: drags its panel's content by moving the panel and shifting the panel's clip region back.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public bool restrictWithinPanel = true;

    bool mStartKept;
    Vector3 mStartPosition;
    Vector2 mStartClipOffset;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    void Awake()
    {
        KeepStart();
    }

    void KeepStart()
    {
        if (mStartKept) return;
        mStartKept = true;
        mStartPosition = transform.localPosition;
        mStartClipOffset = panel.clipOffset;
    }

    // The content moves by relative; the clip region stays where it was on the screen.
    public void MoveRelative(Vector3 relative)
    {
        KeepStart();
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x + relative.x, pos.y + relative.y, pos.z + relative.z);
        UIPanel p = panel;
        p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
    }

    // Back to where the view started.
    public void ResetPosition()
    {
        KeepStart();
        transform.localPosition = mStartPosition;
        panel.clipOffset = mStartClipOffset;
    }
}
