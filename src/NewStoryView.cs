/*
 * Popup announcing the active event. On open it logs a show, fills the description and card from
 * EventManager, sends EVENT_TASK_OVER_2 and sets the move tween to close the window when it
 * finishes. The close button only broadcasts EVENT_COIN_MOVE; the window then reacts to
 * EVENT_COIN_MOVE_START and EVENT_COIN_MOVE_RESET_DATA, and the launch button closes it and may
 * switch level.
 */
using UnityEngine;

using System.Collections.Generic;

using Jalsarix;
using Jalsarix.Event;

public class NewStoryView : PinWindowBase {
	
	[SerializeField]
	private GameObject	CloseBtn;

	[SerializeField]
	private GameObject	LaunchBtn;

	[SerializeField]
	private UISprite	EventBgSprite;

	[SerializeField]
	private UILabel 	EventDesLabel;

	[SerializeField]
	private TweenTransform moveTween;

	[SerializeField]
	private GameObject Effect;

	[SerializeField]
	private GameObject	Mask;

	//动画播放完成事件
	private EventDelegate moveFinishCallback;

	protected override void InitWindow (BaseWindowContextData baseWindowContextData) {
		Singleton<EventLogger>.Instance.LogEventTotal("show_new_stroy", "action", "show", false);
		// Created once here so the same delegate is handed to the tween below.
		moveFinishCallback = new EventDelegate (MoveFinish);

		AdventureEventModel model = Jalsarix.MonoSingleton<EventManager>.Instance.CurrentActiveEventModel;
		if (model != null) {
			RefreshEventDes (model.description);
		}
		if (Jalsarix.MonoSingleton<EventManager>.Instance.CurrentEventDecorationModel != null) {
			RefreshEventBg (Jalsarix.MonoSingleton<EventManager>.Instance.CurrentEventDecorationModel.card_sprite);
		}
		InitEvent ();

		NotificationManager.Instance.SendNotification (NotiID.EVENT_TASK_OVER_2);

		if (moveTween != null) {
			moveTween.SetOnFinished (moveFinishCallback);
		}
	}

	/// <summary>
	/// 动画播放完毕
	/// </summary>
	private void MoveFinish() {
		GameUIUtils.OnCloseWindow (WindowID.WindowID_NewStoryView, false);
	}

	protected override void OnDestroyWindow () {
	
	}

	/// <summary>
	/// Only Event activity messages count. A start message from the map answers with
	/// EVENT_COIN_MOVE_DATA, and from elsewhere just closes the window. A reset message carries the
	/// target position in param[1]; the tween plays toward it with effect and mask hidden, and
	/// MoveFinish closes the window when it ends.
	/// </summary>
	protected override void HandleNoti (Notification notification) {
		if (notification.name == NotiID.EVENT_COIN_MOVE_START) {
			ActivityType actvityType = (ActivityType)notification.param [0];
			bool frommap = (bool)notification.param [1];

			if (actvityType == ActivityType.Event) {
				if (frommap == true) {
					NotificationManager.Instance.SendNotification (NotiID.EVENT_COIN_MOVE_DATA, actvityType);
				} else {
					GameUIUtils.OnCloseWindow (WindowID.WindowID_NewStoryView, true);
				}
			}
		} else if (notification.name == NotiID.EVENT_COIN_MOVE_RESET_DATA) {
			ActivityType actvityType = (ActivityType)notification.param [0];
			if (actvityType == ActivityType.Event) {
				Vector3 targetPos = (Vector3)notification.param [1];
				if (moveTween != null) {
					moveTween.to.position = targetPos;
					if (Effect != null) {
						Effect.SetActive (false);
					}
					if (Mask != null) {
						Mask.SetActive (false);
					}
					moveTween.Play (true);
				}
			}

		}
	}

	protected override List<uint> AddNotify () {
		notifyList.Add (NotiID.EVENT_COIN_MOVE_START);
		notifyList.Add (NotiID.EVENT_COIN_MOVE_RESET_DATA);
		return notifyList;
	}

	private void InitEvent() {
		UIEventListener.Get(CloseBtn).onClick = OnCloseBtnClicked;
		UIEventListener.Get(LaunchBtn).onClick = OnLaunchBtnClicked;
	}

	private void OnCloseBtnClicked(GameObject go) {
		NotificationManager.Instance.SendNotification(NotiID.EVENT_COIN_MOVE, ActivityType.Event);
	}

	/// <summary>
	/// Closes the window first, then switches to the event level unless the current level is
	/// already a map level.
	/// </summary>
	private void OnLaunchBtnClicked(GameObject go) {
		Singleton<EventLogger>.Instance.LogEventTotal("show_new_stroy", "action", "click", false);
		GameUIUtils.OnCloseWindow (WindowID.WindowID_NewStoryView, true);
		if (!MonoSingleton<LevelManager>.Instance.IsMapLevel)
		{
			MonoSingleton<LevelManager>.Instance.SwitchLevel(LevelId.level_event);
		}
	}

	/// <summary>
	/// An empty sprite name keeps the prefab's sprite; RefreshEventDes likewise keeps the label's
	/// text for an empty description.
	/// </summary>
	private void RefreshEventBg(string spriteName) {
		if (string.IsNullOrEmpty (spriteName) == false) {
			EventBgSprite.spriteName = spriteName;
		}
	}

	private void RefreshEventDes(string des) {
		if(string.IsNullOrEmpty(des) == false) {
			EventDesLabel.text = des;
		}
	}
}
