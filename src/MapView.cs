/*
 * Map screen window: takes an optional map id from its context data, keeping -1 when none is
 * given, which MapEventItemView reads to choose the item to center; shows the clouds after the
 * enter animation and hides them on close.
 */
using UnityEngine;


using Jalsarix;

public class MapView : PinWindowBase {

	[SerializeField]
	private GameObject 	_CloseBtn;
	[SerializeField]
	private GameObject 	_CloudsRoot;
	//需跳转的地图id
	private int mapId = -1;

	/// <value>The map identifier.</value>
	public int MapId {
		get {
			return mapId;
		}
	}

	protected override void OnDestroyWindow () {

	}

	protected override void InitWindow (BaseWindowContextData baseWindowContextData) {
		WindowContextData_ShowMapView windowData = baseWindowContextData as WindowContextData_ShowMapView;
		if (windowData != null) {
			mapId = windowData.mapId;
		}

		UIEventListener.Get (_CloseBtn).onClick = CloseWindow;
	}

	protected override void OnEnterAnimationEnd () {
		base.OnEnterAnimationEnd ();
		if (_CloudsRoot != null) {
			_CloudsRoot.SetActive (true);
		}
	}

	private void CloseWindow(GameObject ob) {
		if (_CloudsRoot != null) {
			_CloudsRoot.SetActive (false);
		}
		GameUIUtils.OnCloseWindow (WindowID.WindowID_MapView, true);
	}

}
