using Jalsarix;

/// <summary>
/// The speed-up entry's window: each video or diamond pay runs the cycles twice as fast for
/// SPEED_UP_SECONDS more, up to the 12 hours BonusManager keeps.
/// </summary>
public class SpeedUpView : TimedBonusWindow
{
	private const int SPEED_UP_SECONDS = 4 * 60 * 60;

	protected override string VideoTag
	{
		get { return "SpeedUp"; }
	}

	protected override PayShortcutType ShortcutType
	{
		get { return PayShortcutType.SpeedUp; }
	}

	protected override int LeftTime
	{
		get { return bonusManager.SpeedUpLeftTimeLength; }
	}

	protected override void AddBonus()
	{
		bonusManager.UpdateSpeedUpBonus(SPEED_UP_SECONDS);
		NotificationManager.Instance.SendNotification(77u, SPEED_UP_SECONDS);
	}
}
