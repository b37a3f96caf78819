/*
 * Options for one show request; every flag defaults to false except executeNavLogic, which
 * defaults to true.
 */
using UnityEngine;

namespace Jalsarix
{
	public class ShowWindowData
	{
		public bool forceResetWindow;

		public bool forceClearBackSeqData;

		public BaseWindowContextData contextData;

		public bool checkNavigation;

		public bool ignoreAddNavData;

		public bool executeNavLogic = true;
	}
}
