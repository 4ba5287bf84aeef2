// Stands in for NGUI's UIPanel: draws the widgets under it; a panel with a clip region shows only the widgets that overlap it.
using System;
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] int mDepth;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    // Clip region in the panel's own space: centre (x, y), width z and height w; no clipping while
    // the width or height is 0.
    public Vector4 baseClipRegion;

    // Moves the clip region inside the panel (a scroll view moves it against the panel's motion).
    public Vector2 clipOffset;

    // The nearest panel on the object or above it.
    internal static UIPanel Find(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            UIPanel panel = NGUITools.GetExisting<UIPanel>(t.gameObject);
            if (panel != null) return panel;
        }
        return null;
    }

    // The widget's rectangle (centred on its position, its size scaled by the scales on the way up),
    // brought into this panel's space, overlaps the clip region.
    internal bool IsVisible(UIWidget w)
    {
        if (baseClipRegion.z <= 0f || baseClipRegion.w <= 0f) return true;
        float x = 0f, y = 0f, sx = 1f, sy = 1f;
        if (w.transform != transform)
        {
            Vector3 p = w.transform.localPosition;
            Vector3 s = w.transform.localScale;
            x = p.x;
            y = p.y;
            sx = s.x;
            sy = s.y;
            for (Transform t = w.transform.parent; t != null && t != transform; t = t.parent)
            {
                p = t.localPosition;
                s = t.localScale;
                x = x * s.x + p.x;
                y = y * s.y + p.y;
                sx *= s.x;
                sy *= s.y;
            }
        }
        float cx = baseClipRegion.x + clipOffset.x;
        float cy = baseClipRegion.y + clipOffset.y;
        return Math.Abs(x - cx) < (w.width * Math.Abs(sx) + baseClipRegion.z) / 2f
            && Math.Abs(y - cy) < (w.height * Math.Abs(sy) + baseClipRegion.w) / 2f;
    }
}
