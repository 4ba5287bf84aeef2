using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Prefab registry: the first request for a name loads the prefab of that name from Resources,
/// later requests get the same cached object.
/// </summary>
public class ResManager
{
	Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

	public GameObject this[string name]
	{
		get
		{
			GameObject fab = null;
			if (!_prefabs.TryGetValue(name, out fab))
			{
				fab = (GameObject)Resources.Load(name, typeof(GameObject));
				_prefabs[name] = fab;
			}
			return fab;
		}
	}
}
