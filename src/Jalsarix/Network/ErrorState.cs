namespace Jalsarix.Network
{
    /// <summary>
    /// Error state of Network Request.
    /// Unknown is 0 and so the default; XiEventSystem.ErrorState is a distinct type.
    /// </summary>
    [System.Serializable]
    public enum ErrorState
    {
        Unknown,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut,

		/// <summary>
		/// Param error.
		/// </summary>
		ParamError,

		/// <summary>
		/// Server error.
		/// </summary>
		ServerError,

		/// <summary>
		/// Response is bad.
		/// </summary>
		BadResponse,

		/// <summary>
		/// Request failed for timeout,check your network.
		/// </summary>
		Timeout,

		/// <summary>
		/// The URI is wrong.
		/// </summary>
		URLError
    }
}
