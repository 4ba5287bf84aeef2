// Stands in for NGUI's TweenAlpha: fades the alpha of the object's widget or panel (UIRect).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    // The value itself, kept here too for an object with no widget or panel to fade.
    float mValue = 1f;

    internal float value
    {
        get
        {
            UIRect rect = NGUITools.GetExisting<UIRect>(gameObject);
            return rect != null ? rect.alpha : mValue;
        }
        set
        {
            mValue = value;
            UIRect rect = NGUITools.GetExisting<UIRect>(gameObject);
            if (rect != null) rect.alpha = value;
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return comp;
    }
}
