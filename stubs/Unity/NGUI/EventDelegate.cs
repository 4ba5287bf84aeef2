// Stands in for NGUI's EventDelegate: a callback kept in a list (UIButton.onClick, UITweener.onFinished...) and run from it:
// a callback of the code, or, wired in a prefab, a method of a target script with its argument if it takes one.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // Run once: Execute takes it out of its list.
    public bool oneShot;

    // Wired in a prefab: the script and its method, and the method's one argument if it takes one. A script
    // of the scene, which a prefab cannot hold, is named by its type and found at or above the clicked button.
    public MonoBehaviour target;
    public string targetType;
    public string methodName;
    public string argument;

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        MonoBehaviour script = target != null ? target : SceneTarget();
        MethodInfo method = script == null ? null
            : script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null) return false;
        ParameterInfo[] ps = method.GetParameters();
        method.Invoke(script, ps.Length == 0 ? null : new object[] { Convert.ChangeType(argument, ps[0].ParameterType) });
        return true;
    }

    MonoBehaviour SceneTarget()
    {
        if (targetType == null || UIButton.current == null) return null;
        Type type = Prefab.FindType(targetType);
        for (Transform t = UIButton.current.transform; t != null; t = t.parent)
        {
            Component c = t.GetComponent(type);
            if (c != null) return (MonoBehaviour)c;
        }
        return null;
    }
    // A callback already in the list is not added twice: the entry holding it is returned.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate existing in list)
        {
            if (existing.mCallback == callback) return existing;
        }
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    internal static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null || del == null) return;
        foreach (EventDelegate existing in list)
        {
            if (existing == del || existing.mCallback == del.mCallback) return;
        }
        list.Add(del);
    }

    // Runs the delegates the list holds when called; delegates added by them wait for the next
    // Execute. A one-shot delegate leaves the list before it runs, so it may add itself again.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        EventDelegate[] running = list.ToArray();
        foreach (EventDelegate del in running)
        {
            if (del.oneShot) list.Remove(del);
            del.Execute();
        }
    }
}
