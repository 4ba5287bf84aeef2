// Stands in for NGUI's UIRect: the base of widgets and panels (cached transform, alpha).
using UnityEngine;

public class UIRect : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public virtual float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }
}
