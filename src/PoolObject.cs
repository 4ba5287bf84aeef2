/*
 * Pairs a pooled GameObject with a use flag that starts false.
 */
using UnityEngine;

public class PoolObject
{
    public GameObject obj;
    public bool isuse;
    public PoolObject(GameObject obj)
    {
        this.obj = obj;
        isuse = false;
    }
}
