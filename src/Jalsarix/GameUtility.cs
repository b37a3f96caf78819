using System;
using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// Small helpers shared by views.
	/// </summary>
	public static class GameUtility
	{
		/// <summary>CSV fields are split on commas, so texts in the tables write a comma as ';' (like the "x;y;z" vectors).</summary>
		public static string CSVCommaReplace(string text)
		{
			return text.Replace(';', ',');
		}

		/// <summary>A countdown as "HH:MM:SS", rounded up to whole seconds so it reads 00:00:00 only when done.</summary>
		public static string GetTimeStr(double seconds)
		{
			long total = Math.Max(0L, (long)Math.Ceiling(seconds));
			return string.Format("{0:D2}:{1:D2}:{2:D2}", total / 3600, total % 3600 / 60, total % 60);
		}

		/// <summary>The world position of the centre of the widgets on and under t, or t's own position when it has none.</summary>
		public static Vector3 GetUICenterPos(Transform t)
		{
			Vector2 min, max;
			if (!NGUIMath.WidgetRect(t, t, out min, out max))
				return t.position;
			return t.TransformPoint((min + max) * 0.5f);
		}

		public static Vector3 GetUIRootScale()
		{
			return UICenterMasterManager.Instance.UIRoot.localScale;
		}

		public static bool IsSelfPlayer(string userId)
		{
			return userId == CommonDataManager.Instance.UserID;
		}
	}
}
