using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// Put on a window's "Mask": stretches it so that it still covers the screen when the screen is taller
	/// or wider than the configured one (GameUIUtils.GetScreenRatio above or below 1).
	/// </summary>
	public class AndroidFullScreen : MonoBehaviour
	{
		private void Start()
		{
			float ratio = GameUIUtils.GetScreenRatio();
			transform.localScale = Vector3.Scale(transform.localScale, new Vector3(Mathf.Max(1f, 1f / ratio), Mathf.Max(1f, ratio), 1f));
		}
	}
}
