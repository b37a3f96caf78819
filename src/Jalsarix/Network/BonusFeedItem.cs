namespace Jalsarix.Network
{
	/// <summary>
	/// One compensation mail from the server's bonus feeds; kept in RewardMailManager, newest
	/// timestamp first. Its reward is given as event rewards are, e.g. "diamond" with detail "50".
	/// </summary>
	public class BonusFeedItem
	{
		public long timestamp;
		public string message;
		public string reward_type;
		public string reward_detail;
	}
}
