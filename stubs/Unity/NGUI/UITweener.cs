// Stands in for NGUI's UITweener: the base of the Tween* components, which move a value from where it was to a target over time and then run onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear = 0,
        EaseIn = 1,
        EaseOut = 2,
        EaseInOut = 3,
    }

    // The tweener whose onFinished delegates are running.
    public static UITweener current;

    public Method method = Method.Linear;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;

    public void AddOnFinished(EventDelegate del)
    {
        EventDelegate.Add(onFinished, del);
    }

    // Puts the value at this point (0 = from, 1 = to) of the way.
    protected abstract void OnUpdate(float factor);

    // The tweener of this type on the object (added when missing) set to run anew for this long;
    // Begin of each type then sets its from (the present value) and to.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.enabled = true;
        return comp;
    }

    void Update()
    {
        mFactor = duration > 0f ? Math.Min(1f, mFactor + Time.deltaTime / duration) : 1f;
        OnUpdate(Ease(mFactor));
        if (mFactor < 1f) return;

        // Finished: stop before the delegates run, so that one of them may start this tweener again.
        enabled = false;
        UITweener before = current;
        current = this;
        EventDelegate.Execute(onFinished);
        current = before;
    }

    float Ease(float t)
    {
        switch (method)
        {
            case Method.EaseIn: return 1f - (float)Math.Cos(t * Math.PI / 2.0);
            case Method.EaseOut: return (float)Math.Sin(t * Math.PI / 2.0);
            case Method.EaseInOut: return 0.5f - 0.5f * (float)Math.Cos(t * Math.PI);
            default: return t;
        }
    }

    internal static Vector3 Lerp(Vector3 from, Vector3 to, float f)
    {
        return new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
    }
}
