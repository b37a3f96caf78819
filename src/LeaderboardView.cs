/*
 * Runs the event leaderboard window with three tabs: rows around the player, the top list, and the
 * reward tiers. InitWindow sets up the background, button sprites, click handlers and the rank
 * header. After the enter animation, the player's tab is shown, or the no-score panel when the
 * player has no ranked, non-zero score. Each tab's child panel is built once, when first shown,
 * and switching tabs toggles the grids, header, button sprites and the update tag, whose
 * visibility sets the table's bottom anchor.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalsarix;
using Jalsarix.Event;

public class LeaderboardView : PinWindowBase
{
	[SerializeField]
	private GameObject CloseBtn;
	
	[SerializeField]
	private GameObject MyRankBtn;
	
	[SerializeField]
	private GameObject Top50RankBtn;
	
	[SerializeField]
	private GameObject RewardTiersBtn;
	
	[SerializeField]
	private GameObject RankTableHead;
	
	[SerializeField]
	private GameObject RewardTableHead;
	
	[SerializeField]
	private UITexture PanelBg;
	
	[SerializeField]
	private UIWidget RankTable;
	
	[Header("MyRank")]
	[SerializeField]
	private UIGrid MyRankGrid;
	
	[SerializeField]
	private UIScrollView MyRankScrollView;
	
	[SerializeField]
	private LeaderboardRankChildPanel MyRank;
	
	[Header("Top50Rank")]
	[SerializeField]
	private UIGrid Top50RankGrid;
	
	[SerializeField]
	private UIScrollView Top50RankScrollView;
	
	[SerializeField]
	private LeaderboardRankChildPanel Top50Rank;
	
	[Header("RewardTiers")]
	[SerializeField]
	private UIGrid RewardTiersGrid;
	
	[SerializeField]
	private UIScrollView RewardTiersScrollView;
	
	[SerializeField]
	private LeaderboardRewardChildPanel RankReward;
	
	[Header("UpdateTag")]
	[SerializeField]
	private UIWidget UpdateTag;
	
	[SerializeField]
	private Transform NoScoreTag;
	
	[SerializeField]
	private LeaderboardNoScoreRankChildPanel NoScoreRank;
	
	private UISprite MyRankBtnSprite;
	
	private UISprite Top50RankBtnSprite;
	
	private UISprite RewardTiersBtnSprite;
	
	private const string SelectMenuSpriteName = "Leaderboard_Btn1";
	
	private const string NoSelectMenuSpriteName = "Leaderboard_Btn2";
	
	/// <summary>
	/// Registered in AddNotify and handled in HandleNoti by closing this window.
	/// </summary>
	private const uint TryCloseLeaderboardViewNotificationId = 105u;
	
	private RankTableType curRankTableType;
	
	/// <summary>
	/// Reset-position flags: each tab's first click may reposition its grid, after which the flag
	/// stays false. The player's tab starts false and is never reset by a click.
	/// </summary>
	private bool myRankPosDirty = false;
	
	private bool top50RankPosDirty = true;
	
	private bool rewardTiersPosDirty = true;
	
	/// <summary>
	/// Each child panel's InitPanel runs at most once per window, when its tab is first shown.
	/// </summary>
	private bool hasInitMyRankPanel = false;
	
	private bool hasInitTop50RankPanel = false;
	
	private bool hasInitRankRewardPanel = false;
	
	protected override void InitWindow (BaseWindowContextData baseWindowContextData)
	{
		Singleton<EventLogger>.Instance.LogEventTotal("show_leaderboard", "action", "show", false);
		if (Singleton<AssetBundleManager>.Instance.EventBundleModel != null)
		{
			PanelBg.material = Singleton<AssetBundleManager>.Instance.EventBundleModel.EventBackground;
		}
		// InitView must run before RefreshMenuBtnSprite, which reads the button sprites it caches.
		InitView();
		InitEvent();
		
		SwitchTableHead(RankTableHeader.Rank);
		RefreshMenuBtnSprite(RankTableType.MyRank);
		RefreshFacebookPanel();
	}

	protected override void OnEnterAnimationEnd ()
	{
		base.OnEnterAnimationEnd ();
		
		// SwitchRankTable returns early when the requested tab is already current, so whether this
		// call toggles anything depends on curRankTableType's starting value. The branches below
		// set the no-score tag and the player's panel directly.
		SwitchRankTable(RankTableType.MyRank, false);
        if (IsShowNoScoreTag())
		{
			if (NoScoreRank != null)
			{
			    // Unlike the other panels, the no-score panel has no init guard and is built each
			    // time this branch runs.
			    NoScoreRank.InitPanel();
			}
			if (NoScoreTag != null)
			{
				NoScoreTag.gameObject.SetActive(true);
			}
		}
        else
		{
	        if (NoScoreTag != null)
			{
                NoScoreTag.gameObject.SetActive(false);
            }
			if(MyRank != null) {
                if (!hasInitMyRankPanel)
                {
                    MyRank.InitPanel();
                    hasInitMyRankPanel = true;
                }
			}
		}
	}
	
	private void InitView()
	{
		MyRankBtnSprite = MyRankBtn.GetComponent<UISprite>();
		Top50RankBtnSprite = Top50RankBtn.GetComponent<UISprite>();
		RewardTiersBtnSprite = RewardTiersBtn.GetComponent<UISprite>();
	}
	
	private void InitEvent()
	{
		UIEventListener.Get(CloseBtn).onClick = OnCloseBtnClicked;
		UIEventListener.Get(MyRankBtn).onClick = OnMyRankBtnClicked;
		UIEventListener.Get(Top50RankBtn).onClick = OnTop50RankBtnClicked;
		UIEventListener.Get(RewardTiersBtn).onClick = OnRewardTiersClicked;
	}

	protected override void OnDestroyWindow ()
	{
		
	}
	
	protected override List<uint> AddNotify ()
	{
		notifyList.Add (TryCloseLeaderboardViewNotificationId);
		return notifyList;
	}

	protected override void HandleNoti (Notification notification)
	{
		switch (notification.name) {
		case TryCloseLeaderboardViewNotificationId:
			GameUIUtils.OnCloseWindow (WindowID.WindowID_LeaderboardView, true);
			break;
		}

	}
	
	private void OnCloseBtnClicked(GameObject go)
	{
		GameUIUtils.OnCloseWindow (WindowID.WindowID_LeaderboardView, true);
	}
	
	private void OnMyRankBtnClicked(GameObject go)
	{
		SwitchTableHead(RankTableHeader.Rank);
		SwitchRankTable(RankTableType.MyRank, myRankPosDirty);
		// Cleared even when SwitchRankTable returned early, so only the first click can request a
		// reset.
		myRankPosDirty = false;
	}
	
	private void OnTop50RankBtnClicked(GameObject go)
	{
		SwitchTableHead(RankTableHeader.Rank);
		SwitchRankTable(RankTableType.Top50Rank, top50RankPosDirty);
		top50RankPosDirty = false;
	}
	
	private void OnRewardTiersClicked(GameObject go)
	{
		SwitchTableHead(RankTableHeader.Reward);
		SwitchRankTable(RankTableType.RewardTiers, rewardTiersPosDirty);
		rewardTiersPosDirty = false;
	}
	
	private void SwitchTableHead(RankTableHeader head)
	{
		if (RankTableHead != null)
		{
		 	RankTableHead.SetActive(head == RankTableHeader.Rank);
		}
		if (RewardTableHead != null)
		{
			RewardTableHead.SetActive(head == RankTableHeader.Reward);
		}
	}
	
	private void SwitchRankTable(RankTableType rankTableType, bool needResetPosition = false)
	{
		if (curRankTableType == rankTableType)
		{
			return;
		}
        // With no score, the player's tab shows the no-score panel and tag instead of the rank
        // grid; other tabs hide all three.
        bool isShowNoScoreTag = IsShowNoScoreTag();
		if (MyRankGrid != null)
		{
		    MyRankGrid.gameObject.SetActive((rankTableType == RankTableType.MyRank) && (!isShowNoScoreTag));
		}
		if (NoScoreRank != null)
		{
			NoScoreRank.gameObject.SetActive((rankTableType == RankTableType.MyRank) && (isShowNoScoreTag));
		}
		if (NoScoreTag != null)
		{
			NoScoreTag.gameObject.SetActive((rankTableType == RankTableType.MyRank) && (isShowNoScoreTag));
		}
		if (Top50RankGrid != null)
		{
			Top50RankGrid.gameObject.SetActive(rankTableType == RankTableType.Top50Rank);
		}
		if (RewardTiersGrid != null)
		{
			RewardTiersGrid.gameObject.SetActive(rankTableType == RankTableType.RewardTiers);
		}
		
		if (rankTableType == RankTableType.MyRank) {
			if(!hasInitMyRankPanel) {
				MyRank.InitPanel();
				hasInitMyRankPanel = true;
			}
		} else if (rankTableType == RankTableType.Top50Rank) {
			if(!hasInitTop50RankPanel) {
				Top50Rank.InitPanel();
				hasInitTop50RankPanel = true;
			}
		} else if (rankTableType == RankTableType.RewardTiers) {
			if(!hasInitRankRewardPanel) {
				RankReward.InitPanel();
				hasInitRankRewardPanel = true;
			}
		}
		
		// Set before the sprite refresh. The update tag is toggled before RefreshFacebookPanel
		// reads its active state to place the table's bottom edge.
		curRankTableType = rankTableType;
		RefreshMenuBtnSprite(rankTableType);
		UpdateTag.gameObject.SetActive(rankTableType != RankTableType.RewardTiers);
		
		RefreshFacebookPanel();
		
		if (needResetPosition)
		{
			// Runs after any first-time InitPanel above, so a freshly built grid is repositioned
			// in the same call.
			ResetpositionRankTable(rankTableType);
		}
	}
	
	private void ResetpositionRankTable(RankTableType rankTableType)
	{
		UIGrid grid = null;
		UIScrollView scrollView = null;
		switch(rankTableType)
		{
		case RankTableType.MyRank :
			grid = MyRankGrid;
			scrollView = MyRankScrollView;
			break;
		case RankTableType.Top50Rank:
			grid = Top50RankGrid;
			scrollView = Top50RankScrollView;
			break;
		case RankTableType.RewardTiers:
			grid = RewardTiersGrid;
			scrollView = RewardTiersScrollView;
			break;
		}
		
		// Nothing moves unless both the grid and its scroll view are assigned.
		if (null != grid && null != scrollView)
		{
			grid.Reposition();
			scrollView.ResetPosition();
		}
	}
	
	private void RefreshMenuBtnSprite(RankTableType selectMenu)
	{
		if (null != MyRankBtnSprite)
		{
			MyRankBtnSprite.spriteName = (selectMenu == RankTableType.MyRank) ? SelectMenuSpriteName : NoSelectMenuSpriteName;
		}
		
		if (null != Top50RankBtnSprite)
		{
			Top50RankBtnSprite.spriteName = (selectMenu == RankTableType.Top50Rank) ? SelectMenuSpriteName : NoSelectMenuSpriteName;
		}
		
		if (null != RewardTiersBtnSprite)
		{
			RewardTiersBtnSprite.spriteName = (selectMenu == RankTableType.RewardTiers) ? SelectMenuSpriteName : NoSelectMenuSpriteName;
		}
	}
	
	private void RefreshFacebookPanel()
	{
		// The update tag spans the bottom 80 units. When it is visible, the rank table's bottom
		// edge is raised by 80 to sit above it; otherwise the table reaches the bottom.
		RankTable.bottomAnchor.absolute = UpdateTag.gameObject.activeSelf ? 80 : 0;
		UpdateTag.bottomAnchor.absolute = 0;
		UpdateTag.topAnchor.absolute = 80;
	}
	
	private bool IsShowNoScoreTag()
	{
		EventLeaderboardItem selfPlayer = MonoSingleton<EventManager>.Instance.FindSelfInNearbyList();
		// Returns false only when the player is found in the nearby list with a rank above 0 and a
		// non-null, non-zero score; any missing piece shows the no-score view.
		if (null != selfPlayer && selfPlayer.rank > 0 && selfPlayer.score != null && !selfPlayer.score.isZero())
		{
			return false;
		}
		return true;
	}
}
