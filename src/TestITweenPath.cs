using UnityEngine;
using System.Collections;

public class TestITweenPath : MonoBehaviour {

    public string Name = string.Empty;
    void Start()
    {
        // The path name must exist; tb[0] assumes at least one point.
        Vector3 [] tb = iTweenPath.GetPath(Name);
        // Starts at the first point because movetopath is false.
        transform.localPosition = tb[0];
        Hashtable t = new Hashtable();
        t.Add("islocal", true);
        t.Add("loopType", iTween.LoopType.loop);
        t.Add("path",tb);
        t.Add("easeType", iTween.EaseType.linear);
        // Speed replaces time, so the duration grows with path length.
        t.Add("speed", 500f);
        t.Add("movetopath", false);
        iTween.MoveTo(this.gameObject,t);
        
    }
    void Update()
    {
    }
}
