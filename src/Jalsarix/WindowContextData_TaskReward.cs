/*
 * Context data holding the caller's TaskRewardNumModel array by reference, not copied.
 */
namespace Jalsarix
{
	public class WindowContextData_TaskReward : BaseWindowContextData
	{
		public WindowContextData_TaskReward(TaskRewardNumModel[] param)
		{
			this.RewardNumModel = param;
		}

		public TaskRewardNumModel[] RewardNumModel;
	}
}
