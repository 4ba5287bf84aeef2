// Stands in for NGUI's UIWidgetContainer: the base of components that hold widgets (buttons, grids, toggles, bars).
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
