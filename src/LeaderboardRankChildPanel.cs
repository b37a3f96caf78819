/*
 * Builds one rank list of the leaderboard from lists held by EventManager: either the entries
 * around the player or the top list. InitPanel instantiates up to ten rows, starting at a computed
 * window offset. When there are more useful entries than that, row updates are handed to the wrap
 * content, which recycles those rows across the full list through OnRankUpdateItem. Shorter lists
 * are laid out after a two-frame delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsarix;
using Jalsarix.Event;

public class LeaderboardRankChildPanel : PinItemViewBase
{
	public RankTableType RankType;

	[SerializeField]
	private GameObject RankItemPrefab;
	
	[SerializeField]
	private UIGrid RankGrid;
	
	[SerializeField]
	private UIScrollView RankScrollView;
	
	[SerializeField]
	private UIWrapContent RankWrapContent;
	
	private List<EventLeaderboardItem> rankData;
	
	private readonly int RANK_ITEM_NUM_WRAP_CONTENT = 10;
	
	protected override void OnItemDestroy ()
	{
	}
	protected override void OnItemStart ()
	{
	}

	public void InitPanel() {
		switch(RankType) {
			case RankTableType.MyRank:
				rankData = MonoSingleton<EventManager>.Instance.NearbyList;	
				break;
			case RankTableType.Top50Rank:
				rankData = MonoSingleton<EventManager>.Instance.TopList;
				break;
		}
		
		if(rankData == null) {
			return;
		}
		
		
		int total_count = 0;
		switch(RankType) {
			case RankTableType.MyRank:
				total_count = MonoSingleton<EventManager>.Instance.UsefulNearbyListNum;	
				break;
			case RankTableType.Top50Rank:
				total_count = MonoSingleton<EventManager>.Instance.UsefulTopListNum;
				break;
		}
		// At most ten rows are ever instantiated; longer lists rely on the wrap content to reuse
		// them.
		if(total_count >= RANK_ITEM_NUM_WRAP_CONTENT){
			total_count = RANK_ITEM_NUM_WRAP_CONTENT;
		}
		int selfIndex = -1;
		for (int j = 0; j < rankData.Count; j++)
		{
			if (GameUtility.IsSelfPlayer(rankData[j].user_id))
			{
				selfIndex = j;
				break;
			}
		}
		int begin = 0;
		if(RankType == RankTableType.MyRank){
			// Centres a ten-row window on the player with three rows above, pulls it back so it
			// ends at the last useful entry, then clamps it to 0. With 30 useful entries, a player
			// at 5 gives begin 2, and a player at 27 gives 27+6 > 29, so begin is 20. A player not
			// found (-1) gives 0.
			begin = selfIndex - 3 < 0 ? 0 : selfIndex - 3;
			begin = selfIndex + 6 > MonoSingleton<EventManager>.Instance.UsefulNearbyListNum - 1 ? MonoSingleton<EventManager>.Instance.UsefulNearbyListNum - RANK_ITEM_NUM_WRAP_CONTENT : begin;
			begin = Mathf.Max (begin, 0);
		}
		for (int i = 0; i < total_count && (i + begin) < rankData.Count; i++)
		{
			GameObject rankItem = NGUITools.AddChild(RankGrid.gameObject, RankItemPrefab);
			rankItem.GetComponent<LeaderboardItem>().Init(rankData[i + begin]);
			UIDragScrollView dragScroll = rankItem.GetComponent<UIDragScrollView>();
			if (null != dragScroll)
			{
				dragScroll.scrollView = RankScrollView;
			}
			if (!rankItem.activeSelf)
			{
				rankItem.SetActive(true);
			}
		}
		
		int sum = RankType == RankTableType.MyRank ? MonoSingleton<EventManager>.Instance.UsefulNearbyListNum : MonoSingleton<EventManager>.Instance.UsefulTopListNum;
		if (sum > RANK_ITEM_NUM_WRAP_CONTENT) {
			RankWrapContent.SortBasedOnScrollMovement();
			switch(RankType) {
				case RankTableType.MyRank:
						// With maxIndex = begin, the mapping in OnRankUpdateItem turns realIndex
						// from begin down to minIndex into list positions 0 to total-1, e.g. begin
						// 20 and realIndex -3 give 23.
						RankWrapContent.minIndex = -MonoSingleton<EventManager>.Instance.UsefulNearbyListNum + 1 + begin;
					break;
				case RankTableType.Top50Rank:
						RankWrapContent.minIndex = -MonoSingleton<EventManager>.Instance.UsefulTopListNum + 1 + begin;
					break;
			}
			RankWrapContent.maxIndex = begin;
			RankWrapContent.onInitializeItem = OnRankUpdateItem;
			RankWrapContent.enabled = true;
		} else {
			StartCoroutine(DelayResetScrollView());
		}
	}
	
	private IEnumerator DelayResetScrollView()
	{
		// Repositioning is deferred by two frames after the rows are added in InitPanel.
		yield return null;
		yield return null;
		RankGrid.Reposition();
		RankScrollView.ResetPosition();
	}
	
	private void OnRankUpdateItem(GameObject go, int wrapIndex, int realIndex)
	{
		if (rankData != null)
		{
		    realIndex = RankWrapContent.maxIndex - realIndex;
			// Indices outside the list and null entries leave the recycled row showing its
			// previous data.
			if (realIndex >= 0 && realIndex < rankData.Count)
			{
                if(rankData[realIndex] != null)
				{
					go.GetComponent<LeaderboardItem>().Init(rankData[realIndex]);
				}
			}
		}
	}
}
