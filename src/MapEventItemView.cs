/*
 * Shows the event maps as a horizontal strip that snaps one item to the center, and sets the
 * launch, lock, current-map, rank and timer widgets from whichever item is centered. On start it
 * builds one MapItem per decoration plus a leading copy of the last decoration, waits a frame,
 * centers on the requested or current map, and only then hooks the scroll and centering callbacks.
 * When scrolling stops at either end of the strip, the item at the far end is renamed, moved to
 * the near end and refilled with the neighbouring decoration, so the strip pages endlessly both
 * ways. The active event model is cached on rank updates and drives a per-frame countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Jalsarix;
using Jalsarix.Event;

public class MapEventItemView : PinItemViewBase {

	[SerializeField]
	private GameObject  _MapItemPrefab;

	[SerializeField]
	private UIGrid 		_AdventuresUIGrid;

	/// <summary>
	/// event
	/// </summary>
	[Header ("Event")]
	[SerializeField]
	private GameObject  _EventRoot;
	[SerializeField]
	private GameObject  _EventLaunchBtn;
	[SerializeField]
	private GameObject  _nextEventBtn;
	[SerializeField]
	private GameObject  _lastEventBtn;

	[SerializeField]
	private UIGrid  	_EventMapUIGrid;
	[SerializeField]  
	private UIScrollView 	_EventUIScrollView;
	[SerializeField]
	private UICenterOnChild _EventCenterOnChild;

	[SerializeField]
	private GameObject  _LockEventBtn;

	[SerializeField]
	private GameObject  _CurrentEventTag;

	[Header("Rank And Time")]
	[SerializeField]
	private GameObject RankRoot;
	[SerializeField]
	private GameObject TimeRoot;
	[SerializeField]
	private UILabel RankLabel;
	[SerializeField]
	private UILabel TimeLabel;

	[SerializeField]
	private MapView mapView;

	private AdventureEventModel mCurrentActiveEventModel;

	protected override void OnItemDestroy () {
		
	}

	/// <summary>
	/// Order matters: the grid's sort and the centering's scroll view are set before any item
	/// exists, and the centering coroutine starts only after InitEventView has filled the grid.
	/// </summary>
	protected override void OnItemStart () {
		_EventCenterOnChild.ScrollView = _EventUIScrollView;
		_EventCenterOnChild.InitDelagate ();
		// Items are ordered by the number in their names; as text "-2" would follow "-1".
		_EventMapUIGrid.sorting = UIGrid.Sorting.Custom;
		_EventMapUIGrid.onCustomSort = (Transform x, Transform y) => int.Parse (x.name).CompareTo (int.Parse (y.name));

		InitEvent ();
		InitEventView ();

		StartCoroutine (DelayAutoCenter ());

		RefreshRankTime ();
	}

	protected override List<uint> AddNotify () {
		notifyList.Add (NotificationId.NotifId_64_MyRankUpdate);
		return notifyList;
	}

	/// <summary>
	/// A rank update re-reads the active event model as well as the rank, so the model cached for
	/// Update is refreshed here too.
	/// </summary>
	protected override void HandleNoti (Notification notification) {
		if (notification.name == NotificationId.NotifId_64_MyRankUpdate) {
			RefreshRankTime ();
		}
	}

	#region EventControl

	private void InitEvent() {
		UIEventListener.Get(_EventLaunchBtn).onClick = OnEventLaunchBtnClicked;
		UIEventListener.Get(_lastEventBtn).onClick = OnLastEventBtnClicked;
		UIEventListener.Get(_nextEventBtn).onClick = OnNextEventBtnClicked;
	}

	/// <summary>
	/// Switches straight to the event level, whichever item is centered.
	/// </summary>
	private void OnEventLaunchBtnClicked(GameObject go) {
		MonoSingleton<LevelManager>.Instance.SwitchLevel(LevelId.level_event);
	}

	/// <summary>
	/// Moves one step left: sorting by x descending makes the first item left of the centered one
	/// its nearest neighbour, and nothing happens when the centered item is already leftmost.
	/// Widgets are hidden as for a drag; the centering's onFinished handler refreshes them when the
	/// move ends.
	/// </summary>
	private void OnLastEventBtnClicked(GameObject go) {
		GameObject current = _EventCenterOnChild.centeredObject;
		if (current == null) {
			return;
		}
		float currentx = current.transform.localPosition.x;

		Transform target = null;
		List<Transform> allmaps = _EventMapUIGrid.GetChildList(UIGrid.Sorting.None);
		allmaps.Sort((Transform x, Transform y) => {
			return -x.localPosition.x.CompareTo(y.localPosition.x);
		});

		for (int i = 0; i < allmaps.Count; i++) {
			if (allmaps[i].transform.localPosition.x < currentx) {
				target = allmaps[i];
				break;
			}
		}

		if(target != null) {
			_EventCenterOnChild.CenterOn(target);
			OnEventUIScrollViewDragStarted ();
		}
	}

	/// <summary>
	/// Mirror of the left button: ascending sort, then the first item to the right of the centered
	/// one.
	/// </summary>
	private void OnNextEventBtnClicked(GameObject go) {
		GameObject current = _EventCenterOnChild.centeredObject;
		if (current == null) {
			return;
		}
		float currentx = current.transform.localPosition.x;

		Transform target = null;
		List<Transform> allmaps = _EventMapUIGrid.GetChildList(UIGrid.Sorting.None);
		allmaps.Sort((Transform x, Transform y) => {
			return x.localPosition.x.CompareTo(y.localPosition.x);
		});

		for (int i = 0; i < allmaps.Count; i++) {
			if (allmaps[i].transform.localPosition.x > currentx) {
				target = allmaps[i];
				break;
			}
		}

		if(target != null) {
			_EventCenterOnChild.CenterOn(target);
			OnEventUIScrollViewDragStarted ();
		}
	}

	/// <summary>
	/// Builds the strip: a leading item named "-1" holding the last decoration, then one item per
	/// decoration named by its index, so n decorations give n + 1 items whose two ends show the
	/// same decoration. For example, decorations A, B, C give -1:C, 0:A, 1:B, 2:C. With no
	/// decorations nothing is created.
	/// </summary>
	private void InitEventView() {
		List<DecorationModel> decorationModels = Jalsarix.MonoSingleton<EventManager>.Instance.DecorationModels;
		if (decorationModels == null || decorationModels.Count == 0) {
			return;
		}
		bool activeEvent = !string.IsNullOrEmpty (Jalsarix.MonoSingleton<EventManager>.Instance.activeEventID);
		AdventureEventModel activeEventModel = Jalsarix.MonoSingleton<EventManager>.Instance.CurrentActiveEventModel;
		//添加首尾二张
		GameObject first = NGUITools.AddChild (_EventMapUIGrid.gameObject, _MapItemPrefab);
		first.name = "-1";
		DecorationModel lastDecoration = decorationModels [decorationModels.Count-1];
		// An item whose decoration name equals the running event's title also gets the event
		// model, which MapItem uses to decide whether the item is open.
		if (activeEvent && activeEventModel != null && activeEventModel.Title.Equals (lastDecoration.event_name)) {
			first.GetComponent<MapItem > ().InitMapItem (activeEventModel, lastDecoration, true);
		} else {
			first.GetComponent<MapItem > ().InitMapItem (lastDecoration, true);
		}
		// Lets a drag that starts on an item scroll the whole strip.
		first.GetComponent<UIDragScrollView> ().scrollView = _EventUIScrollView;
		
		if (decorationModels != null && decorationModels.Count > 0) {
			for(int i = 0;i<decorationModels.Count;i++) {
				GameObject map = NGUITools.AddChild (_EventMapUIGrid.gameObject, _MapItemPrefab);
				map.name = i.ToString ();

				if (activeEvent && activeEventModel != null && activeEventModel.Title.Equals (decorationModels [i].event_name)) {
					map.GetComponent<MapItem > ().InitMapItem (activeEventModel, decorationModels [i], true);
				} else {
					map.GetComponent<MapItem > ().InitMapItem (decorationModels [i], true);
				}

				map.GetComponent<UIDragScrollView> ().scrollView = _EventUIScrollView;
			}
		}
	}

	/// <summary>
	/// Waits one frame so centering runs after the frame in which the items were added. A map id
	/// passed in through MapView takes priority; if no strip item has it, the current level's map
	/// is centered instead. Callbacks are hooked only afterwards, and onFinished and
	/// onStoppedMoving share one handler.
	/// </summary>
	private IEnumerator DelayAutoCenter() {
		yield return null;

		int mapId = -1;
		if (mapView != null) {
			mapId = mapView.MapId;
		}

		bool succ = false;
		if (mapId != -1) {
			succ = CenterMapEvent (mapId);
		}
		if (succ == false) {
			CurrentMapAutoCenter ();
		}

		RefreshCurrentEvent ();

		_EventCenterOnChild.onFinished += OnEventUIScrollViewStoppedMoving;
		_EventUIScrollView.onDragStarted += OnEventUIScrollViewDragStarted;
		_EventUIScrollView.onStoppedMoving += OnEventUIScrollViewStoppedMoving;
	}

	/// <summary>
	/// Centers on the current level's map. When that map is in the adventures grid, the strip goes
	/// to the running event's item if an event is active, or else is passed index 1; only the first
	/// case runs the stop handler. When no item in either grid is the current level, nothing is
	/// centered.
	/// </summary>
	private void CurrentMapAutoCenter () {
		
		bool activeEvent = !string.IsNullOrEmpty (Jalsarix.MonoSingleton<EventManager>.Instance.activeEventID);

		bool isEvent = false;
		Transform currentGo = GetCurrentMapGo (out isEvent);
		if (currentGo == null) {
			return;
		}

		//居中方法：先设置居中，Refresh左右图片后再次居中。之前出现效果不对是因为动层级时，图片的localpos并未刷新，导致居中判定错误
		if(isEvent == false) {
			bool isCentered = false;
			if (activeEvent) {
				Transform eventMap = GetActiveEventMap();
				if (null != eventMap) {
					_EventCenterOnChild.CenterOnImmediately (eventMap);
					isCentered = true;
				} 
			} else {
				//样章直接显示进行中的活动息
				_EventCenterOnChild.CenterOnImmediately(1);
			}

			//主城的关卡刷新
			if (isCentered) {
				OnEventUIScrollViewStoppedMoving ();
			}
		} else {
			_EventCenterOnChild.CenterOnImmediately(currentGo);

			//主城的关卡刷新
			OnEventUIScrollViewStoppedMoving ();
		}
	
	}

	/// <summary>
	/// Sets the toolbar from the centered item: rank and timer only for an unlocked active event
	/// map; for an unlocked item, the current-map tag or the launch button depending on whether it
	/// is the current level; for a locked one, the lock button alone.
	/// </summary>
	private void RefreshCurrentEvent() {
		GameObject currentGo = _EventCenterOnChild.centeredObject;
		if (currentGo == null) {
			return;
		}
		MapItem currentItem = currentGo.GetComponent<MapItem> ();
		if (currentGo == null || currentItem == null) {
			return;
		}

		if (currentItem.IsActiveEventMap () && currentItem.IsUnlock) {
			RefreshRankTimeActive (true);
		} else {
			RefreshRankTimeActive (false);
		}

		if (currentItem.IsUnlock) {
			bool isCurrentMap = currentItem.IsCurrentMap ();
			_CurrentEventTag.SetActive (isCurrentMap);
			_EventLaunchBtn.SetActive (!isCurrentMap);

			_LockEventBtn.SetActive (false);

		} else {
			_CurrentEventTag.SetActive (false);
			_EventLaunchBtn.SetActive (false);
			_LockEventBtn.SetActive (true);
		}
	}

	/// <summary>
	/// Runs when a drag, an arrow move or a direct centering ends: refreshes the toolbar, then
	/// recycles an end item if the strip rests at either border.
	/// </summary>
	private void OnEventUIScrollViewStoppedMoving() {
		RefreshCurrentEvent ();

		GameObject current = _EventCenterOnChild.centeredObject;
		MapItem currentItem = current != null ? current.GetComponent<MapItem> () : null;
		if (current == null || currentItem == null) {
			return;
		}

		bool ismove = false;
		bool isNext = false;
		Transform modifyTr = null;
		// At the left end, the rightmost item takes the name current - 1. Reposition then places
		// it on the left, since the grid orders items by that number, and the view is re-centered
		// at once on the same item. For example, with current "0" the rightmost item is renamed "-1".
		if (IsEventLeftBorder ()) {
			Transform tr = GetRightBorder (_EventMapUIGrid.transform);
			if (tr != null) {
				tr.name = (int.Parse (current.name) - 1).ToString ();
				_EventMapUIGrid.Reposition ();
				_EventCenterOnChild.CenterOnImmediately (current.transform);
				ismove = true;
				modifyTr = tr;
			}
		} else if (IsEventRightBorder ()) {
			Transform tr = GetLeftBorder (_EventMapUIGrid.transform);
			if (tr != null) {
				tr.name = (int.Parse (current.name) + 1).ToString ();
				_EventMapUIGrid.Reposition ();
				_EventCenterOnChild.CenterOnImmediately (current.transform);
				ismove = true;
				isNext = true;
				modifyTr = tr;
			}
		}

		//多重判定以免错误
		if (ismove == true && modifyTr != null) {
			MapItem item = modifyTr.GetComponent<MapItem> ();
			List<DecorationModel> decorationModels = Jalsarix.MonoSingleton<EventManager>.Instance.DecorationModels;
			int idx = GetEventMapIndex (item);
			int targetIdx = 0;
			if (isNext) {
				targetIdx = (idx + 1) % decorationModels.Count;
			} else {
				targetIdx = (idx - 1 + decorationModels.Count) % decorationModels.Count;
			}
			bool activeEvent = !string.IsNullOrEmpty (Jalsarix.MonoSingleton<EventManager>.Instance.activeEventID);
			AdventureEventModel eventModel = Jalsarix.MonoSingleton<EventManager>.Instance.CurrentActiveEventModel;
			if (activeEvent && eventModel != null 
				&& eventModel.Title.Equals (decorationModels [targetIdx].event_name)) {
				item.InitMapItem (eventModel, decorationModels [targetIdx], true);
			} else {
				item.InitMapItem (decorationModels [targetIdx], true);
			}
		}
	}

	/// <summary>
	/// Hides every toolbar widget while the strip moves; the arrow buttons also call it before an
	/// animated move.
	/// </summary>
	private void OnEventUIScrollViewDragStarted() {
		_CurrentEventTag.SetActive (false);
		_EventLaunchBtn.SetActive (false);
		RefreshRankTimeActive (false);
		_LockEventBtn.SetActive (false);
	}

	/// <summary>
	/// 获取当前地图
	/// </summary>
	/// <returns>The current map go.</returns>
	private Transform GetCurrentMapGo(out bool isEvent) {
		List<Transform> mainMaps = _AdventuresUIGrid.GetChildList ();
		if(mainMaps != null && mainMaps.Count>0) {
			for (int i = 0; i < mainMaps.Count; i++) {
				MapItem mapItem = mainMaps [i].GetComponent<MapItem> ();
				if (mapItem != null && mapItem.IsCurrentMap ()) {
					isEvent = false;
					return mainMaps [i];
				}
			}
		}

		mainMaps.Clear();
		mainMaps = _EventMapUIGrid.GetChildList ();
		if(mainMaps != null && mainMaps.Count>0) {
			for (int i = 0; i < mainMaps.Count; i++) {
				MapItem mapItem = mainMaps [i].GetComponent<MapItem> ();
				if (mapItem != null && mapItem.IsCurrentMap ()) {
					isEvent = true;
					return mainMaps [i];
				}
			}
		}

		isEvent = false;
		return null;
	}

	/// <summary>
	/// 获取Event中的进行中的Map
	/// </summary>
	/// <returns>The active event map.</returns>
	private Transform GetActiveEventMap() {
		List<Transform> eventMaps = _EventMapUIGrid.GetChildList ();
		if(eventMaps != null && eventMaps.Count>0) {
			for (int i = 0; i < eventMaps.Count; i++) {
				MapItem eventItem = eventMaps [i].GetComponent<MapItem> ();
				if (eventItem != null && eventItem.IsActiveEventMap() == true) {
					return eventMaps [i];
				}
			}
		}
		return null;
	}

	#endregion

	#region RankAndTime
	/// <summary>
	/// The requested state is ANDed with the global event unlock flag, and SetActive is called only
	/// when a root's state actually changes.
	/// </summary>
	public void RefreshRankTimeActive(bool active)
	{
		active &= Jalsarix.Singleton<CommonDataManager>.Instance.EventUnlocked;

		if (RankRoot.activeSelf != active)
		{
			RankRoot.SetActive (active);
		}
		if (TimeRoot.activeSelf != active) {
			TimeRoot.SetActive (active);
		}
	}
		
	private void RefreshRank(string rankStr) {
		if (RankLabel != null) {
			RankLabel.text = rankStr;
		}
	}

	/// <summary>
	/// Shows time left as total hours, minutes and seconds; hours are not capped at 24, so 90061
	/// seconds reads 25:01:01. Skipped while the timer root is hidden.
	/// </summary>
	private void RefreshTime() {
		if (TimeRoot.activeSelf == true && TimeLabel != null && mCurrentActiveEventModel != null) {
			TimeSpan span = TimeSpan.FromSeconds(mCurrentActiveEventModel.GetFinishEventTime() - TimeUtils.GetCurrentUTSeconds());
			TimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
		}
	}
	#endregion

	/// <summary>
	/// Treats a scroll view x within 0.001 of 0 as the strip's left end, absorbing float error.
	/// </summary>
	private bool IsEventLeftBorder() {
		if (Mathf.Abs (_EventUIScrollView.transform.localPosition.x) <= 0.001f) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The right end is the left end shifted by all but one cell: with 4 items 500 wide, it is
	/// reached when x is about -1500.
	/// </summary>
	private bool IsEventRightBorder() {
		float xtarget = (_EventMapUIGrid.transform.childCount-1)*_EventMapUIGrid.cellWidth;
		if (Mathf.Abs ((_EventUIScrollView.transform.localPosition.x+xtarget)) <= 0.001f) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Child with the smallest local x; ties keep the earlier child. Null for a null or empty grid.
	/// </summary>
	private Transform GetLeftBorder(Transform grid) {
		if (grid == null) {
			return null;
		}
		int childcount = grid.childCount;
		if (childcount == 0) {
			return null;
		}
		Transform target = grid.GetChild (0);
		for (int i = 1; i < childcount;i++) {
			Transform child = grid.GetChild (i);
			if (child.localPosition.x < target.localPosition.x) {
				target = child;
			}
		}
		return target;
	}

	/// <summary>
	/// Counterpart of GetLeftBorder, returning the child with the largest local x.
	/// </summary>
	private Transform GetRightBorder(Transform grid) {
		if (grid == null) {
			return null;
		}
		int childcount = grid.childCount;
		if (childcount == 0) {
			return null;
		}
		Transform target = grid.GetChild (0);
		for (int i = 1; i < childcount;i++) {
			Transform child = grid.GetChild (i);
			if (child.localPosition.x > target.localPosition.x) {
				target = child;
			}
		}
		return target;
	}

	/// <summary>
	/// Index of the decoration whose id equals the item's map id; returns 0 when the item is null,
	/// the list is empty or nothing matches, so an unmatched item falls back to the first
	/// decoration.
	/// </summary>
	private int GetEventMapIndex(MapItem item) {
		if (item == null) {
			return 0;
		}
		List<DecorationModel> decorationModels = Jalsarix.MonoSingleton<EventManager>.Instance.DecorationModels;
		if (decorationModels != null && decorationModels.Count > 0) {
			for (int i = 0; i < decorationModels.Count; i++) {
				if (decorationModels [i].id == item.MapId) {
					return i;
				}
			}
		}
		return 0;
	} 

	/// <summary>
	/// Caches the active event model for Update, but fills rank and timer only while the event has
	/// begun and not finished; a rank position below 1 shows as "--".
	/// </summary>
	void RefreshRankTime()
	{
		mCurrentActiveEventModel = Jalsarix.MonoSingleton<EventManager>.Instance.CurrentActiveEventModel;
		if (mCurrentActiveEventModel != null && 
			!mCurrentActiveEventModel.FinishEventActiv && mCurrentActiveEventModel.BeginEventActiv)
		{
			int rankPos = Jalsarix.MonoSingleton<EventManager>.Instance.MyRankShowPos;
			if (rankPos < 1)
			{
				RefreshRank ("--");
			}
			else
			{
				RefreshRank (rankPos.ToString());
			}

			RefreshTime ();
		}
	}

	/// <summary>
	/// Ticks the countdown every frame while the cached event is running; the cache changes only
	/// through RefreshRankTime.
	/// </summary>
	void Update()
	{
		if(mCurrentActiveEventModel == null)
		{
			return;
		}
		else if(mCurrentActiveEventModel.FinishEventActiv)
		{
			return;
		}
		else if ( mCurrentActiveEventModel.BeginEventActiv)
		{
			RefreshTime();
		}
	}

	/// <summary>
	/// Runs the stop handler at once so the toolbar and end recycling happen now, since the
	/// callbacks are not hooked yet when this is called. The loop has no break, so the last match
	/// in the list wins. Returns false when no item has that id.
	/// </summary>
	private bool CenterMapEvent(int mapid) {
		List<Transform> eventMaps = _EventMapUIGrid.GetChildList ();

		Transform targetGo = null;
		if(eventMaps != null && eventMaps.Count>0) {
			for (int i = 0; i < eventMaps.Count; i++) {
				MapItem mapItem = eventMaps [i].GetComponent<MapItem> ();
				if (mapItem != null && mapItem.MapId == mapid) { 
					targetGo = mapItem.transform;
				}
			}
		}
		
		if(targetGo != null) {
			_EventCenterOnChild.CenterOnImmediately(targetGo);
			OnEventUIScrollViewStoppedMoving ();
			return true;
		}

		return false;
	}
}
