using System;

namespace Jalsarix
{
	/// <summary>
	/// Time helpers. Seconds are Unix seconds (UTC); a day is a UTC day number, the Unix seconds divided by
	/// 86400.
	/// </summary>
	public static class TimeUtils
	{
		private const long SECONDS_PER_DAY = 86400L;

		public static long GetCurrentUTSeconds()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		public static long GetCurrentUTCMilliSeconds()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		/// <summary>The device's clock read as Unix seconds.</summary>
		public static long GetLocalUTCSeconds()
		{
			return new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds();
		}

		/// <summary>RealDateTime's clock read as Unix seconds.</summary>
		public static long RealCurrentUTCSeconds()
		{
			return new DateTimeOffset(RealDateTime.Now).ToUnixTimeSeconds();
		}

		/// <summary>Today's UTC day number, e.g. 19723 for 2024-01-01.</summary>
		public static long CurrentUTCDay()
		{
			return GetCurrentUTSeconds() / SECONDS_PER_DAY;
		}

		public static bool isSameDay(long day1, long day2)
		{
			return day1 == day2;
		}

		/// <summary>How many UTC day boundaries lie between two Unix times, in either order: 1 for yesterday.</summary>
		public static int IntervalDayNum(long seconds1, long seconds2)
		{
			return (int)Math.Abs(seconds1 / SECONDS_PER_DAY - seconds2 / SECONDS_PER_DAY);
		}

		public static long DayToSeconds(int days)
		{
			return days * SECONDS_PER_DAY;
		}

		/// <summary>"HH:MM:SS" with the hours not wrapped at a day (90000 gives "25:00:00"); below zero gives "00:00:00".</summary>
		public static string GetTimeFormat(double seconds)
		{
			long total = Math.Max(0L, (long)seconds);
			return string.Format("{0:D2}:{1:D2}:{2:D2}", total / 3600, total % 3600 / 60, total % 60);
		}

		/// <summary>Like GetTimeFormat, with whole days put in front: 90000 gives "1d 01:00:00".</summary>
		public static string GetRemainTimeString(double seconds)
		{
			long total = Math.Max(0L, (long)seconds);
			string clock = GetTimeFormat(total % SECONDS_PER_DAY);
			return total >= SECONDS_PER_DAY ? (total / SECONDS_PER_DAY) + "d " + clock : clock;
		}
	}
}
