/*
 * Context data passing a single integer From to a window.
 */
namespace Jalsarix
{
	public class WindowContextData_ShowShopView : BaseWindowContextData
	{
		public int From;
	}
}
