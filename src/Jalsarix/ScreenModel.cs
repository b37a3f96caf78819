using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// The screen size the UI is laid out for (Resources/Config/AndroidScreenConfig).
	/// </summary>
	public class ScreenModel : ScriptableObject
	{
		public int ScreenWidth;

		public int ScreenHeight;
	}
}
