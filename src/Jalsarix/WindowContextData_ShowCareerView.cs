/*
 * Context data passing an integer menuTab to a window.
 */
namespace Jalsarix
{
	public class WindowContextData_ShowCareerView : BaseWindowContextData
	{
		public int menuTab;
	}
}
