/// <summary>
/// Two strategies numbered 1 and 2, which leaves the default value 0 unnamed.
/// </summary>
public enum ReceivedStrategy
{
	OrderCirculation = 1,
	IntervalRestart
}
