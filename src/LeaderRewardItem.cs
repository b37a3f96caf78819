/*
 * Fills one reward-tier row of an event leaderboard from a reward config model. It shows a medal
 * or a rank number from the model's Order, the rank range text and its colour, and a badge icon
 * with a centred row of stars. The model is kept so the view-reward button can open the tier
 * reward preview window with it, and a click before any Init does nothing.
 */
using UnityEngine;
using Jalsarix.Event;
using Jalsarix;

public class LeaderRewardItem : PinItemViewBase
{
	[SerializeField]
	private UISprite TopThreeSprite;
	
	[SerializeField]
	private UILabel RankLabel;
	
	[SerializeField]
	private UISprite RewardItemIcon;
	
	[SerializeField]
	private UISprite[] Stars;
	
	[SerializeField]
	private UILabel RankRangeLabel;
	
	[SerializeField]
	private GameObject ViewRewardBtn;
	
	private EventRewardConfigModel curRewardModel;
	
	private readonly string RANK_RANGE_FORMAT = "{0}-{1}";
	protected override void OnItemDestroy ()
	{
		
	}
	protected override void OnItemStart ()
	{
		InitEvent();
	}
	
	private void InitEvent()
	{
		UIEventListener.Get(ViewRewardBtn).onClick = OnViewRewardBtnClicked;
	}
	
	private void OnViewRewardBtnClicked(GameObject go)
	{
        if (curRewardModel != null)
        {
			WindowContextData_Params prarms = new WindowContextData_Params();
			prarms.param = curRewardModel;
			ShowWindowData showData = new ShowWindowData();
			showData.contextData = prarms;
			
			GameUIUtils.OnShowWindow(WindowID.WindowID_TierRewardPreview, showData);
        }
	}

	public void Init(EventRewardConfigModel model)
	{
		if (model == null) {
			return;
		}
		
		// Stored before the refresh calls because RefreshAwardLevelIcon reads this field, not the
		// argument; a null model passed later leaves the previous tier shown.
		curRewardModel = model;
		
		RefreshAwardLevel(model.Order);
		RefreshRankRange(model.UpperRank, model.FloorRank);
		RefreshRankRangeLabelColor();
		RefreshAwardLevelIcon();
	}
	
	private void RefreshAwardLevel(int awardLevel)
	{
		if (awardLevel <= 0)
		{
			return;
		}
		
		bool topThree = false;
		string topThreeName = string.Empty;
		// Orders 1 to 3 show a medal sprite and hide the number label, and any higher order shows
		// the number instead, e.g. Order 7 shows "7". Orders of 0 or below leave both widgets as
		// they were.
		if (awardLevel == 1)
		{
			topThree = true;
			topThreeName = "Leaderboard_Icon_1";
		}
		else if (awardLevel == 2)
		{
			topThree = true;
			topThreeName = "Leaderboard_Icon_2";
		}
		else if (awardLevel == 3)
		{
			topThree = true;
			topThreeName = "Leaderboard_Icon_3";
		}
		
		if (topThree)
		{
			TopThreeSprite.gameObject.SetActive(true);
			RankLabel.gameObject.SetActive(false);
			TopThreeSprite.spriteName = topThreeName;
		}
		else
		{
			TopThreeSprite.gameObject.SetActive(false);
			RankLabel.gameObject.SetActive(true);
			RankLabel.text = awardLevel.ToString();
		}
	}
	
	private void RefreshAwardLevelIcon()
	{
	    string badge = string.Empty;
		int star = 0;
		// The helper fills badge and star through ref. An empty name keeps the current sprite, and
		// a star count of 0 leaves the stars untouched.
		EventResourceHelper.GetBageName(curRewardModel.RewardDetailBadge, ref badge, ref star);
		if (!string.IsNullOrEmpty(badge))
		{
			RewardItemIcon.spriteName = badge;
		}
		if (star != 0)
		{
			RefreshStars(star);
		}
	}

	private void RefreshRankRange(int upper_rank, int floor_rank)
	{
		// Both ends must be positive, e.g. 4 and 10 gives "4-10"; otherwise the label keeps its
		// old text.
		if (upper_rank <= 0 || floor_rank <= 0)
		{
			return;
		}
		
		if (null != RankRangeLabel)
		{
			RankRangeLabel.text = string.Format(RANK_RANGE_FORMAT, upper_rank, floor_rank);
		}
	}
	
	private void RefreshRankRangeLabelColor()
	{
		if(MonoSingleton<EventManager>.Instance.CurrentEventDecorationModel != null) {
			RankRangeLabel.color = MonoSingleton<EventManager>.Instance.CurrentEventDecorationModel.leaderboard_other_color;
		}
	}

	private void RefreshStars(int starNum)
	{
		if (Stars == null || Stars.Length == 0)
		{
			return;
		}
		
		// A count above the number of star sprites changes nothing rather than showing a partial
		// row.
		if (starNum > Stars.Length)
		{
			return;
		}
		
		for (int i = 0; i < Stars.Length; i++)
		{
			Stars[i].gameObject.SetActive(i < starNum);
		}
		
		// Active stars are spaced 26 units apart and centred on 0, e.g. three stars sit at -26, 0
		// and 26. Counts above 3 keep their existing positions.
		if (starNum == 1)
		{
			Stars[0].transform.localPosition = Vector2.zero;
		}
		else if (starNum == 2)
		{
			Stars[0].transform.localPosition = new Vector3(-13f, 0f, 0f);
			Stars[1].transform.localPosition = new Vector3(13f, 0f, 0f);
		}
		else if (starNum == 3)
		{
			Stars[0].transform.localPosition = new Vector3(-26f, 0f, 0f);
			Stars[1].transform.localPosition = new Vector3(0f, 0f, 0f);
			Stars[2].transform.localPosition = new Vector3(26f, 0f, 0f);
		}
	}
	
	private int GetStarNumByOrder(int order)
	{
		if (order <= 0)
		{
			return 0;
		}
		
		// Folds any positive order into 1..3 and inverts it, so order 1 gives 3 stars and order 5
		// (5→2) gives 2. Order 0 or below gives 0.
		while (order > 3)
		{
			order -= 3;
		}
		return 4 - order;
	}
}
