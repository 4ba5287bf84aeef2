/*
 * Base behaviour for UI windows that slide registered child objects between hidden and shown local
 * positions with iTween. Subclasses register objects through AddMoveObj, and ShowWindows and
 * HideWindows then start one tween per object. While the tweens run, a copy of the
 * black_box_collider prefab sits under the main UI at widget depth 100000. Each finished tween
 * increments _CurFinishedObjNum. When the count reaches the list size, the blocker is destroyed,
 * and then either EnableBtn(true) runs or the window is deactivated. With no registered objects,
 * the window is simply switched active or inactive.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class winBase : MonoBehaviour 
{
	
	protected int _CurFinishedObjNum;
	/// <summary>
	/// Static, so the prefab lookup happens once and the result is shared by every window.
	/// </summary>
	protected static GameObject _mFab_DaojuBox = null;
	protected List<winGameObject> _ObjList = new List<winGameObject>();
	private GameObject _objBox = null;
	protected bool _winStart = false;

	/// <summary>
	/// Animation record for one object. Its defaults are a one-second move, no delay and
	/// easeInQuad, although AddMoveObj passes "linear" unless told otherwise.
	/// </summary>
	public class winGameObject
	{
		public GameObject _Item;
		public Vector3 _ItemShowPos = new Vector3(0,0,0);
		public Vector3 _ItemHidePos = new Vector3(0, 0, 0);
		public float _ItemMoveTime = 1f;
		public float _ItemMoveDelayTime = 0f;
		public string _easetype = "easeInQuad";

		public winGameObject(GameObject obj)
		{
			_Item = obj;
		}

		public GameObject Item
		{
			get { return _Item; }
			set { _Item = value; }
		}

		public Vector3 ItemShowPos
		{
			get { return _ItemShowPos; }
			set { _ItemShowPos = value;}
		}
		
		public Vector3 ItemHidePos
		{
			get { return _ItemHidePos; }
			set { _ItemHidePos = value; }
		}

		public float ItemMoveTime
		{
			get { return _ItemMoveTime; }
			set { _ItemMoveTime = value; }
		}

		public float ItemMoveDelayTime
		{
			get { return _ItemMoveDelayTime; }
			set { _ItemMoveDelayTime = value; }
		}
		
		public string easetype
		{
			get { return _easetype; }
			set { _easetype = value; }
		}
	}

	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	// --------------------------------------------
	protected virtual void AddMoveObj(GameObject obj, Vector3 showpos, Vector3 hidepos,float mtime,float delaytieme=0,string cureasetype="linear")
	{
		winGameObject gm = new winGameObject(obj);
        // Only an active object is snapped to its hidden position at registration. An inactive one
        // keeps its current position until a tween moves it.
        if (obj.activeSelf)
        {
            obj.transform.localPosition = hidepos;
        }
		gm.ItemHidePos = hidepos;
		gm.ItemShowPos = showpos;
		gm.ItemMoveTime = mtime;
		gm.ItemMoveDelayTime = delaytieme;
		gm.easetype = cureasetype;
		_ObjList.Add(gm);
	}

	protected virtual void DelMoveObj(GameObject obj)
	{
		
	}
	
	// --------------------------------------------
	public virtual void ShowWindowsAni()
	{
        Global.Log("ShowWindowsAni");
		if(_mFab_DaojuBox == null)
		{
			_mFab_DaojuBox = GameManager.I._ResManager["black_box_collider"];
		}

		if (_ObjList.Count <= 0)
		{
			this.gameObject.SetActive(true);
			return;
		}

		Global.Log("显示："+this.gameObject.name);
		if (_objBox == null)
		{
			_objBox =  NGUITools.AddChild(Global.g_MainUI.gameObject, _mFab_DaojuBox);
			_objBox.name = this.gameObject.name + " Box Show";
			_objBox.GetComponent<UIWidget>().depth = 100000;
		}	
		
		// The counter is reset here so completions are counted fresh for this batch of show
		// tweens.
		_CurFinishedObjNum = 0;
		for(int i = 0 ; i < _ObjList.Count ; i++)
		{
			Hashtable argst = iTween.Hash("islocal",true, "position", _ObjList[i].ItemShowPos);
			argst.Add("easetype", _ObjList[i].easetype);
			argst.Add("time", _ObjList[i].ItemMoveTime);
			argst.Add("delay", _ObjList[i].ItemMoveDelayTime);
			argst.Add("oncomplete","OnShowMoveComplete");
			argst.Add("oncompleteparams", _ObjList[i]);
			// Every tween reports back to this window's GameObject, so the completion methods
			// below receive one call per registered object.
			argst.Add("oncompletetarget",this.gameObject);
			iTween.MoveTo(_ObjList[i].Item,argst);
		}
	}

	public virtual void HideWindowsAni()
	{
		_CurFinishedObjNum = 0;
        Global.Log("HideWindowsAni");

		if(_mFab_DaojuBox == null)
		{
			_mFab_DaojuBox = GameManager.I._ResManager["black_box_collider"];
		}

		if (_ObjList.Count <= 0)
		{
			this.gameObject.SetActive(false);
			return;
		}

		Global.Log("隐藏："+this.gameObject.name);
		if (_objBox == null)
		{
			_objBox =  NGUITools.AddChild(Global.g_MainUI.gameObject, _mFab_DaojuBox);
			_objBox.name = this.gameObject.name + " Box Hide";
			_objBox.GetComponent<UIWidget>().depth = 100000;
		}	

		for(int i = 0 ; i < _ObjList.Count ; i++)
		{
			Hashtable argst = iTween.Hash("islocal",true, "position", _ObjList[i].ItemHidePos);
			argst.Add("easetype",_ObjList[i].easetype);
			argst.Add("time", _ObjList[i].ItemMoveTime);
			// The hide delay is 1 minus the show delay, which reverses the order. With show delays
			// 0 and 0.3, the second object enters last and leaves first, with hide delays 1 and
			// 0.7.
			argst.Add("delay", 1f - _ObjList[i].ItemMoveDelayTime);
			argst.Add("oncomplete","OnHideMoveComplete");
			argst.Add("oncompleteparams", _ObjList[i]);
			argst.Add("oncompletetarget",this.gameObject);
			iTween.MoveTo(_ObjList[i].Item,argst);

		}
		
		if(_ObjList.Count == 0)
		{
			this.gameObject.SetActive(false);
		}
	}

	// --------------------------------------------
	public virtual void OnHideMoveComplete()
	{
		_CurFinishedObjNum ++;
		// Only the completion that brings the count up to the list size deactivates the window and
		// removes the blocker; earlier ones just count.
		if(_CurFinishedObjNum >= _ObjList.Count)
		{
			this.gameObject.SetActive(false);

			if (_objBox != null)
			{
				Destroy(_objBox);
			}
		}
	}

	public virtual winGameObject FindItemObj(GameObject obj)
	{
		// Linear search that returns the first record whose Item is obj, or null if none matches.
		for (int i = 0; i < _ObjList.Count;i++ )
		{
			if (obj == _ObjList[i].Item)
			{
				return _ObjList[i];
			}
		}
		return null;
	}

    
	protected virtual void OnShowMoveComplete()
	{
		_CurFinishedObjNum ++;
		if(_CurFinishedObjNum >= _ObjList.Count)
		{
			if (_objBox != null)
			{
				Destroy(_objBox);
			}
			EnableBtn(true);
		}
	}
	// --------------------------------------------

	public virtual void ShowWindows()
	{
        Global.Log("ShowWindows");
		ShowWindowsAni();
	}

    /// <summary>
    /// Empty virtual hook in this class. It is called with false before hiding and with true after
    /// all show tweens finish.
    /// </summary>
    public virtual void EnableBtn(bool bEnable = true)
    {
    }

	public virtual void HideWindows()
	{
        Global.Log("HideWindows");
        // Buttons are disabled before the hide tweens start and are only re-enabled after a show
        // completes in OnShowMoveComplete.
        EnableBtn(false);
		HideWindowsAni();
	}

	
}
