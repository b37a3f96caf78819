// Stand-in for NGUI's helpers: NGUITools (children, destruction, random), NGUIMath (widget bounds) and NGUIDebug (logging).
using UnityEngine;

public static class NGUITools
{
	/// <summary>Instantiates prefab under parent, keeping the prefab's name, local placement and taking the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab, parent != null ? parent.transform : null);
		go.name = prefab.name;
		if (parent != null)
			go.layer = parent.layer;
		return go;
	}

	/// <summary>Destroys the object (a component's or transform's whole object for a Transform), detaching it from its parent at once.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null)
			return;
		GameObject go = obj is Transform t ? t.gameObject : obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
			Object.Destroy(go);
		}
		else
			Object.Destroy(obj);
	}

	/// <summary>Detaches and destroys every child, so childCount is 0 at once.</summary>
	public static void DestroyChildren(Transform t)
	{
		while (t.childCount != 0)
		{
			Transform child = t.GetChild(0);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>A random integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max)
			return min;
		return Random.Range(min, max + 1);
	}

	/// <summary>The first T on the object or one of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}
}

internal static class NGUIMath
{
	/// <summary>The rectangle covering the active widgets on and under content (centre pivot, width x height), in
	/// relativeTo's space; false when there are none.</summary>
	public static bool WidgetRect(Transform relativeTo, Transform content, out Vector2 min, out Vector2 max)
	{
		min = new Vector2(float.MaxValue, float.MaxValue);
		max = new Vector2(float.MinValue, float.MinValue);
		bool any = false;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			Vector3 half = new Vector3(w.width * 0.5f, w.height * 0.5f, 0f);
			Vector3 a = relativeTo.InverseTransformPoint(w.transform.TransformPoint(-half));
			Vector3 b = relativeTo.InverseTransformPoint(w.transform.TransformPoint(half));
			min = new Vector2(Mathf.Min(min.x, Mathf.Min(a.x, b.x)), Mathf.Min(min.y, Mathf.Min(a.y, b.y)));
			max = new Vector2(Mathf.Max(max.x, Mathf.Max(a.x, b.x)), Mathf.Max(max.y, Mathf.Max(a.y, b.y)));
			any = true;
		}
		if (!any)
			min = max = Vector2.zero;
		return any;
	}
}

public static class NGUIDebug
{
	public static void Log(params object[] objs)
	{
		Debug.Log(string.Join(", ", objs));
	}
}
