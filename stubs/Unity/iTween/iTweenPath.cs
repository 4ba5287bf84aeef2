// Stands in for iTween's path component (iTweenPath): a named list of points that iTween.MoveTo can run along.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    static List<iTweenPath> mPaths = new List<iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    void OnEnable()
    {
        if (!mPaths.Contains(this)) mPaths.Add(this);
    }

    void OnDisable()
    {
        mPaths.Remove(this);
    }

    // The points of the enabled path of that name (any case) in the scene, or null.
    public static Vector3[] GetPath(string requestedName)
    {
        mPaths.RemoveAll(p => p == null);
        foreach (iTweenPath path in mPaths)
        {
            if (string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase)) return path.nodes.ToArray();
        }
        Debug.Log("iTweenPath: no path named " + requestedName);
        return null;
    }
}
