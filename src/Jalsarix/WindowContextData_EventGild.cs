/*
 * Context data passing one product id string, set by the constructor.
 */
namespace Jalsarix
{
	public class WindowContextData_EventGild : BaseWindowContextData
	{
		public WindowContextData_EventGild(string productId)
		{
			this.productId = productId;
		}

		public string productId;
	}
}
