namespace Jalsarix
{
	/// <summary>
	/// Event and parameter names passed to EventLogger.LogEventTotal.
	/// </summary>
	public static class LogEvents
	{
		public const string action = "action";

		public const string buy_props = "buy_props";

		public const string compensation_email = "compensation_email";

		public const string receive_email = "receive_email";
	}
}
