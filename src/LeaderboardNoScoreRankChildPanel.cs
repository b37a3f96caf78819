using UnityEngine;
using Jalsarix;
using Jalsarix.Event;

/// <summary>
/// The my-rank tab while the player has no score in the event yet: one row of the player's own,
/// unranked and at zero.
/// </summary>
public class LeaderboardNoScoreRankChildPanel : PinItemViewBase
{
	[SerializeField]
	private GameObject RankItemPrefab;

	[SerializeField]
	private UIGrid RankGrid;

	private GameObject selfRankItem;

	protected override void OnItemDestroy()
	{
	}

	protected override void OnItemStart()
	{
	}

	public void InitPanel()
	{
		if (selfRankItem == null)
		{
			selfRankItem = NGUITools.AddChild(RankGrid.gameObject, RankItemPrefab);
		}
		EventLeaderboardItem selfPlayer = new EventLeaderboardItem
		{
			user_id = CommonDataManager.Instance.UserID,
			user_name = CommonDataManager.Instance.UserName,
			score = new BigNumber()
		};
		selfRankItem.GetComponent<LeaderboardItem>().Init(selfPlayer);
		RankGrid.Reposition();
	}
}
