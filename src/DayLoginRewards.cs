/// <summary>
/// One day of CSV/login_reward (CSVModelManager.LoginRewardModelList, day 1 to
/// LoginRewardManager.LOGIN_DAY_NUM in order). dayStr is what the day's card shows; reward lists
/// "type-num" pairs split by '|' (see LoginReward).
/// </summary>
public class DayLoginRewards
{
	public int id;

	public int day;

	public string dayStr;

	public string reward;

	private LoginReward[] _rewards;

	public LoginReward[] rewards
	{
		get
		{
			if (_rewards == null)
			{
				string[] pairs = reward.Split(GameConst.SPLIT_CHAR_2);
				_rewards = new LoginReward[pairs.Length];
				for (int i = 0; i < pairs.Length; i++)
				{
					string[] fields = pairs[i].Split(GameConst.SPLIT_CHAR_1);
					_rewards[i] = new LoginReward { type = int.Parse(fields[0]), num = int.Parse(fields[1]) };
				}
			}
			return _rewards;
		}
	}
}
