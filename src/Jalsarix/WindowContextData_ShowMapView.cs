/*
 * Context data holding a map id and an isEvent flag that defaults to false.
 */
namespace Jalsarix
{
	public class WindowContextData_ShowMapView : BaseWindowContextData
	{
		public int mapId;

		public bool isEvent = false;
	}
}
