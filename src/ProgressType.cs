/// <summary>
/// Two progress kinds; BoxProgressInTaskView is 0 and so the default.
/// </summary>
public enum ProgressType
{
	BoxProgressInTaskView,
	TimeBox
}
