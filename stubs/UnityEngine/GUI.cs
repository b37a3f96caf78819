// Stand-in for UnityEngine.Rect and the immediate-mode GUI: nothing is drawn, so no GUI button is ever
// pressed.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) => false;
	}
}
