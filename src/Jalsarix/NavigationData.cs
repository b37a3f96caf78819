/*
 * Plain data pairing a window reference with a list of window ids.
 */
using System.Collections.Generic;

namespace Jalsarix
{
	public class NavigationData
	{
		public UIWindowBase hideTargetWindow;

		public List<WindowID> backShowTargets;
	}
}
