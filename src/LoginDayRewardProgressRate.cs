/// <summary>
/// Mutable struct holding time, day and a received flag; changes to a copy do not reach the
/// original.
/// </summary>
public struct LoginDayRewardProgressRate
{
	public long time;

	public int day;

	public bool AlreadyReceived;
}
