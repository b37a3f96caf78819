/*
 * Callback delegates for an EventSource and its connection states; each one receives the
 * EventSource that raised it.
 */
namespace BestHTTP.ServerSentEvents
{
	public delegate void OnErrorDelegate(EventSource eventSource, string error);

	public delegate void OnEventDelegate(EventSource eventSource, Message message);

	public delegate void OnGeneralEventDelegate(EventSource eventSource);

	public delegate void OnMessageDelegate(EventSource eventSource, Message message);

	/// <summary>
	/// The only delegate here with a bool result.
	/// </summary>
	public delegate bool OnRetryDelegate(EventSource eventSource);

	public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);

	/// <summary>
	/// Initial is 0, so an unset States value reads as Initial.
	/// </summary>
	public enum States
	{
		Initial,
		Connecting,
		Open,
		Retrying,
		Closing,
		Closed
	}
}
