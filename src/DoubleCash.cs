using Jalsarix;
using UnityEngine;

/// <summary>
/// The TV button's window: each video or diamond pay raises the revenue for DOUBLE_CASH_SECONDS
/// more, up to the 86399 seconds the battery shows, and steps the rate up by DOUBLE_CASH_RATE_STEP
/// to at most BonusManager.MaxDoubleCashTime.
/// </summary>
public class DoubleCash : TimedBonusWindow
{
	private const int DOUBLE_CASH_SECONDS = 4 * 60 * 60;

	private const int DOUBLE_CASH_RATE_STEP = 2;

	protected override string VideoTag
	{
		get { return "DoubleCash"; }
	}

	protected override PayShortcutType ShortcutType
	{
		get { return PayShortcutType.DoubleCash; }
	}

	protected override int LeftTime
	{
		get { return bonusManager.Double_Cash_TimeLength; }
	}

	protected override void AddBonus()
	{
		int times = Mathf.Min(DOUBLE_CASH_RATE_STEP, BonusManager.MaxDoubleCashTime - bonusManager.Doubel_Cash_Bonus_Times);
		bonusManager.UpdateDoubleCashBonus(times, DOUBLE_CASH_SECONDS);
		NotificationManager.Instance.SendNotification(76u, DOUBLE_CASH_SECONDS);
		NotificationManager.Instance.SendNotification(NotificationDefine.kChooseWindowComplete, "Double_Cash");
	}
}
