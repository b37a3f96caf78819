using UnityEngine;
using Jalsarix;
using Jalsarix.Event;

/// <summary>
/// One leaderboard row: the rank (a medal for the top three, "-" while unranked), the player's
/// name and score, drawn in the event's own colour for the player's row.
/// </summary>
public class LeaderboardItem : PinItemViewBase
{
	[SerializeField]
	private UISprite TopThreeSprite;

	[SerializeField]
	private UILabel RankLabel;

	[SerializeField]
	private UILabel NameLabel;

	[SerializeField]
	private UILabel ScoreLabel;

	[SerializeField]
	private GameObject SelfBackground;

	private const string UNRANKED = "-";

	protected override void OnItemDestroy()
	{
	}

	protected override void OnItemStart()
	{
	}

	public void Init(EventLeaderboardItem item)
	{
		RefreshRank(item.rank);
		NameLabel.text = item.user_name;
		ScoreLabel.text = item.score.Get3DecimalsNum(true);

		bool isSelf = GameUtility.IsSelfPlayer(item.user_id);
		SelfBackground.SetActive(isSelf);
		DecorationModel decoration = MonoSingleton<EventManager>.Instance.CurrentEventDecorationModel;
		if (decoration != null)
		{
			Color color = isSelf ? decoration.leaderboard_self_color : decoration.leaderboard_other_color;
			RankLabel.color = color;
			NameLabel.color = color;
			ScoreLabel.color = color;
		}
	}

	private void RefreshRank(int rank)
	{
		bool topThree = rank >= 1 && rank <= 3;
		TopThreeSprite.gameObject.SetActive(topThree);
		RankLabel.gameObject.SetActive(!topThree);
		if (topThree)
		{
			TopThreeSprite.spriteName = "Leaderboard_Icon_" + rank;
		}
		else
		{
			RankLabel.text = rank > 0 ? rank.ToString() : UNRANKED;
		}
	}
}
