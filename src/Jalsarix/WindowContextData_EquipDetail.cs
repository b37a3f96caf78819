/*
 * Context data passing a SuitModel and a FromEquipedPosition flag to a window.
 */
namespace Jalsarix
{
	public class WindowContextData_EquipDetail : BaseWindowContextData
	{
		public SuitModel SuitModel;

		public bool FromEquipedPosition;
	}
}
