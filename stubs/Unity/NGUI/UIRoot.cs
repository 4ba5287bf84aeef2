// Stands in for NGUI's UIRoot: the top of the UI; here a pixel-perfect root, one screen pixel is one UI unit.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    // UI units per screen pixel.
    public float pixelSizeAdjustment
    {
        get { return 1f; }
    }
}
