/// <summary>
/// Shortcut kinds numbered 1 to 6; the default value 0 matches no member.
/// </summary>
public enum PayShortcutType
{
	DoubleCash = 1,
	SpeedUp,
	AngleReset,
	AngelAd,
	Offline,
	FreebonusAd
}
