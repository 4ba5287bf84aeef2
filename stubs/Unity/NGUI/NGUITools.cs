// Stands in for NGUI's NGUITools: helpers to add children and widgets, destroy, find a component above, play a sound, pick a number.
using UnityEngine;

public static class NGUITools
{
    static AudioSource mSoundSource;

    // A copy of the prefab under parent, placed at its origin (position zero, no rotation, scale one)
    // on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            PlaceUnder(go, parent);
        }
        return go;
    }

    static void PlaceUnder(GameObject go, GameObject parent)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    // A new child object of go carrying a widget of type T, drawn above the widgets already under go.
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
        {
            if (w.depth > depth) depth = w.depth;
        }
        GameObject child = new GameObject(typeof(T).Name);
        PlaceUnder(child, go);
        T widget = child.AddComponent<T>();
        widget.depth = depth + 1;
        return widget;
    }

    // Destroys at the end of the frame, as Object.Destroy does; an object leaves its parent at once,
    // so the parent's children no longer count it.
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    // The first T on trans or on an object above it. When none has one, the nearest blank
    // placeholder on the way is given one (as GetComponent gives a placeholder one).
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = GetExisting<T>(t.gameObject);
            if (comp != null) return comp;
        }
        for (Transform t = trans; t != null; t = t.parent)
        {
            if (t.gameObject.isPlaceholder) return t.GetComponent<T>();
        }
        return null;
    }

    // The object's T if it has one; unlike GetComponent, never adds one to a placeholder.
    internal static T GetExisting<T>(GameObject go)
    {
        T[] found = go.GetComponents<T>();
        return found.Length > 0 ? found[0] : default(T);
    }

    // Plays the clip on the UI's sound source and returns that source; null when there is no clip.
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        if (clip == null) return null;
        if (mSoundSource == null)
        {
            mSoundSource = new GameObject("NGUI Sound").AddComponent<AudioSource>();
        }
        mSoundSource.clip = clip;
        mSoundSource.volume = volume;
        mSoundSource.pitch = pitch;
        mSoundSource.Play();
        return mSoundSource;
    }

    // An integer from min to max, both included.
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return Random.Range(min, max + 1);
    }
}
