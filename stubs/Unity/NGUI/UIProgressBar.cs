// Stands in for NGUI's UIProgressBar: a bar filled to its value, from 0 to 1.
using System;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Math.Max(0f, Math.Min(1f, value)); }
    }
}
