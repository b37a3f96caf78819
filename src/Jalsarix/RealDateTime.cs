using System;

namespace Jalsarix
{
	/// <summary>
	/// The clock the game reads its local dates from: the device's wall clock.
	/// </summary>
	public static class RealDateTime
	{
		public static DateTime Now
		{
			get { return DateTime.Now; }
		}

		/// <summary>Local midnight of the current day.</summary>
		public static DateTime Today
		{
			get { return Now.Date; }
		}
	}
}
