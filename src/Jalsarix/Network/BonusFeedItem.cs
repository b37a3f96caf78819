namespace Jalsarix.Network
{
	/// <summary>
	/// One compensation mail from the server's bonus feeds; kept in RewardMailManager, newest
	/// timestamp first.
	/// </summary>
	public class BonusFeedItem
	{
		public long timestamp;
	}
}
