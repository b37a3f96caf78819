/*
 * Context data carrying an integer amount and a callback that takes a bool.
 */
using Logic.BigNumber;
using System;

namespace Jalsarix
{
	public class WindowContextData_GoldCost : BaseWindowContextData
	{
		public int amount;

		public Action<bool> confirmCallback;
	}
}
