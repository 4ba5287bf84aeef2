/*
 * Puts this object at the first point of the named iTweenPath, in local space. It then starts an
 * endless linear ping-pong iTween that moves along the whole path at MoveSpeed.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(iTweenPath))]
public class AniPath : MonoBehaviour {
	public string PathName="";
	public float MoveSpeed = 300;
	// Use this for initialization
	void Start () 
	{
		Vector3[] path = iTweenPath.GetPath(PathName);
		transform.localPosition = path[0];
		Hashtable hash = new Hashtable ();
		hash.Add ("islocal",true);
		hash.Add ("loopType", iTween.LoopType.pingPong);
		hash.Add ("path", path);
		hash.Add ("easeType", iTween.EaseType.linear);
		hash.Add ("speed", MoveSpeed);
		hash.Add ("movetopath", false);
		iTween.MoveTo (gameObject, hash);
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
}
