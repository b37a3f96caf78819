using System.Collections.Generic;
using System.Linq;
using Jalsarix.Network;

/// <summary>
/// The reward claimed for a finished event (the context's RewardOutputModel): the rank reached and
/// what it gave, shown as the tier preview shows a tier. The claim itself gives them
/// (EventManager.OnClaimNewReward).
/// </summary>
public class TierRewardsView : TierRewardPreview
{
	protected override void Show(object param)
	{
		RewardOutputModel claimed = (RewardOutputModel)param;
		RankLabel.text = claimed.UserRecord.Rank.ToString();
		ShowRewards(claimed.RewardModelList.Select(reward => new KeyValuePair<string, string>(reward.RewardType, reward.RewardDetail)));
	}
}
