using System.Collections.Generic;

/// <summary>
/// One gift box of CSV/gift_box_config. type is a GiftType; openReqirement is the seconds to wait
/// for a time box and the achievement points for an achievement box. rewards lists
/// "rewardType-num" pairs split by '|'.
/// </summary>
public class GiftBoxConfig
{
	public int id;

	public int type;

	public int openReqirement;

	public string rewards;

	private List<GiftBoxRewardConfig> rewardConfig;

	public List<GiftBoxRewardConfig> RewardConfig
	{
		get
		{
			if (rewardConfig == null)
			{
				rewardConfig = new List<GiftBoxRewardConfig>();
				foreach (string reward in rewards.Split(GameConst.SPLIT_CHAR_2))
				{
					string[] fields = reward.Split(GameConst.SPLIT_CHAR_1);
					rewardConfig.Add(new GiftBoxRewardConfig { rewardType = int.Parse(fields[0]), num = double.Parse(fields[1], System.Globalization.CultureInfo.InvariantCulture) });
				}
			}
			return rewardConfig;
		}
	}
}

/// <summary>
/// One reward of a gift box. rewardType: 1 diamonds, 2 cash express uses, 3 one bottom prop of id
/// num, 4 gild currency, 5 achievement points.
/// </summary>
public class GiftBoxRewardConfig
{
	public int rewardType;

	public double num;
}
