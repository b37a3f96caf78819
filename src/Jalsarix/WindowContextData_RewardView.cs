/*
 * Context data holding the rewards as an array of RewardModel.
 */
namespace Jalsarix
{
	public class WindowContextData_RewardView : BaseWindowContextData
	{
		/// <summary>
		/// Stores the caller's array itself, not a copy.
		/// </summary>
		public WindowContextData_RewardView(RewardModel[] param)
		{
			this.RewardModels = param;
		}

		/// <summary>
		/// Each LoginReward becomes a RewardModel built from its type and num, with null as the
		/// third argument; a null or empty array leaves RewardModels null.
		/// </summary>
		public WindowContextData_RewardView(LoginReward[] param)
		{
			if (param != null && param.Length > 0)
			{
				this.RewardModels = new RewardModel[param.Length];
				for (int i = 0; i < param.Length; i++)
				{
					this.RewardModels[i] = new RewardModel(param[i].type, param[i].num, null);
				}
			}
		}

		public WindowContextData_RewardView(LoginReward param)
		{
			// A null reward leaves RewardModels null.
			if (param != null)
			{
				this.RewardModels = new RewardModel[1];
				this.RewardModels[0] = new RewardModel(param.type, param.num, null);
			}
		}

		public RewardModel[] RewardModels;
	}
}
