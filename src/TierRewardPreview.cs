using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Jalsarix;
using Jalsarix.Event;

/// <summary>
/// The rewards of one rank tier (the context's EventRewardConfigModel, sent by a reward tier row):
/// its rank range, diamonds, the badge with its stars and the suit. A kind the tier does not give
/// stays hidden.
/// </summary>
public class TierRewardPreview : PinWindowBase
{
	[SerializeField]
	protected UILabel RankLabel;

	[SerializeField]
	private UILabel DiamondLabel;

	[SerializeField]
	private UISprite BadgeSprite;

	[SerializeField]
	private UISprite[] BadgeStars;

	[SerializeField]
	private UISprite SuitSprite;

	[SerializeField]
	private UILabel SuitLabel;

	[SerializeField]
	private GameObject CloseBtn;

	protected override void InitWindow(BaseWindowContextData baseWindowContextData)
	{
		UIEventListener.Get(CloseBtn).onClick = go => GameUIUtils.OnCloseWindow(WindowID);
		Show(((WindowContextData_Params)baseWindowContextData).param);
	}

	protected override void OnDestroyWindow()
	{
	}

	protected virtual void Show(object param)
	{
		EventRewardConfigModel tier = (EventRewardConfigModel)param;
		RankLabel.text = string.Format("{0}-{1}", tier.UpperRank, tier.FloorRank);
		ShowRewards(tier.RewardList.Select(reward => new KeyValuePair<string, string>(reward.RewardType, reward.RewardDetail)));
	}

	/// <summary>
	/// Shows each reward (type, detail): diamonds as "x100", a badge "&lt;badge_name&gt;&lt;stage&gt;"
	/// as its sprite and stars, a suit "suit_id_number" as its icon and "x number".
	/// </summary>
	protected void ShowRewards(IEnumerable<KeyValuePair<string, string>> rewards)
	{
		DiamondLabel.gameObject.SetActive(false);
		BadgeSprite.gameObject.SetActive(false);
		SuitSprite.gameObject.SetActive(false);
		foreach (KeyValuePair<string, string> reward in rewards)
		{
			switch (reward.Key)
			{
				case "diamond":
					DiamondLabel.gameObject.SetActive(true);
					DiamondLabel.text = "x" + reward.Value;
					break;
				case "badge":
					string badge = string.Empty;
					int star = 0;
					EventResourceHelper.GetBageName(reward.Value, ref badge, ref star);
					BadgeSprite.gameObject.SetActive(true);
					BadgeSprite.spriteName = badge;
					for (int i = 0; i < BadgeStars.Length; i++)
					{
						BadgeStars[i].gameObject.SetActive(i < star);
					}
					break;
				case "suit":
					int suitId, number;
					string suitType;
					EventResourceHelper.NewClothReward(reward.Value, out suitId, out suitType, out number);
					SuitSprite.gameObject.SetActive(true);
					SuitSprite.spriteName = Singleton<InstanceManager>.Instance.CSVModelManager.SuitConfigs.Find(config => config.id == suitId).sprite_icon;
					SuitLabel.text = "x" + number;
					break;
			}
		}
	}
}
