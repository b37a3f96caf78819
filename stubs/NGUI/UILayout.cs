// Stand-in for NGUI's layout and scrolling: UIGrid, UITable, UIScrollView, UIScrollBar, UIDragScrollView, UICenterOnChild, UIWrapContent, UIPopupListPro.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out in cells of cellWidth x cellHeight, maxPerLine to a line (0: one line), in the chosen order.</summary>
public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom
	}

	public Arrangement arrangement = Arrangement.Horizontal;

	public Sorting sorting = Sorting.None;

	public int maxPerLine;

	public float cellWidth = 200f;

	public float cellHeight = 200f;

	public bool hideInactive = true;

	public OnReposition onReposition;

	/// <summary>The order of the children when sorting is Custom.</summary>
	public System.Comparison<Transform> onCustomSort;

	void Start()
	{
		Reposition();
	}

	public List<Transform> GetChildList() => GetChildList(sorting);

	/// <summary>The children that take part (active ones when hideInactive), in the given order.</summary>
	public List<Transform> GetChildList(Sorting order)
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf)
				list.Add(t);
		if (order == Sorting.Alphabetic)
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (order == Sorting.Horizontal)
			list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (order == Sorting.Vertical)
			list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (order == Sorting.Custom && onCustomSort != null)
			list.Sort(onCustomSort);
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	/// <summary>Places the children cell by cell, rightwards then down (Horizontal) or downwards then right (Vertical).</summary>
	public void Reposition()
	{
		int x = 0;
		int y = 0;
		foreach (Transform t in GetChildList())
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		if (onReposition != null)
			onReposition();
	}
}

/// <summary>Lays its children out in a table of the given number of columns (0: one row), each cell as large as its widgets.</summary>
public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up
	}

	public int columns;

	public Direction direction = Direction.Down;

	public UIGrid.Sorting sorting = UIGrid.Sorting.None;

	public bool hideInactive = true;

	public Vector2 padding = Vector2.zero;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf)
				list.Add(t);
		if (sorting == UIGrid.Sorting.Alphabetic)
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == UIGrid.Sorting.Horizontal)
			list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == UIGrid.Sorting.Vertical)
			list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		if (list.Count == 0)
			return;

		int cols = columns > 0 ? columns : list.Count;
		int rows = (list.Count + cols - 1) / cols;
		Vector2[] min = new Vector2[list.Count];
		Vector2[] max = new Vector2[list.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < list.Count; i++)
		{
			NGUIMath.WidgetRect(list[i], list[i], out min[i], out max[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], max[i].x - min[i].x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], max[i].y - min[i].y);
		}

		float yOffset = 0f;
		for (int r = 0; r < rows; r++)
		{
			float xOffset = 0f;
			for (int c = 0; c < cols && r * cols + c < list.Count; c++)
			{
				int i = r * cols + c;
				Vector3 pos = list[i].localPosition;
				pos.x = xOffset - min[i].x + padding.x;
				pos.y = direction == Direction.Down ? -yOffset - max[i].y - padding.y : yOffset - min[i].y + padding.y;
				list[i].localPosition = pos;
				xOffset += colWidth[c] + padding.x * 2f;
			}
			yOffset += rowHeight[r] + padding.y * 2f;
		}
	}
}

/// <summary>Scrolls its content (its children) inside its UIPanel's clip region: the object moves and the clip offset
/// moves back by the same amount, so the visible area stays where it is.</summary>
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted
	}

	public Movement movement = Movement.Horizontal;

	public OnDragNotification onDragStarted;

	public OnDragNotification onDragFinished;

	public OnDragNotification onStoppedMoving;

	private UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			// NGUI requires a UIPanel beside the scroll view.
			if (mPanel == null)
				mPanel = GetComponent<UIPanel>() ?? gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}

	private bool canMoveHorizontally => movement != Movement.Vertical;

	private bool canMoveVertically => movement != Movement.Horizontal;

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		panel.clipOffset = panel.clipOffset - (Vector2)relative;
	}

	/// <summary>The clip region in the panel's space; false when the panel does not clip.</summary>
	private bool ClipArea(out Vector2 min, out Vector2 max)
	{
		Vector4 clip = panel.baseClipRegion;
		Vector2 center = new Vector2(clip.x, clip.y) + panel.clipOffset;
		Vector2 half = new Vector2(clip.z * 0.5f, clip.w * 0.5f);
		min = center - half;
		max = center + half;
		return clip.z > 0f && clip.w > 0f;
	}

	/// <summary>Moves the content so its top-left corner sits at the clip region's top-left corner.</summary>
	public void ResetPosition()
	{
		if (!ClipArea(out Vector2 areaMin, out Vector2 areaMax) || !NGUIMath.WidgetRect(transform, transform, out Vector2 min, out Vector2 max))
			return;
		Vector3 offset = new Vector3(canMoveHorizontally ? areaMin.x - min.x : 0f, canMoveVertically ? areaMax.y - max.y : 0f, 0f);
		MoveRelative(offset);
	}

	/// <summary>Pulls the content back so it covers the clip region (or, when smaller, lies inside it); true if it moved.
	/// The move is immediate whether or not instant is asked.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		if (!ClipArea(out Vector2 areaMin, out Vector2 areaMax) || !NGUIMath.WidgetRect(transform, transform, out Vector2 min, out Vector2 max))
			return false;
		Vector3 offset = new Vector3(
			canMoveHorizontally ? Constrain(min.x, max.x, areaMin.x, areaMax.x) : 0f,
			canMoveVertically ? Constrain(min.y, max.y, areaMin.y, areaMax.y) : 0f, 0f);
		if (offset.sqrMagnitude <= 0.1f)
			return false;
		MoveRelative(offset);
		return true;
	}

	private static float Constrain(float min, float max, float areaMin, float areaMax)
	{
		float diff = (max - min) - (areaMax - areaMin);
		if (diff > 0f)
		{
			areaMin -= diff;
			areaMax += diff;
		}
		float offset = 0f;
		if (min < areaMin)
			offset += areaMin - min;
		if (max > areaMax)
			offset -= max - areaMax;
		return offset;
	}
}

