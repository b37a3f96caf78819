namespace DataBase.SaveModel
{
	/// <summary>
	/// The remote "explorer_config": whether the explorer game is on, the wait between chances, how
	/// long a game lasts and what it pays.
	/// </summary>
	public class ExplorerConfig
	{
		public bool enable;
		public int next_chance_in_seconds;
		public double reward_money_in_hours;
		public int game_playing_time_in_seconds;
		public int reward_gold;
	}
}
