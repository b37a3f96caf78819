/*
 * Shows the player's name and wires up the rename, rate, Facebook and close buttons. The name is
 * read when the window opens and read again on the notification sent after a rename.
 */
using Jalsarix;
using UnityEngine;

/// <summary>
/// The options: the player's name and its rename, rating the game in the store, and the game's
/// Facebook page.
/// </summary>
public class OptionsView : PinWindowBase
{
	[SerializeField]
	private UILabel _NameLabel;

	[SerializeField]
	private GameObject _RenameBtn;

	[SerializeField]
	private GameObject _RateUsBtn;

	[SerializeField]
	private GameObject _FacebookBtn;

	[SerializeField]
	private GameObject _CloseBtn;

	protected override void InitWindow(BaseWindowContextData baseWindowContextData)
	{
		// CommonDataManager holds the name; the label copies it here and in HandleNoti.
		_NameLabel.text = CommonDataManager.Instance.UserName;
		UIEventListener.Get(_RenameBtn).onClick = OnClickRename;
		UIEventListener.Get(_RateUsBtn).onClick = OnClickRateUs;
		UIEventListener.Get(_FacebookBtn).onClick = OnClickFacebook;
		UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
	}

	protected override void OnDestroyWindow()
	{
	}

	protected override System.Collections.Generic.List<uint> AddNotify()
	{
		// Sent by EventManager.PostRename once the new name is kept.
		notifyList.Add(NotificationId.NotifId_65_BeginEvent);
		// The id is added before the base call, which returns the list.
		return base.AddNotify();
	}

	protected override void HandleNoti(Notification notification)
	{
		if (notification.name == NotificationId.NotifId_65_BeginEvent)
		{
			_NameLabel.text = CommonDataManager.Instance.UserName;
		}
	}

	private void OnClickRename(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		// The rename window does the renaming; this view only hears about it through the
		// notification.
		GameUIUtils.OnShowWindow(WindowID.WindowID_ReNameView);
	}

	private void OnClickRateUs(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		RateApp.RateUs();
		// The rated flag is set and uploaded as soon as the store prompt is opened, whatever the
		// player does there.
		CommonDataManager.Instance.HasRateUs = true;
		Singleton<RemoteDataManager>.Instance.UploadRateStatus(true);
	}

	private void OnClickFacebook(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		Application.OpenURL(GameConst.FACKBOOK_URL);
	}

	private void OnClickClose(GameObject go)
	{
		// Closes this window by its own id through the shared UI helper.
		GameUIUtils.OnCloseWindow(WindowID);
	}
}
