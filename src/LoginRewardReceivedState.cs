public enum LoginRewardReceivedState
{
	/// <summary>
	/// Normal is 0, so a default-initialised state reads as Normal.
	/// </summary>
	Normal,
	UnReceived,
	CanReceived,
	AlreadyReceived
}
