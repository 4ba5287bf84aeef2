using UnityEngine;

/// <summary>
/// Put on the grid of a scroll view. Recenter moves the scroll view so that the child nearest the
/// middle of the view sits in the middle, then reports that child's index upwards as
/// UpdateMoveFlag (SelectLevelInit turns its page arrows with it).
/// </summary>
public class _UICenterOnChild : MonoBehaviour
{
	public void Recenter()
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(transform);
		if (scrollView == null || transform.childCount == 0)
		{
			return;
		}
		UIPanel panel = scrollView.panel;
		// Middle of the view in the panel's own space; the scroll view moves it against the
		// content.
		float cx = panel.baseClipRegion.x + panel.clipOffset.x;
		float cy = panel.baseClipRegion.y + panel.clipOffset.y;

		// Position of this grid in the panel's space.
		Vector3 gridPos = new Vector3(0f, 0f, 0f);
		for (Transform t = transform; t != null && t != panel.transform; t = t.parent)
		{
			gridPos += t.localPosition;
		}

		int index = -1;
		float minDistance = 0f;
		float dx = 0f;
		float dy = 0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			Vector3 pos = gridPos + child.localPosition;
			float distance = (pos.x - cx) * (pos.x - cx) + (pos.y - cy) * (pos.y - cy);
			if (index < 0 || distance < minDistance)
			{
				index = i;
				minDistance = distance;
				dx = pos.x - cx;
				dy = pos.y - cy;
			}
		}
		if (index < 0)
		{
			return;
		}
		scrollView.MoveRelative(new Vector3(-dx, -dy, 0f));
		SendMessageUpwards("UpdateMoveFlag", index, SendMessageOptions.DontRequireReceiver);
	}
}
