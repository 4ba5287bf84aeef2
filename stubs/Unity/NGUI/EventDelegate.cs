// Stands in for NGUI's EventDelegate: a callback kept in a list (UIButton.onClick, UITweener.onFinished...) and run from it.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    // Run once: Execute takes it out of its list.
    public bool oneShot;

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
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
