public enum LoginRewardReceivedState
{
	/// <summary>
	/// Normal is 0, so a default-initialised state reads as Normal.
	/// </summary>
	Normal,
	UnReceived,
	CanReceived,
	AlreadyReceived,
	/// <summary>
	/// Not claimed while the day before is not claimed either, so it waits on that day.
	/// </summary>
	CurrentShouldReceived
}
