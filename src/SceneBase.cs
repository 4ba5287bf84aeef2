/*
 * Base for scenes whose UI pieces slide in when the scene starts and play an exit tween before the
 * next scene loads. A subclass calls Add for each piece and then FirstAction. To leave, it calls
 * LoadLevel with the target scene and then LastAction, which loads that scene additively one
 * second later. The static mPrvUIRoot carries the old scene's root across the load, so the next
 * scene's FirstAction can destroy it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class  SceneBase : MonoBehaviour {

    /// <summary>
    /// One registered piece: the object, its slide direction and an offset.
    /// </summary>
    class GameObject2
    {
        public GameObject mObj;
        public Orientation mOrientation;
        public Vector3 _offset = new Vector3(0f,0f);

        public GameObject2(GameObject obj, Orientation orientation, Vector3 offset)
        {
            mObj = obj;
            mOrientation = orientation;
            _offset = offset;
        }
    }
    
    AsyncOperation mAo;
    
    int mLoadSceneID;
    
    float mOffset = 960f;
    
    GameObject mCurUIRoot;

    /// <summary>
    /// Shared by every SceneBase subclass, so it holds the root of whichever scene ran FirstAction
    /// last.
    /// </summary>
    protected static GameObject mPrvUIRoot = null;
    
    List<GameObject2> mList = new List<GameObject2>();
    
    
    
    protected void Offset(float offset)
    {
        mOffset = offset;
    }
	
	public void  LoadLevel(int sceneid)
	{
    	// Only records the id; nothing loads until LastAction's delayed call, so this must be
    	// called first. If it is never called, the id stays 0.
    	mLoadSceneID = sceneid;
	}
	
	protected void Add(GameObject obj,Orientation orientation, Vector3 offset)
	{
    	// Hidden until FirstAction, so the piece does not show at its resting place before its
    	// tween starts.
    	obj.SetActive(false);
    	mList.Add(new GameObject2(obj,orientation,offset));
	}
	
	public void FirstAction()
	{
    
        mCurUIRoot = this.gameObject;
    
    	this.gameObject.SetActive(true);
    
    	// Every orientation case makes the same entry call, so pieces of all four directions enter
    	// from above.
    	for(int i=mList.Count,j=0; j<i; j++)
    	{
        	mList[j].mObj.SetActive(true);
        	switch(mList[j].mOrientation)
        	{
            	case Orientation.Up:
                	Action(mList[j].mObj , mList[j]._offset.x , mList[j]._offset.y , mList[j]._offset.z );
	                break;
	            case Orientation.Down:
	                Action(mList[j].mObj , mList[j]._offset.x , mList[j]._offset.y , mList[j]._offset.z );
	            	break;
            	case Orientation.Left:
                    Action(mList[j].mObj, mList[j]._offset.x, mList[j]._offset.y, mList[j]._offset.z);
                	break;
            	case Orientation.Right:
                    Action(mList[j].mObj, mList[j]._offset.x, mList[j]._offset.y, mList[j]._offset.z);
                	break;
        	}
        
    	}

        // The previous scene's root, kept alive by the additive load, is destroyed only after the
        // new pieces have started entering.
        if (mPrvUIRoot != null)
        {
            Destroy(mPrvUIRoot);
        }

        mPrvUIRoot = mCurUIRoot;
		Debug.Log ("FirstAction");
	}
	
	public void LastAction()
	{
    	for(int i=mList.Count,j=0; j<i; j++)
    	{
        	mList[j].mObj.SetActive(true);
        	switch(mList[j].mOrientation)
        	{
            	case Orientation.Up:
                	Action(mList[j].mObj , mList[j]._offset.x , mList[j]._offset.y , mList[j]._offset.z , true);
                	break;
            	case Orientation.Down:
                	Action(mList[j].mObj , mList[j]._offset.x , mList[j]._offset.y , mList[j]._offset.z , true);
                	break;
            	case Orientation.Left:
					Action(mList[j].mObj, mList[j]._offset.x, mList[j]._offset.y, mList[j]._offset.z, true);
                	break;
            	case Orientation.Right:
					Action(mList[j].mObj, mList[j]._offset.x, mList[j]._offset.y, mList[j]._offset.z, true);
                	break;
        	}
    	}
    	// The exit tweens take 1 s; the recorded scene is loaded once they end.
    	Invoke("OnLastActionComplete", 1f);
	}

    private void AnimationUpdate(bool f)
    {
		Debug.Log("update :" + f);
	}
	
	private void AnimationStart(float f)
    {
		Debug.Log("start :" + f);
	}

	private void AnimationEnd(string f)
    {
		Debug.Log("end : " + f);
	}

    private void Action(GameObject obj ,float xx , float yy , float zz, bool exit = false)
    {
		Vector3 pos = obj.transform.localPosition;
        Debug.Log("Move");

        if (!exit)
        {
            //向上移动
            
            
            Vector3 pos1;
            pos1.x = pos.x;
            // The start point is 1920 above the resting place but no higher than 960. For example,
            // a rest y of 0 starts at 960, and a rest y of -1200 starts at 720.
            pos1.y = pos.y + 1920;
            pos1.z = 0f;
            
            if(pos1.y > 960)
            {
                pos1.y = 960;
            }
            
            obj.transform.localPosition = pos1;
        

            Debug.Log(pos1.y);


			// Tweens from that start back to the saved resting position over 1 s with an
			// overshooting ease.
			iTween.MoveTo(
                obj,
				iTween.Hash(
						"islocal", true,
						"position", pos,
						"easetype", "easeOutBack",
						"time", 1
						)
					);
        }
        else
        {
			// With exit set, the tween targets the object's current local position with the same
			// ease and the same 1 s time.
			iTween.MoveTo(
                obj,
				iTween.Hash(
						"islocal", true,
						"position", pos,
						"easetype", "easeOutBack",
						"time", 1
						)
					);
        }
		
	}
	
	
	
	//--------------------------------------------------------------------
    private void OnFirstActionComplete()
    {
        
        Debug.Log("场景开始:" + mCurUIRoot.name);
        
    }
    
    private void OnLastActionComplete()
    {
        // Loads additively, so this scene's objects remain until the loaded scene's FirstAction
        // destroys mPrvUIRoot.
        Application.LoadLevelAdditive(mLoadSceneID);
        
        
        Debug.Log("场景结束:" + mCurUIRoot.name);
        
        
    }
    
    
    
}
