using Jalsarix;
using Jalsarix.Event;
using UnityEngine;

/// <summary>
/// Takes a typed name; confirming hands it to EventManager.PostRename, which keeps it and posts it
/// to the server (an empty name changes nothing).
/// </summary>
public class ReNameView : PinWindowBase
{
	[SerializeField]
	private UIInput _Input;

	[SerializeField]
	private GameObject _ConfirmBtn;

	[SerializeField]
	private GameObject _CloseBtn;

	protected override void InitWindow(BaseWindowContextData baseWindowContextData)
	{
		UIEventListener.Get(_ConfirmBtn).onClick = OnClickConfirm;
		UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
	}

	protected override void OnDestroyWindow()
	{
	}

	private void OnClickConfirm(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		MonoSingleton<EventManager>.Instance.PostRename(_Input.value);
		GameUIUtils.OnCloseWindow(WindowID);
	}

	private void OnClickClose(GameObject go)
	{
		GameUIUtils.OnCloseWindow(WindowID);
	}
}
