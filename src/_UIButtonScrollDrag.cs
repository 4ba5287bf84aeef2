using UnityEngine;

/// <summary>
/// Button that works well with a ScrollView.
/// </summary>
[AddComponentMenu("QUANEZO/UIButton ScrollDrag")]
public class _UIButtonScrollDrag : MonoBehaviour
{
	public int curIndex = 0;
	protected UIRoot mRoot;
	protected UIGrid mGrid;
	protected Transform mTran;
	protected UIScrollView mScrollView;
	protected Vector3 mDelta;
	protected int mTouchID = int.MinValue;
	private float cury;

	void Start ()
	{
		mTran = GetComponent<Transform>();
		mRoot = NGUITools.FindInParents<UIRoot>(mTran.parent);
		mGrid = NGUITools.FindInParents<UIGrid>(mTran.parent);
		mScrollView = NGUITools.FindInParents<UIScrollView>(mTran.parent);
	}
	void Update()
	{
	}

	/// <summary>
	/// Dragging should move the scroll view.
	/// </summary>

	void OnDragDropMove (Vector3 delta)
	{

		cury = delta.y;
		// Only the horizontal part scrolls the view; the full delta, y restored, is then taken off
		// this button's own local position.
		delta.y = 0f;
		mScrollView.MoveRelative(delta);
		delta.y = cury;
		mTran.localPosition -= delta;
	}
	void OnDrag (Vector2 delta)
	{
		// pixelSizeAdjustment converts screen pixels into UI units.
		mDelta = (Vector3)delta * mRoot.pixelSizeAdjustment;
		OnDragDropMove(mDelta);
	}
	/// <summary>
	/// When the dragging ends, we should reposition the grid we've been dragging inside of so that the elements are still aligned properly.
	/// </summary>

	void OnDragEnd ()
	{
		// The grid needs a _UICenterOnChild component.
		mGrid.GetComponent<_UICenterOnChild>().Recenter();
	}
}
