/*
 * Context data passing one SuitSeriesModel to a window through ShowWindowData.contextData.
 */
namespace Jalsarix
{
	public class WindowContextData_BuyEquip : BaseWindowContextData
	{
		public SuitSeriesModel SuitSeriesModel;
	}
}
