// Stand-in for UnityEngine.UI.Button: onClick listeners, run when the stand-in's click reaches the button
// (OnClick, as delivered to an object's scripts).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		/// <summary>Runtime listeners only, so a copy made by Instantiate starts with none, as in Unity.</summary>
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		private void OnClick() => onClick.Invoke();
	}
}
