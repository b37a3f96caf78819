/*
 * Base for windows that extend a timed bonus. A subclass supplies the video tag, the pay shortcut
 * type, the time left and the way the bonus is added. The diamond price is read from the pay
 * shortcut table once, when the window opens. Both ways of paying end in OnBonusPaid: a diamond
 * payment through its success callback, and a video through the CloseWaitADView notification
 * carrying this window's tag.
 */
using System.Collections.Generic;
using Jalsarix;
using UnityEngine;

/// <summary>
/// A window selling time of a timed bonus (DoubleCash, SpeedUpView): a video with the window's tag,
/// or the diamonds of its PayShortcutType (too few offers the shop), add the bonus; the time left
/// counts down on the window.
/// </summary>
public abstract class TimedBonusWindow : PinWindowBase
{
	[SerializeField] private GameObject _CloseBtn;

	[SerializeField] private GameObject _VideoBtn;

	[SerializeField] private GameObject _DiamondBtn;

	[SerializeField] private UILabel _DiamondLabel;

	[SerializeField] private UILabel _TimeLabel;

	/// <summary>
	/// Stays fixed while the window is open, and both the label and the payment use it.
	/// </summary>
	private int _payShortCutDiamondNum;

	/// <summary>
	/// Time of the last label refresh, used to limit refreshes to about one per second.
	/// </summary>
	private float lastUpdateTime;

	protected BonusManager bonusManager
	{
		get { return Singleton<InstanceManager>.Instance.BonusManager; }
	}

	protected abstract string VideoTag { get; }

	protected abstract PayShortcutType ShortcutType { get; }

	protected abstract int LeftTime { get; }

	protected abstract void AddBonus();

	protected override void InitWindow(BaseWindowContextData baseWindowContextData)
	{
		UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
		UIEventListener.Get(_VideoBtn).onClick = OnClickVideo;
		UIEventListener.Get(_DiamondBtn).onClick = OnClickDiamond;
		_payShortCutDiamondNum = MonoSingleton<CSVModelControllerCenter>.Instance.GetController<PayShortcutModelController>(CSVModelControllerEnum.PayShortcutModelController).GetPayShortcutNum(ShortcutType);
		_DiamondLabel.text = _payShortCutDiamondNum.ToString();
		UpdateTimeLabel();
	}

	protected override void WindowUpdate()
	{
		// Refreshes the countdown at most once a second instead of every frame.
		if (Time.time - lastUpdateTime >= 1f)
		{
			UpdateTimeLabel();
		}
	}

	private void UpdateTimeLabel()
	{
		lastUpdateTime = Time.time;
		_TimeLabel.text = TimeUtils.GetTimeFormat(LeftTime);
	}

	private void OnClickClose(GameObject go)
	{
		SoundManager.Instance.playButtonClip();
		GameUIUtils.OnCloseWindow(_WindowID);
	}

	private void OnClickVideo(GameObject go)
	{
		SoundManager.Instance.playButtonClip();
		// The bonus is not granted here; it waits for the notification with the same tag.
		AdRewardManager.Instance.ShowVideo(VideoTag);
	}

	private void OnClickDiamond(GameObject go)
	{
		SoundManager.Instance.playButtonClip();
		if (MonoSingleton<CurrencyManager>.Instance.HasEnoughDiamond(_payShortCutDiamondNum))
		{
			// The bonus is added only if the payment reports success.
			MonoSingleton<CurrencyManager>.Instance.MinusUserDiamond(VideoTag, _payShortCutDiamondNum, (bool succ) => {
				if (succ)
				{
					OnBonusPaid();
				}
			});
		}
		else
		{
			// Too few diamonds opens the shop instead of paying.
			ShopUtil.ShowShopView(1, true);
		}
	}

	private void OnBonusPaid()
	{
		AddBonus();
		// Refreshes the label at once so the added time shows without waiting for the next tick.
		UpdateTimeLabel();
	}

	protected override List<uint> AddNotify()
	{
		notifyList.Add(NotificationNames.CloseWaitADView);
		return base.AddNotify();
	}

	protected override void HandleNoti(Notification notification)
	{
		base.HandleNoti(notification);
		// Another window's video ends with a different tag, so only the window whose video
		// finished grants its bonus.
		if (notification.name == NotificationNames.CloseWaitADView && notification.param[0] as string == VideoTag)
		{
			OnBonusPaid();
		}
	}

	protected override void OnDestroyWindow()
	{
	}
}
