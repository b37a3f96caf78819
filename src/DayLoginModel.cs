/// <summary>
/// Pairs one login day's reward configuration with its received state.
/// </summary>
public class DayLoginModel
{
    public int id;
    public DayLoginRewards LoginRewardsConfig;
	public LoginRewardReceivedState ReceivedState;
}
