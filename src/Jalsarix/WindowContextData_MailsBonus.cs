/*
 * Context data passing one BonusFeedItem to a window.
 */
using Jalsarix.Network;

namespace Jalsarix
{
	public class WindowContextData_MailsBonus : BaseWindowContextData
	{
		public BonusFeedItem BonusFeedItem;
	}
}
