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
		Transform panelTrans = scrollView.transform;

		// Position of this grid inside the panel; the panel's own offset is what the scroll view
		// has moved the content by, so child + grid + panel is the child's place in the view.
		Vector3 gridPos = new Vector3(0f, 0f, 0f);
		for (Transform t = transform; t != null && t != panelTrans; t = t.parent)
		{
			gridPos += t.localPosition;
		}

		int index = -1;
		float minDistance = 0f;
		Vector3 offset = new Vector3(0f, 0f, 0f);
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			Vector3 pos = gridPos + child.localPosition + panelTrans.localPosition;
			float distance = pos.x * pos.x + pos.y * pos.y;
			if (index < 0 || distance < minDistance)
			{
				index = i;
				minDistance = distance;
				offset = pos;
			}
		}
		if (index < 0)
		{
			return;
		}
		scrollView.MoveRelative(new Vector3(-offset.x, -offset.y, 0f));
		SendMessageUpwards("UpdateMoveFlag", index, SendMessageOptions.DontRequireReceiver);
	}
}
