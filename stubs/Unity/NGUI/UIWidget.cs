// Stands in for NGUI's UIWidget: a UI element with depth, size and colour, visible while inside its panel's clip region.
using System;
using UnityEngine;

public class UIWidget : UIRect
{
    [SerializeField] int mDepth;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] Color mColor = Color.white;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            mColor = c;
        }
    }

    // Active, and overlapping the clip region of the nearest panel above it (if that panel clips).
    public bool isVisible
    {
        get
        {
            if (!gameObject.activeInHierarchy) return false;
            UIPanel panel = UIPanel.Find(transform);
            return panel == null || panel.IsVisible(this);
        }
    }

    // No art gives a pixel size here, so only the position is put on whole pixels.
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), pos.z);
    }

    // Visibility is worked out each time it is asked for, so nothing is cached that could go stale.
    public void Invalidate(bool includeChildren)
    {
    }
}
