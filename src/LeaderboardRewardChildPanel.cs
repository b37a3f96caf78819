/*
 * Fills the reward-tier grid from the active event's reward list, with one LeaderRewardItem per
 * tier. Existing grid children are reused by position, and new ones are created only for extra
 * tiers, so calling InitPanel again does not duplicate rows. Children beyond the list length are
 * hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalsarix;
using Jalsarix.Event;

public class LeaderboardRewardChildPanel : PinItemViewBase
{
	[SerializeField]
	private GameObject RewardTiersItemPrefab;
	
	[SerializeField]
	private UIGrid RewardTiersGrid;
	
	[SerializeField]
	private UIScrollView RewardTiersScrollView;
	
	private List<EventRewardConfigModel> rankReward;
	
	protected override void OnItemDestroy ()
	{
	}
	protected override void OnItemStart ()
	{
		
	}
	
	public void InitPanel()
	{
		rankReward = MonoSingleton<EventManager>.Instance.CurrentActiveEventRewardList;
		// An empty or missing list returns before the grid is touched, so any rows already there
		// stay as they were.
		if (rankReward == null || rankReward.Count == 0)
		{
			return;
		}
		if (null == RewardTiersGrid || null == RewardTiersItemPrefab)
		{
			return;
		}
		
		int len = rankReward.Count;
		
		Transform parent = RewardTiersGrid.transform;
		int activeChildNum = parent.childCount;
		
		for (int i = 0; i < len; i++)
		{
			GameObject rankItem = null;
		    bool isNew = false;
			if (i < activeChildNum)
			{
				rankItem = parent.GetChild(i).gameObject;
			}
			else
			{
				isNew = true;
				rankItem = NGUITools.AddChild(RewardTiersGrid.gameObject, RewardTiersItemPrefab);
			}
			if (null == rankItem)
			{
				continue;
			}
			rankItem.GetComponent<LeaderRewardItem>().Init(rankReward[i]);
            // Only newly created rows are linked to the scroll view here.
            if (isNew)
            {
				UIDragScrollView dragScroll = rankItem.GetComponent<UIDragScrollView>();
				if (null != dragScroll)
				{
					dragScroll.scrollView = RewardTiersScrollView;
				}
			}
			
			if (!rankItem.activeSelf)
			{
				rankItem.SetActive(true);
			}
		}
		
		activeChildNum = parent.childCount;
		for (int i = len; i < activeChildNum; i++)
		{
			GameObject go = parent.GetChild(i).gameObject;
			if (go != null)
			{
				go.SetActive(false);
			}
		}
	}
}
