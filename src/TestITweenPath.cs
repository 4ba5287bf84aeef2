/*
 * Places the object at the first point of the iTween path named Name, then moves it along that
 * path in local space on a loop at a constant speed of 500.
 */
using UnityEngine;
using System.Collections;

public class TestITweenPath : MonoBehaviour {

    public string Name = string.Empty;
    void Start()
    {
        // The path name must exist; path[0] assumes at least one point.
        Vector3 [] path = iTweenPath.GetPath(Name);
        transform.localPosition = path[0];
        Hashtable hash = new Hashtable();
        hash.Add("islocal", true);
        hash.Add("loopType", iTween.LoopType.loop);
        hash.Add("path",path);
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("speed", 500f);
        // False, so the motion starts at path[0] with no lead-in curve.
        hash.Add("movetopath", false);
        iTween.MoveTo(this.gameObject,hash);
        
    }
    void Update()
    {
    }
}
