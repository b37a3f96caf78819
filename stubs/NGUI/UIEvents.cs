// Stand-in for NGUI's event plumbing: EventDelegate lists, UIEventListener (delegates per object) and UIButton (onClick list).
using System.Collections.Generic;
using UnityEngine;

/// <summary>A callback kept in NGUI's delegate lists; oneShot ones are removed after they run.</summary>
public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback mCallback;

	public bool oneShot;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public bool Execute()
	{
		if (mCallback == null)
			return false;
		mCallback();
		return true;
	}

	/// <summary>Runs every delegate in the list; one-shot ones are removed. The list may change while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count)
					break;
				if (list[i] != del)
					continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);

	/// <summary>Adds the callback unless the list already holds it, and returns its delegate.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (EventDelegate existing in list)
			if (existing != null && existing.mCallback == callback)
				return existing;
		EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		foreach (EventDelegate existing in list)
			if (existing == ev || (existing != null && existing.mCallback == ev.mCallback))
				return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	/// <summary>Replaces the list's contents with the one delegate.</summary>
	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
	}
}

/// <summary>Per-object event delegates; the messages NGUI's camera sends (OnClick) call them.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null)
			onClick(gameObject);
	}

	/// <summary>The object's listener, added on first use.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
			listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

/// <summary>A button: a click on an enabled one runs its onClick delegates with UIButton.current set to it.</summary>
public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}
