/*
 * Context data passing a GiftBoxViewModel and a GiftType to a window.
 */
namespace Jalsarix
{
	public class WindowContextData_GiftBoxReward : BaseWindowContextData
	{
		public GiftBoxViewModel GiftBoxViewModel;

		public GiftType GiftType;
	}
}
