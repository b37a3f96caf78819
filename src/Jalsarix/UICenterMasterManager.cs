/*
 * Owns every window by id and the root objects it hangs them on. UIRoot creates the root and its
 * three child roots lazily on first use, and every other member reaches the roots through it.
 * ShowWindow creates or reuses a window, moves it to the right root and lifts its panels above all
 * other active windows. The close, hide and query methods look windows up in the same dictionary,
 * and the sort-order helpers shift a group of panels as one block.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// Keeps the windows under the UI root, which lives across scene loads: normal and fixed windows
	/// under their roots, pop-ups under UIPopUpWindowRoot, each window once, by id. A shown window's
	/// panels sort above the windows shown before it.
	/// </summary>
	public class UICenterMasterManager : MonoSingleton<UICenterMasterManager>
	{
		/// <summary>
		/// The gap left between the highest sort order of the other windows and the lowest panel of
		/// a newly shown window.
		/// </summary>
		private const int SORT_ORDER_STEP = 10;

		/// <summary>
		/// One entry per WindowID. A destroyed window compares equal to null, so lookups check the
		/// value as well as the key.
		/// </summary>
		private readonly Dictionary<WindowID, UIWindowBase> _allWindows = new Dictionary<WindowID, UIWindowBase>();

		private Transform _uiRoot;

		private Transform _normalWindowRoot;

		private Transform _fixedWindowRoot;

		private Transform _popUpWindowRoot;

		public Transform UIRoot
		{
			get
			{
				// First access creates the root, keeps it across scene loads and adds the three
				// child roots. The private root fields are only valid after this has run.
				if (_uiRoot == null)
				{
					GameObject root = new GameObject("UI Root");
					root.AddComponent<UIRoot>();
					DontDestroyOnLoad(root);
					_uiRoot = root.transform;
					_normalWindowRoot = AddRoot("NormalRoot");
					_fixedWindowRoot = AddRoot("FixedRoot");
					_popUpWindowRoot = AddRoot("PopUpRoot");
				}
				return _uiRoot;
			}
		}

		public Transform UIPopUpWindowRoot
		{
			// Found by name under the root, so reading it also triggers the lazy creation.
			get { return UIRoot.Find("PopUpRoot"); }
		}

		private Transform AddRoot(string name)
		{
			Transform root = new GameObject(name).transform;
			root.SetParent(_uiRoot, false);
			return root;
		}

		private Transform RootOf(UIWindowType windowType)
		{
			// Read only so the lazy creation in UIRoot has run before a root field is returned.
			Transform uiRoot = UIRoot;
			switch (windowType)
			{
				case UIWindowType.Fixed:
					return _fixedWindowRoot;
				case UIWindowType.PopUp:
					return _popUpWindowRoot;
				default:
					return _normalWindowRoot;
			}
		}

		public void ShowWindow(WindowID windowID, GameObject prefab, ShowWindowData showWindowData)
		{
			UIWindowBase window;
			// An existing window is kept and shown again unless the caller asks for a reset, in
			// which case it is forgotten and destroyed and a new one is built.
			if (_allWindows.TryGetValue(windowID, out window) && window != null && showWindowData != null && showWindowData.forceResetWindow)
			{
				RemoveWindow(window);
				Destroy(window.gameObject);
				window = null;
			}
			if (window == null)
			{
				// The prefab is created under the UI root first, because the window type that
				// picks the final root is only known after InitWindowOnAwake.
				GameObject go = Instantiate(prefab, UIRoot);
				go.name = prefab.name;
				window = go.GetComponent<UIWindowBase>();
				window.InitWindowOnAwake();
				go.transform.SetParent(RootOf(window.windowData.windowType), false);
				_allWindows[windowID] = window;
			}
			window.transform.SetAsLastSibling();
			// TopSortOrder skips this window, so reshowing it never stacks on its own panels. With
			// other windows topping out at 25 and this window's panels at 3 and 5, they become 35
			// and 37.
			AdjustItemPanelSortOder(window.gameObject, TopSortOrder(window) + SORT_ORDER_STEP);
			window.ShowWindow(showWindowData != null ? showWindowData.contextData : null);
		}

		/// <summary>Forgets a window that is being destroyed.</summary>
		public void RemoveWindow(UIWindowBase window)
		{
			// Removal happens only when the entry holds this same instance, so destroying a
			// replaced window does not drop the window that took its id.
			if (_allWindows.ContainsKey(window.ID) && _allWindows[window.ID] == window)
			{
				_allWindows.Remove(window.ID);
			}
		}

		public void CloseWindow(WindowID windowID)
		{
			UIWindowBase window = GetGameWindow(windowID);
			if (window != null)
			{
				window.DestroyWindow();
			}
		}

		public void CloseWindow(WindowID windowID, bool showCloseAnim)
		{
			UIWindowBase window = GetGameWindow(windowID);
			if (window != null)
			{
				window.DestroyWindow(showCloseAnim);
			}
		}

		public void HideWindow(WindowID windowID, Action action)
		{
			UIWindowBase window = GetGameWindow(windowID);
			if (window != null)
			{
				window.HideWindow(action);
			}
		}

		public void ClearAllWindow()
		{
			// The loop runs over a copy of the values so that removals made while windows are
			// destroyed do not disturb it. The dictionary is cleared at the end either way.
			foreach (UIWindowBase window in new List<UIWindowBase>(_allWindows.Values))
			{
				if (window != null)
				{
					window.DestroyWindow(false);
				}
			}
			_allWindows.Clear();
		}

		public UIWindowBase GetGameWindow(WindowID windowID)
		{
			UIWindowBase window;
			return _allWindows.TryGetValue(windowID, out window) && window != null ? window : null;
		}

		public bool IsWindowShow(WindowID windowID)
		{
			UIWindowBase window = GetGameWindow(windowID);
			// Only the window's own active flag is checked, not whether its parents are active.
			return window != null && window.gameObject.activeSelf;
		}

		/// <summary>An active pop-up that is still shown: a closed one waiting for its destruction at the
		/// frame's end does not count.</summary>
		public bool IsHasPopUpWindow()
		{
			foreach (Transform child in UIPopUpWindowRoot)
			{
				UIWindowBase window = child.GetComponent<UIWindowBase>();
				// An active child with no UIWindowBase also counts as a shown pop-up.
				if (child.gameObject.activeSelf && (window == null || _allWindows.ContainsValue(window)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>The window is the last shown pop-up.</summary>
		public bool IsTopPopupWindow(WindowID windowID)
		{
			Transform popUpRoot = UIPopUpWindowRoot;
			// ShowWindow moves each shown window to the last sibling, so the scan starts from the
			// end. The first active child settles the answer even if it is a different window or
			// has no UIWindowBase.
			for (int i = popUpRoot.childCount - 1; i >= 0; i--)
			{
				GameObject child = popUpRoot.GetChild(i).gameObject;
				if (child.activeSelf)
				{
					UIWindowBase window = child.GetComponent<UIWindowBase>();
					return window != null && window.ID == windowID;
				}
			}
			return false;
		}

		private int TopSortOrder(UIWindowBase except)
		{
			int top = 0;
			foreach (UIWindowBase window in _allWindows.Values)
			{
				if (window != null && window != except && window.gameObject.activeSelf)
				{
					// Only the active panels of active windows count. With no other active window
					// the result is 0.
					top = Mathf.Max(top, GetItemPanelMaxSortOder(window.gameObject, false));
				}
			}
			return top;
		}

		/// <summary>Puts the item's panels just above the rest of the window that holds it.</summary>
		public void AdjustItemPanelSortOder(GameObject item)
		{
			UIWindowBase window = item.GetComponentInParent<UIWindowBase>();
			int top = 0;
			if (window != null)
			{
				foreach (UIPanel panel in window.GetComponentsInChildren<UIPanel>(true))
				{
					// The item's own panels are left out, so the result depends only on the rest
					// of the window. With no holding window, top stays 0 and the item starts at 1.
					if (!panel.transform.IsChildOf(item.transform))
					{
						top = Mathf.Max(top, panel.sortingOrder);
					}
				}
			}
			AdjustItemPanelSortOder(item, top + 1);
		}

		/// <summary>The item's panels keep their order among themselves, starting at sortOder.</summary>
		public void AdjustItemPanelSortOder(GameObject item, int sortOder)
		{
			// Inactive panels are included, so the whole group shifts together.
			UIPanel[] panels = item.GetComponentsInChildren<UIPanel>(true);
			int min = int.MaxValue;
			foreach (UIPanel panel in panels)
			{
				min = Mathf.Min(min, panel.sortingOrder);
			}
			foreach (UIPanel panel in panels)
			{
				// Every panel moves by the same amount. Panels at 2, 4 and 7 moved to 20 become
				// 20, 22 and 25. With no panels, nothing is written.
				panel.sortingOrder = sortOder + panel.sortingOrder - min;
			}
		}

		public void AdjustItemPanelDepth(GameObject item, int depth)
		{
			UIPanel[] panels = item.GetComponentsInChildren<UIPanel>(true);
			int min = int.MaxValue;
			foreach (UIPanel panel in panels)
			{
				min = Mathf.Min(min, panel.depth);
			}
			foreach (UIPanel panel in panels)
			{
				// Works the same way as the sort-order shift, but on panel depth.
				panel.depth = depth + panel.depth - min;
			}
		}

		public int GetItemPanelMaxSortOder(GameObject item, bool includeInactive = false)
		{
			// Starting at 0 means an item with no panels, or with only negative orders, reports 0.
			int max = 0;
			foreach (UIPanel panel in item.GetComponentsInChildren<UIPanel>(includeInactive))
			{
				max = Mathf.Max(max, panel.sortingOrder);
			}
			return max;
		}

		public int GetItemPanelMaxDepth(GameObject item, bool includeInactive = false)
		{
			int max = 0;
			foreach (UIPanel panel in item.GetComponentsInChildren<UIPanel>(includeInactive))
			{
				max = Mathf.Max(max, panel.depth);
			}
			return max;
		}
	}
}
