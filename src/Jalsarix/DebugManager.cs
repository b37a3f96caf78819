namespace Jalsarix
{
	/// <summary>
	/// The debug switches. This is a release build, so every switch starts off; they are kept in memory only.
	/// </summary>
	public class DebugManager : Singleton<DebugManager>
	{
		/// <summary>Debug behaviour in views, and purchases sent to the server as sandbox ones.</summary>
		public bool IsDebug { get; set; }

		/// <summary>Map levels on whatever the remote switch says.</summary>
		public bool DebugMapLevel { get; set; }

		/// <summary>Treat this user as a paying one.</summary>
		public bool IsTestMoneyUser { get; set; }

		public bool IsLadyUser { get; set; }

		/// <summary>Talk to the development server instead of the production one.</summary>
		public bool IsDevelopmentServer { get; set; }

		/// <summary>Force the debug event id instead of the active event's.</summary>
		public bool DebugEvent { get; set; }
	}
}