/// <summary>A scroll bar; value runs from 0 to 1.</summary>
public class UIScrollBar : MonoBehaviour
{
	[SerializeField]
	private float mValue;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

/// <summary>Lets drags on this object scroll the scroll view (by default the one above it).</summary>
public class UIDragScrollView : MonoBehaviour
{
	[System.NonSerialized]
	public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null)
			scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}
}

/// <summary>Centers its scroll view on one of its children; centeredObject is that child. onFinished runs on the next
/// frame after an animated CenterOn.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();

	public OnFinished onFinished;

	private UIScrollView mScrollView;
	private GameObject mCenteredObject;
	private bool mFinishPending;

	public UIScrollView ScrollView
	{
		get { return mScrollView; }
		set { mScrollView = value; }
	}

	public GameObject centeredObject => mCenteredObject;

	/// <summary>Re-centers on the nearest child when a drag of the scroll view ends.</summary>
	public void InitDelagate()
	{
		mScrollView.onDragFinished += Recenter;
	}

	void Start()
	{
		Recenter();
	}

	void Update()
	{
		if (mFinishPending)
		{
			mFinishPending = false;
			if (onFinished != null)
				onFinished();
		}
	}

	/// <summary>Centers on the active child nearest to the middle of the clip region.</summary>
	public void Recenter()
	{
		if (mScrollView == null)
			mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (mScrollView == null)
			return;
		Transform closest = null;
		float best = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy)
				continue;
			float distance = OffsetFromCenter(t).sqrMagnitude;
			if (distance < best)
			{
				best = distance;
				closest = t;
			}
		}
		if (closest != null)
			CenterOn(closest);
	}

	private Vector3 OffsetFromCenter(Transform target)
	{
		UIPanel panel = mScrollView.panel;
		Vector4 clip = panel.baseClipRegion;
		Vector3 offset = panel.transform.InverseTransformPoint(target.position) - (Vector3)(new Vector2(clip.x, clip.y) + panel.clipOffset);
		if (mScrollView.movement == UIScrollView.Movement.Horizontal)
			offset.y = 0f;
		else if (mScrollView.movement == UIScrollView.Movement.Vertical)
			offset.x = 0f;
		offset.z = 0f;
		return offset;
	}

	public void CenterOn(Transform target)
	{
		CenterOnImmediately(target);
		mFinishPending = true;
	}

	public void CenterOnImmediately(Transform target)
	{
		if (mScrollView == null)
			mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		mScrollView.MoveRelative(-OffsetFromCenter(target));
		mCenteredObject = target.gameObject;
	}

	public void CenterOnImmediately(GameObject target) => CenterOnImmediately(target.transform);

	/// <summary>Centers on the child at that index.</summary>
	public void CenterOnImmediately(int index) => CenterOnImmediately(transform.GetChild(index));
}

/// <summary>Keeps a fixed set of children for a long list: they sit itemSize apart along the scroll view's axis and
/// onInitializeItem fills each one for its place (realIndex counts 0, -1, -2... downwards, 0, 1, 2... rightwards).</summary>
public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;

	public int minIndex;

	public int maxIndex;

	public OnInitializeItem onInitializeItem;

	/// <summary>Orders the children along the scroll axis, lines them up from the first place and fills each.</summary>
	public void SortBasedOnScrollMovement()
	{
		UIScrollView scroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		bool horizontal = scroll == null || scroll.movement == UIScrollView.Movement.Horizontal;
		List<Transform> children = new List<Transform>();
		foreach (Transform t in transform)
			children.Add(t);
		if (horizontal)
			children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else
			children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < children.Count; i++)
		{
			Transform t = children[i];
			t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			if (onInitializeItem != null)
			{
				int realIndex = Mathf.RoundToInt((horizontal ? t.localPosition.x : t.localPosition.y) / itemSize);
				onInitializeItem(t.gameObject, i, realIndex);
			}
		}
	}
}

/// <summary>A drop-down list of strings; setting a new value runs onChange. A click opens its items as
/// children of a "List" child (one a text, with its label), a click on one sets value and closes them.</summary>
public class UIPopupListPro : MonoBehaviour
{
	public List<string> items = new List<string>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	private string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
				return;
			mSelectedItem = value;
			EventDelegate.Execute(onChange);
		}
	}

	public void AddItem(string text)
	{
		items.Add(text);
	}

	public void Clear()
	{
		items.Clear();
	}

	void OnClick()
	{
		Transform open = transform.Find("List");
		if (open != null)
		{
			NGUITools.Destroy(open);
			return;
		}
		GameObject list = new GameObject("List");
		list.transform.SetParent(transform, false);
		foreach (string item in items)
		{
			GameObject go = new GameObject(item);
			go.transform.SetParent(list.transform, false);
			go.AddComponent<UILabel>().text = item;
			string chosen = item;
			UIEventListener.Get(go).onClick = o =>
			{
				NGUITools.Destroy(list);
				value = chosen;
			};
		}
	}
}
