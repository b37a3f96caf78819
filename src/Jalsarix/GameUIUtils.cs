/*
 * Static front end for opening, closing and querying UI windows, delegating to
 * UICenterMasterManager and sending notifications around each change. OnShowWindow loads a
 * window's prefab from Resources by its id and shows it, recording in shared static state whether
 * this is the window's first open. OnShowWindowToQueue keeps two parallel queues so queued windows
 * appear one at a time: each close through OnCloseWindow calls CheckViewQueue, which moves on to
 * the next queued window. The screen ratio and the special-deal window id are computed on first
 * request and cached in static fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsarix
{
	public class GameUIUtils
	{
		/// <summary>
		/// Marks which window ids have been opened at least once; created lazily and not cleared
		/// anywhere in this class.
		/// </summary>
		private static Dictionary<WindowID, bool> firstOpenWindowDic;

		/// <summary>
		/// Queued window ids, kept parallel to windowDataQueue: same count and order, and element i
		/// of one belongs to element i of the other.
		/// </summary>
		private static Queue<WindowID> viewQueue;

		private static Queue<ShowWindowData> windowDataQueue;

		/// <summary>
		/// The queued window currently on screen; WindowID_Invaild means none, so the next queued
		/// request is shown at once.
		/// </summary>
		private static WindowID currentQueueViewID;

		/// <summary>
		/// Negative means not yet computed; GetScreenRatio replaces it with the computed ratio on
		/// its first call.
		/// </summary>
		private static float screenRatio = -1f;

		/// <summary>
		/// Compared against WindowID_Invaild to decide whether the choice between the two
		/// special-deal windows has been made yet.
		/// </summary>
		private static WindowID _curSpecialDealWindowID;

		private static void InitFirstOpenWindowData()
		{
			if (GameUIUtils.firstOpenWindowDic == null)
			{
				GameUIUtils.firstOpenWindowDic = new Dictionary<WindowID, bool>();
				// Seeds ids 0 through 59 as not yet opened; ids outside that range are added by
				// OnOpenWindow when they are first opened.
				for (int i = 0; i < 60; i++)
				{
					GameUIUtils.firstOpenWindowDic[(WindowID)i] = false;
				}
			}
		}

		/// <summary>
		/// Returns a fresh name-to-object map of the root and all its descendants, inactive ones
		/// included.
		/// </summary>
		public static Dictionary<string, GameObject> CollectAllGameObjects(GameObject rootGameObject)
		{
			Dictionary<string, GameObject> objectMap = new Dictionary<string, GameObject>();
			GameUIUtils.CollectAllGameObject(objectMap, rootGameObject);
			return objectMap;
		}

		public static void CollectAllGameObject(Dictionary<string, GameObject> objectMap, GameObject gameObject)
		{
			// Visits depth first, parent before children, so the last object visited wins a
			// duplicate name: for a root with children Btn and Panel, where Panel also holds a
			// Btn, the map keeps Panel's Btn.
			if (objectMap.ContainsKey(gameObject.name))
			{
				objectMap[gameObject.name] = gameObject;
			}
			else
			{
				objectMap.Add(gameObject.name, gameObject);
			}
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				GameUIUtils.CollectAllGameObject(objectMap, gameObject.transform.GetChild(i).gameObject);
			}
		}

		public static void OnShowWindow(WindowID windowID, ShowWindowData showWindowData = null)
		{
			// Only the offline view can be refused here, and only while the guide view is shown.
			if (!GameUIUtils.CheckShowWindow(windowID))
			{
				return;
			}
			string path = UIResourceDefine.windowPrefabPath[(int)windowID];
			// A missing prefab is logged by LoadPrefab, and null is still handed to ShowWindow.
			GameObject uiWindowPrefab = GameUIUtils.LoadPrefab(path);
			UICenterMasterManager.Instance.ShowWindow(windowID, uiWindowPrefab, showWindowData);
			NotificationManager.Instance.SendNotification(56u, new object[]
			{
				windowID
			});
			// The first-open flag is read and set after the show, so notification 57 reports
			// whether this call was the window's first open.
			bool isFirstOpen = false;
			GameUIUtils.OnOpenWindow(windowID, out isFirstOpen);
			NotificationManager.Instance.SendNotification(57u, new object[]
			{
				windowID,
				isFirstOpen
			});
		}

		private static bool CheckShowWindow(WindowID windowID)
		{
			return windowID != WindowID.WindowID_OfflineView || !GameUIUtils.IsShowWindow(WindowID.WindowID_GuideView);
		}

		private static void OnOpenWindow(WindowID windowID, out bool isFirstOpen)
		{
			if (GameUIUtils.firstOpenWindowDic == null)
			{
				GameUIUtils.InitFirstOpenWindowData();
			}
			isFirstOpen = false;
			// Example: the first call for an id reports true and stores true; every later call for
			// that id reports false.
			if (!GameUIUtils.firstOpenWindowDic.ContainsKey(windowID) || !GameUIUtils.firstOpenWindowDic[windowID])
			{
				isFirstOpen = true;
			}
			GameUIUtils.firstOpenWindowDic[windowID] = true;
		}

		public static bool HasOpenedWindow(WindowID windowID)
		{
			// False until some window has been opened through OnShowWindow, because the dictionary
			// is created lazily there.
			return GameUIUtils.firstOpenWindowDic != null && GameUIUtils.firstOpenWindowDic.ContainsKey(windowID) && GameUIUtils.firstOpenWindowDic[windowID];
		}

		public static void OnCloseAllWindows()
		{
			// Clears through the manager only: no close notification is sent and the view queue is
			// left as it is.
			UICenterMasterManager.Instance.ClearAllWindow();
		}

		public static void OnCloseWindow(WindowID windowID, bool showCloseAnim = true)
		{
			// Only ids with a registered prefab path are accepted; any other id is logged, and
			// nothing is closed or notified.
			if (!UIResourceDefine.windowPrefabPath.ContainsKey((int)windowID))
			{
				Debugger.LogError("不存在此WindowID : " + windowID);
				return;
			}
			// With the animation the one-argument overload is used; otherwise false is passed
			// explicitly.
			if (showCloseAnim)
			{
				UICenterMasterManager.Instance.CloseWindow(windowID);
			}
			else
			{
				UICenterMasterManager.Instance.CloseWindow(windowID, showCloseAnim);
			}
			NotificationManager.Instance.SendNotification(66u, new object[]
			{
				windowID
			});
			// Advancing the queue here lets queued windows follow one another; closing through
			// OnCloseAllWindows or hiding through OnHideWindow does not advance it.
			GameUIUtils.CheckViewQueue(windowID);
		}

		public static void OnHideWindow(WindowID windowID)
		{
			if (!UIResourceDefine.windowPrefabPath.ContainsKey((int)windowID))
			{
				Debugger.LogError("不存在此WindowID : " + windowID);
				return;
			}
			// Hides without a notification and without touching the view queue, so a hidden queued
			// window keeps the queue waiting.
			UICenterMasterManager.Instance.HideWindow(windowID, null);
		}

		public static void AdjustItemPanelSortOder(GameObject item)
		{
			UICenterMasterManager.Instance.AdjustItemPanelSortOder(item);
		}

		public static void AdjustItemPanelSortOder(GameObject item, int sortOder)
		{
			UICenterMasterManager.Instance.AdjustItemPanelSortOder(item, sortOder);
		}

		public static void AdjustItemPanelDepth(GameObject item, int depth)
		{
			UICenterMasterManager.Instance.AdjustItemPanelDepth(item, depth);
		}

		public static int GetItemPanelMaxSortOder(GameObject item, bool includeInactive = false)
		{
			return UICenterMasterManager.Instance.GetItemPanelMaxSortOder(item, includeInactive);
		}

		public static int GetItemPanelMaxDepth(GameObject item, bool includeInactive = false)
		{
			return UICenterMasterManager.Instance.GetItemPanelMaxDepth(item, includeInactive);
		}

		public static bool IsShowWindow(WindowID windowID)
		{
			return UICenterMasterManager.Instance.IsWindowShow(windowID);
		}

		public static bool IsTopPopupWindow(WindowID windowID)
		{
			return UICenterMasterManager.Instance.IsTopPopupWindow(windowID);
		}

		public static bool IsHasPopUpWindow()
		{
			return UICenterMasterManager.Instance.IsHasPopUpWindow();
		}

		public static Dictionary<string, GameObject> GetWindowAllObjects(WindowID windowID)
		{
			UIWindowBase gameWindow = UICenterMasterManager.Instance.GetGameWindow(windowID);
			if (gameWindow == null)
			{
				// Null when the manager holds no instance for the id.
				return null;
			}
			return GameUIUtils.CollectAllGameObjects(gameWindow.gameObject);
		}

		public static GameObject LoadPrefab(string prefabName)
		{
			// Paths are resolved under a Prefabs folder inside Resources; for example, the name
			// "UI/Shop" loads "Prefabs/UI/Shop".
			GameObject prefab = Resources.Load<GameObject>("Prefabs/" + prefabName);
			if (prefab == null)
			{
				Debugger.LogError(prefabName + " this prefab doesn't exit");
			}
			return prefab;
		}

		public static bool HasPopupWindow()
		{
			// Counts the children of the popup root directly, unlike IsHasPopUpWindow, which asks
			// the manager.
			return UICenterMasterManager.Instance.UIPopUpWindowRoot.childCount > 0;
		}

		public static void OnShowWindowToQueue(WindowID windowID, ShowWindowData showWindowData = null)
		{
			// Both queues are created together so that they stay parallel.
			if (GameUIUtils.viewQueue == null || GameUIUtils.windowDataQueue == null)
			{
				GameUIUtils.viewQueue = new Queue<WindowID>();
				GameUIUtils.windowDataQueue = new Queue<ShowWindowData>();
			}
			// An id already queued is not added twice. It keeps its place and only its data is
			// replaced, by rebuilding the data queue. Example: ids A, B, C with data a, b, c;
			// queuing B with d gives data a, d, c. If that id is the one on screen, the new data
			// is stored but not applied to it.
			if (GameUIUtils.viewQueue.Contains(windowID))
			{
				WindowID[] queuedIDs = GameUIUtils.viewQueue.ToArray();
				ShowWindowData[] queuedData = GameUIUtils.windowDataQueue.ToArray();
				int index = -1;
				for (int i = 0; i < queuedIDs.Length; i++)
				{
					if (queuedIDs[i] == windowID)
					{
						index = i;
						break;
					}
				}
				if (index != -1 && index >= 0 && index < queuedData.Length)
				{
					queuedData[index] = showWindowData;
					GameUIUtils.windowDataQueue.Clear();
					for (int j = 0; j < queuedData.Length; j++)
					{
						GameUIUtils.windowDataQueue.Enqueue(queuedData[j]);
					}
				}
			}
			else
			{
				GameUIUtils.viewQueue.Enqueue(windowID);
				GameUIUtils.windowDataQueue.Enqueue(showWindowData);
			}
			// Shows at once only when no queued window is current. Otherwise the window waits for
			// CheckViewQueue. A window that the show check refuses opens nothing, so no close would
			// come for it: it is passed over at once.
			if (GameUIUtils.currentQueueViewID == WindowID.WindowID_Invaild)
			{
				GameUIUtils.OnShowWindow(windowID, showWindowData);
				GameUIUtils.currentQueueViewID = windowID;
				if (!GameUIUtils.IsShowWindow(windowID))
					GameUIUtils.CheckViewQueue(windowID);
			}
		}

		/// <summary>
		/// Runs on every close, but acts only when the closed id is the current queued window. It
		/// dequeues that window and shows the next, or resets the current id once the queue is
		/// empty. A next window that does not open is passed over in the same way.
		/// </summary>
		private static void CheckViewQueue(WindowID windowID)
		{
			if (GameUIUtils.viewQueue == null || GameUIUtils.windowDataQueue == null)
			{
				return;
			}
			if (GameUIUtils.viewQueue.Count == 0 || GameUIUtils.windowDataQueue.Count == 0)
			{
				return;
			}
			if (windowID == GameUIUtils.currentQueueViewID)
			{
				// Both queues are dequeued together so that they stay parallel.
				GameUIUtils.viewQueue.Dequeue();
				GameUIUtils.windowDataQueue.Dequeue();
				if (GameUIUtils.viewQueue.Count == 0 || GameUIUtils.windowDataQueue.Count == 0)
				{
					GameUIUtils.viewQueue.Clear();
					GameUIUtils.windowDataQueue.Clear();
					GameUIUtils.currentQueueViewID = WindowID.WindowID_Invaild;
				}
				else
				{
					WindowID nextWindowID = GameUIUtils.viewQueue.Peek();
					GameUIUtils.OnShowWindow(nextWindowID, GameUIUtils.windowDataQueue.Peek());
					GameUIUtils.currentQueueViewID = nextWindowID;
					if (!GameUIUtils.IsShowWindow(nextWindowID))
						GameUIUtils.CheckViewQueue(nextWindowID);
				}
			}
		}

		public static float GetScreenRatio()
		{
			// Computed once as the device's height-to-width ratio divided by the configured one.
			// Example: a 1080 by 1920 config gives 1.778 and a 1080 by 2400 device gives 2.222, so
			// the result is 1.25. Later screen changes are not picked up.
			if (GameUIUtils.screenRatio < 0f)
			{
				ScreenModel screenModel = Resources.Load<ScreenModel>("Config/AndroidScreenConfig");
				float configRatio = (float)screenModel.ScreenHeight * 1f / (float)screenModel.ScreenWidth;
				float deviceRatio = (float)Screen.height * 1f / (float)Screen.width;
				GameUIUtils.screenRatio = deviceRatio / configRatio;
			}
			return GameUIUtils.screenRatio;
		}

		public static WindowID GetSpecialDealWindowID()
		{
			// The switch is read only on the first call; later changes to it do not change the id
			// returned.
			if (GameUIUtils._curSpecialDealWindowID != WindowID.WindowID_Invaild)
			{
				return GameUIUtils._curSpecialDealWindowID;
			}
			if (global::Singleton<SwitchersManager>.Instance.UseOldSpecialOfferStyle)
			{
				GameUIUtils._curSpecialDealWindowID = WindowID.WindowID_SpecialDealViewOld;
			}
			else
			{
				GameUIUtils._curSpecialDealWindowID = WindowID.WindowID_SpecialDealView;
			}
			return GameUIUtils._curSpecialDealWindowID;
		}

		public static UnavailableView ShowUnavailableView()
		{
			// Each call instantiates a new copy under the UI root; the caller owns it and must
			// destroy it.
			UnavailableView prefab = Resources.Load<UnavailableView>("Prefabs/Items/UnavailableView");
			return UnityEngine.Object.Instantiate<UnavailableView>(prefab, UICenterMasterManager.Instance.UIRoot);
		}
	}
}
