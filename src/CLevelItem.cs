/*
 * Drives one level marker on the map page. Assigning LevelItemData places the marker, picks its
 * background sprite and shows up to three stars from the user's saved record for that level. The
 * three star objects are gathered into a list in Awake, so every star routine indexes that list
 * and must run after Awake. UpdateLevelInfo replays the stars with chained iTween spins that call
 * back into Next, while UpdateStarStatus only ever raises the shown count. Drag events are
 * forwarded to the parent object captured in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CLevelItem : MonoBehaviour
{
	/// <summary>
	/// Set only through LevelItemData. Most methods read it without a check, so they should not run
	/// before data is assigned.
	/// </summary>
	private CLevelItemData _ItemData;

	public GameObject _Star1;

	public GameObject _Star2;

	public GameObject _Star3;

	public GameObject _Back;

	public GameObject _SpHead;

	public UITexture _SpHeadIcon;

	public GameObject _MySpHead;

	public UITexture _MyHeadIcon;

	/// <summary>
	/// Star count last shown, read from the user's saved level record. UpdateStarStatus compares
	/// against it, so that method only raises the display.
	/// </summary>
	public int nCurStarLevel;

	/// <summary>
	/// Star objects in the order Star1, Star2, Star3, filled in Awake. Index i is shown when the
	/// star count exceeds i.
	/// </summary>
	private List<GameObject> _Starmanger = new List<GameObject>();

	public UILabel _NameLable;

	/// <summary>
	/// Receives the forwarded drag messages. Start overwrites it with the parent, so any Inspector
	/// value is replaced.
	/// </summary>
	public GameObject _receivemager;

	public CLevelItemData LevelItemData
	{
		get
		{
			return this._ItemData;
		}
		set
		{
			this._ItemData = value;
			// The position comes straight from the data's fx, fy and fz as a local position, so
			// the marker lands relative to its parent page.
			base.gameObject.transform.localPosition = new Vector3(this._ItemData.fx, this._ItemData.fy, this._ItemData.fz);
			if (this._ItemData.levelType == OLevelType.LockLevel)
			{
				this._SpHead.SetActive(false);
				this._MySpHead.SetActive(false);
				for (int i = 0; i < this._Starmanger.Count; i++)
				{
					this._Starmanger[i].SetActive(false);
				}
				// A locked marker shows the first lock sprite only when a saved record exists and
				// has at least one star. A missing record or zero stars both fall back to the
				// second sprite.
				if (Global.g_UserData.GetUserLevelData(this._ItemData.levelid) == null)
				{
					this._Back.GetComponent<UISprite>().spriteName = "Style_maplock_2";
				}
				else if (Global.g_UserData.GetUserLevelData(this._ItemData.levelid).star > 0)
				{
					this._Back.GetComponent<UISprite>().spriteName = "Style_maplock_1";
				}
				else
				{
					this._Back.GetComponent<UISprite>().spriteName = "Style_maplock_2";
				}
			}
			else
			{
				this._SpHead.SetActive(false);
				this._MySpHead.SetActive(false);
				this.nCurStarLevel = Global.g_UserData.GetUserLevelData(this._ItemData.levelid).star;
				// Example: with user levelid 5, level 6 passes because 5 <= 5 and shows its own
				// prefab sprite. Level 7 fails because 6 > 5, and shows the fallback sprite unless
				// it already has stars.
				if (this._ItemData.levelid - 1 <= Global.g_UserData.levelid || this.nCurStarLevel > 0)
				{
					this._Back.GetComponent<UISprite>().spriteName = this._ItemData.prefab;
				}
				else
				{
					this._Back.GetComponent<UISprite>().spriteName = "Style_mapguanqia_2";
				}
				// With nCurStarLevel 2, stars 0 and 1 are shown and star 2 is hidden.
				for (int j = 0; j < this._Starmanger.Count; j++)
				{
					if (j < this.nCurStarLevel)
					{
						this._Starmanger[j].SetActive(true);
					}
					else
					{
						this._Starmanger[j].SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Stars start hidden and are listed in display order. The star loops and Next rely on this
	/// order.
	/// </summary>
	private void Awake()
	{
		this._Star1.SetActive(false);
		this._Starmanger.Add(this._Star1);
		this._Star2.SetActive(false);
		this._Starmanger.Add(this._Star2);
		this._Star3.SetActive(false);
		this._Starmanger.Add(this._Star3);
	}

	private void Start()
	{
		this._receivemager = base.transform.parent.gameObject;
	}

	private void Update()
	{
	}

	/// <summary>
	/// Replays the star reveal: the first star, when earned, spins 0.4 s, then Next chains the
	/// second and third star. Returns true when the level has any star.
	/// </summary>
	public bool UpdateLevelInfo()
	{
		// Every star is hidden first, so the reveal below starts from an empty row.
		this.nCurStarLevel = Global.g_UserData.GetUserLevelData(this._ItemData.levelid).star;
		for (int i = 0; i < this._Starmanger.Count; i++)
		{
			this._Starmanger[i].SetActive(false);
		}
		if (this._ItemData.levelType == OLevelType.LockLevel)
		{
			if (this.nCurStarLevel > 0)
			{
				this._Back.GetComponent<UISprite>().spriteName = "Style_maplock_1";
			}
			else
			{
				this._Back.GetComponent<UISprite>().spriteName = "Style_maplock_2";
			}
		}
		else
		{
			Hashtable hashtable = iTween.Hash(new object[]
			{
				"z",
				-360,
				"easetype",
				"easeInQuad",
				"time",
				0.4
			});
			// With two or more stars, the first spin calls Next(1) on this object when it
			// finishes.
			if (this.nCurStarLevel > 1)
			{
				hashtable.Add("oncomplete", "Next");
				hashtable.Add("oncompleteparams", 1);
				hashtable.Add("oncompletetarget", base.gameObject);
			}
			if (this.nCurStarLevel > 0)
			{
				this._Starmanger[0].SetActive(true);
				iTween.RotateTo(this._Starmanger[0], hashtable);
			}
		}
		this.HideMyHeader();
		return this.nCurStarLevel > 0;
	}

	public void HideMyHeader()
	{
	}

	public void HideLevelHeader()
	{
	}

	public void OpenLevel()
	{
		// Locked markers are left as they are. Unlocked ones get their own sprite under the same
		// rule as the LevelItemData setter.
		if (this._ItemData.levelType == OLevelType.LockLevel)
		{
		}
		else if (this._ItemData.levelid - 1 <= Global.g_UserData.levelid || this.nCurStarLevel > 0)
		{
			this._Back.GetComponent<UISprite>().spriteName = this._ItemData.prefab;
		}

		this.HideMyHeader();
	}

	/// <summary>
	/// Trace for three stars: UpdateLevelInfo spins star 0 for 0.4 s. Next(1) then spins star 1 for
	/// 0.3 s and, because the count exceeds 2, queues Next(2). Next(2) spins star 2 for 0.2 s and
	/// ends the chain. Any nIndex other than 1 takes the last branch.
	/// </summary>
	public void Next(int nIndex)
	{
		if (nIndex == 1)
		{
			Hashtable hashtable = iTween.Hash(new object[]
			{
				"z",
				-360,
				"easetype",
				"easeInQuad",
				"time",
				0.3
			});
			if (this.nCurStarLevel > 2)
			{
				hashtable.Add("oncomplete", "Next");
				hashtable.Add("oncompleteparams", 2);
				hashtable.Add("oncompletetarget", base.gameObject);
			}
			this._Starmanger[nIndex].SetActive(true);
			iTween.RotateTo(this._Starmanger[nIndex], hashtable);
		}
		else
		{
			Hashtable hashtable = iTween.Hash(new object[]
			{
				"z",
				-360,
				"easetype",
				"easeInQuad",
				"time",
				0.2
			});
			this._Starmanger[nIndex].SetActive(true);
			iTween.RotateTo(this._Starmanger[nIndex], hashtable);
		}
	}

	private void OnDragStart()
	{
		this._receivemager.SendMessage("OnDragStart", base.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	private void OnDrag(Vector2 delta)
	{
		this._receivemager.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	private void OnDragEnd()
	{
		// The message is forwarded under the name OnDrapEnd, so the parent must handle that name.
		this._receivemager.SendMessage("OnDrapEnd", base.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public void UpdateNameLable()
	{
		this._NameLable.text = CMapDataManger.i.GetSysLevelItem(this._ItemData.levelid).name;
	}

	public void UpdateStarStatus()
	{
		// Runs only when the saved record has more stars than are shown and the level is not
		// locked. A lower saved value leaves the display unchanged.
		if (Global.g_UserData != null && Global.g_UserData.GetUserLevelData(this._ItemData.levelid).star > this.nCurStarLevel && this._ItemData.levelType != OLevelType.LockLevel)
		{
			this.nCurStarLevel = Global.g_UserData.GetUserLevelData(this._ItemData.levelid).star;
			Global.Log("Update  = " + this.nCurStarLevel);
			for (int i = 0; i < this._Starmanger.Count; i++)
			{
				if (i < this.nCurStarLevel)
				{
					this._Starmanger[i].SetActive(true);
				}
				else
				{
					this._Starmanger[i].SetActive(false);
				}
			}
		}
	}

	public void RefreshHead()
	{
		// Skipped until data has been assigned.
		if (this._ItemData != null)
		{
			this.HideMyHeader();
			this.HideLevelHeader();
		}
	}
}
