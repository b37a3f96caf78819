/*
 * Per-window display settings: type, show mode, collider mode, navigation mode and a
 * forceClearNavigation flag.
 */
using UnityEngine;

namespace Jalsarix
{
	public class WindowCoreData
	{
		public bool forceClearNavigation;

		public UIWindowType windowType;

		public UIWindowShowMode showMode;

		public UIWindowColliderMode colliderMode;

		public UIWindowNavigationMode navigationMode;
	}
}
