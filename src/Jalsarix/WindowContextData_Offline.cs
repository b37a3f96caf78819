/*
 * Context data holding a BigNumber offlineRevenue and a double offlineTime.
 */
using Logic.BigNumber;

namespace Jalsarix
{
	public class WindowContextData_Offline : BaseWindowContextData
	{
		public BigNumber offlineRevenue;

		public double offlineTime;
	}
}
