/*
 * Tracks the server's adventure event and the player's place on its leaderboard, and manages
 * unlocking of and switching between the persistence (time) maps. Start restores the cached events
 * and leaderboard from CommonDataManager. Update then runs three countdown timers: score posts
 * while on the event map, event queries while off it with no active event, and re-queries once the
 * active event reports it has finished. Each event-query reply sorts the server's current event
 * into the active or next model, refreshes the leaderboard while an event runs, and then claims
 * the finished event's reward or shows it again; Save writes the active and finished models and
 * the leaderboard back to the cache. The map half reads decoration lists from CSVModelManager and
 * keeps a persisted map-id-to-unlocked dictionary that the unlock scans and the story list
 * consult, treating a map as unlockable once the map before it is unlocked.
 */
#region

using LitJson;
using Logic.Localization;
using Jalsarix;
using Jalsarix.Event.Views.EventSlotMachine;
using Jalsarix.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace Jalsarix.Event
{
    /// <summary>
    /// Unity component reached through MonoSingleton&lt;EventManager&gt;.Instance; the Unity
    /// callbacks Awake, Start, Update and OnApplicationFocus drive all of the network and cache
    /// work below.
    /// </summary>
    public class EventManager : MonoSingleton<EventManager>
    {
        public List<AdventureEventModel> AdventureEventModelList { get; private set; } //服务器拉到的event列表
        public string activeEventID { get; private set; } //当前有效的event ID,获取上次event id,不一定有效
        private AdventureEventModel finishModel;  //已经结束的event
        //排行榜
        public List<EventLeaderboardItem> TopList
        {
            get
            {
                // Null until a leaderboard is restored in Init or received in
                // OnQueryLeaderboardSucc, and null again after OnQueryEventSucc clears it on a
                // switch to a different event.
                if (eventLeaderboard == null)
                {
                    return null;
                }
                return eventLeaderboard.top_list;
            }
        }

        public int UsefulTopListNum
        {
            get
            {
                // Returns 0 when no leaderboard is held, so a caller can use it as a loop bound
                // without checking for null first.
                if (eventLeaderboard == null)
                {
                    return 0;
                }
                return eventLeaderboard.TopDataNum;
            }
        }

        public int UsefulNearbyListNum
        {
            get
            {
                if (eventLeaderboard == null)
                {
                    return 0;
                }
                return eventLeaderboard.NearbyDataNum;
            }
        }
        //附近榜
        public List<EventLeaderboardItem> NearbyList
        {
            get
            {
                if (eventLeaderboard == null)
                {
                    return null;
                }
                return eventLeaderboard.nearby_list;
            }
        }

        public EventLeaderboardItem FindSelfInNearbyList()
        {
            // Linear scan that returns the first entry whose user_id GameUtility.IsSelfPlayer
            // accepts; null entries are skipped, and a missing list or an absent player gives
            // null.
            if (NearbyList != null)
            {
                foreach (var item in NearbyList)
                {
                    if (item != null && GameUtility.IsSelfPlayer(item.user_id))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public EventLeaderboardItem FindSelfInTopList()
        {
            // Same scan as FindSelfInNearbyList, but over the top list.
            if (TopList != null)
            {
                foreach (var item in TopList)
                {
                    if (item != null && GameUtility.IsSelfPlayer(item.user_id))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public EventLeaderboardItem GetSelfEventLeaderboardItem()
        {
            // Same search as FindSelfInNearbyList: only the nearby list is consulted, so a player
            // listed only in TopList yields null here.
            if (NearbyList != null)
            {
                foreach (var item in NearbyList)
                {
                    if (item != null && GameUtility.IsSelfPlayer(item.user_id))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 进度1，显示在UI上的我的排位，顶级奖励结束之后，查询排行榜，这个数据才是真正的排名，因为结束了，玩家此时看到的排名是假的，随机的
        /// </summary>
        public int MyRankShowPos { get; private set; }
        /// <summary>
        /// 进度1，当进度条满了点击宝箱获得奖励之后，把当前的排行榜前50名保存下来，用于10s之后door关闭为流程2做准备
        /// </summary>
        public int Top50ShowPos { get; private set; }

        /// <summary>
        /// Countdown timers in seconds. Update subtracts Time.deltaTime from each of them every
        /// frame and acts when one reaches zero or below.
        /// </summary>
        float nextUpdateTime;
        float nextQueryEventTime;
        /// <summary>
        /// Start never seeds this one, so it begins at 0 and the reward branch of Update can run on
        /// the first frame after user info has loaded.
        /// </summary>
        float nextQueryRewardTime;
        /// <summary>
        /// Backing field of HadNewEvent; OnQueryEventSucc sets it to true when it finds an event
        /// the player has not yet entered.
        /// </summary>
        public bool hadNewEvent = false;
        //为了保存离开游戏的时间，去判断是否是同一天，隔了一天玩的，标记标红点
        public bool HadNewEvent
        {
            get
            {
                return hadNewEvent;
            }
            set
            {
                hadNewEvent = value;
            }
        }

		public bool BeginEventActiv 
		{
			get
			{
				// True only when all four hold: the event feature is unlocked for the player, it
				// is switched on, an active model exists, and that model reports that it has
				// begun.
				return Singleton<CommonDataManager>.Instance.EventUnlocked && Singleton<SwitchersManager>.Instance.EventEnable && currentActiveEventModel != null && currentActiveEventModel.BeginEventActiv;
			}
		}


        /// <summary>
        /// Interval helper for score posts, created lazily on the first read of ScorePostUpdateTime
        /// with 6 seconds as its base value.
        /// </summary>
        ErrorRequestInterval scorePostInterval;
        float ScorePostUpdateTime
        {
            get
            {
                if (scorePostInterval == null)
                {
                    scorePostInterval = new ErrorRequestInterval(6f);
                }
                return scorePostInterval.RequestInterval;
            }
        }

        void OnScorePostFail()
        {
            // Does nothing until the getter has created the interval; Start and Update read the
            // getter before this is called, so by then it exists.
            if (scorePostInterval != null)
            {
                scorePostInterval.OnError();
            }
        }

        void OnScorePostSuccess()
        {
            if (scorePostInterval != null)
            {
                scorePostInterval.OnSuccess();
            }
        }

        /// <summary>
        /// Same pattern as the score interval, but for event queries, with POST_INTERVAL (30) as
        /// its base value.
        /// </summary>
        ErrorRequestInterval eventQueryInterval;
        float EventQueryUpdateTime
        {
            get
            {
                if (eventQueryInterval == null)
                {
                    eventQueryInterval = new ErrorRequestInterval(POST_INTERVAL);
                }
                return eventQueryInterval.RequestInterval;
            }
        }

        void OnEventQueryFail()
        {
            if (eventQueryInterval != null)
            {
                eventQueryInterval.OnError();
            }
        }

        void OnEventQuerySuccess()
        {
            if (eventQueryInterval != null)
            {
                eventQueryInterval.OnSuccess();
            }
        }

        /// <summary>
        /// Same pattern again for the reward-driven queries; OnClaimRewardSucc reports success to
        /// it.
        /// </summary>
        ErrorRequestInterval rewardQueryInterval;

        float RewardQueryRewardTime
        {
            get
            {
                if (rewardQueryInterval == null)
                {
                    rewardQueryInterval = new ErrorRequestInterval(POST_INTERVAL);
                }
                return rewardQueryInterval.RequestInterval;
            }
        }
        void OnRewardQueryFail()
        {
            if (rewardQueryInterval != null)
            {
                rewardQueryInterval.OnError();
            }
        }

        void OnRewardQuerySuccess()
        {
            if (rewardQueryInterval != null)
            {
                rewardQueryInterval.OnSuccess();
            }
        }

        public AdventureEventModel CurrentActiveEventModel
        {
            get
            {
                return currentActiveEventModel;
            }
        }

        /// <summary>
        /// Filled from the server's current event when that event is not yet ongoing. Save does not
        /// write it, so it is rebuilt from the next query after a restart.
        /// </summary>
        public AdventureEventModel NextEventModel { get; private set; }
        public List<EventRewardConfigModel> CurrentActiveEventRewardList
        {
            get
            {
                if (currentActiveEventModel == null)
                {
                    return null;
                }
                return currentActiveEventModel.RewardConfigs;
            }
        }
        /// <summary>
        /// Set only by UpdateActiveEventData from the cached list. OnQueryEventSucc does not
        /// refresh it, whereas CurrentActiveEventRewardList reads the live model.
        /// </summary>
        public List<EventRewardConfigModel> currentRewardList { get; private set; }
        private bool userReward = true;
        /// <summary>
        /// Backing field of CurrentActiveEventModel; it is set from the cache in Init or from an
        /// ongoing server event in OnQueryEventSucc, and nothing here sets it back to null.
        /// </summary>
        AdventureEventModel currentActiveEventModel;
        private string _userID;
        /// <summary>
        /// Read lazily from CommonDataManager and read again for as long as it is still empty, so a
        /// call made before the user id is known picks it up on a later access.
        /// </summary>
        private string userID
        {
            get
            {
                if (string.IsNullOrEmpty(_userID))
                {
                    _userID = Singleton<CommonDataManager>.Instance.UserID;
                }
                return _userID;
            }
        }
        private string _userName;
        /// <summary>
        /// Same lazy read as userID; Init also fills the field directly.
        /// </summary>
        private string UserName
        {
            get
            {
                if (string.IsNullOrEmpty(_userName))
                {
                    _userName = Singleton<CommonDataManager>.Instance.UserName;
                }
                return _userName;
            }
        }

        /// <summary>
        /// Leaderboard snapshot behind the list properties above; restored in Init, created or
        /// updated in OnQueryLeaderboardSucc, and dropped on an event switch.
        /// </summary>
        EventLeaderboard eventLeaderboard;
        /// <summary>
        /// Time.time of the last score post. A value of 0 means nothing has been posted yet, which
        /// PostScore treats as due.
        /// </summary>
        float lastPostTime;
        /// <summary>
        /// In seconds: the base value for the event and reward query intervals, and the minimum gap
        /// between score posts that are not forced.
        /// </summary>
        const float POST_INTERVAL = 30;

        /// <summary>
        /// The maps are read at once, so a window opened before Start lists them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            InitPersistenceDecoration();
        }

        void Start()
        {
            // Init runs first so that Update's first frame already sees any cached active event;
            // InitDecoration fills DecorationModels, which OnQueryEventSucc reads to filter server
            // events.
            Init();
            InitDecoration();
            // The first server query is delayed 5 seconds through Unity's Invoke, which looks the
            // method up by name, so a rename of CheckEventStatus must update this string.
            Invoke("CheckEventStatus", 5);
            // Seeds the score and event timers with their first interval; the reward timer is left
            // at 0.
            nextUpdateTime = ScorePostUpdateTime;
            nextQueryEventTime = EventQueryUpdateTime;
        }
        void Update()
        {
            // Read once per frame; this flag decides which of the first two branches may run.
            bool withinEventMap = LevelManager.Instance.isEventMap;

            // Set when the event query fires this frame, so the reward branch below does not send
            // a second query in the same frame.
            bool queryEventForce = false;

            //每30秒上传分数->问题：保存的排名这时已经不存在了; UN：检查本地是否已经拿过奖励了，没有的话拿奖励,并且在UI上显示出来
            if (withinEventMap && nextUpdateTime <= 0)
            {
                // The timer is rearmed before posting. Each post is first recorded through
                // OnError, and a reply later records OnSuccess through the post's callback; the
                // next delay is whatever RequestInterval returns after those calls.
                nextUpdateTime = ScorePostUpdateTime;
                PostScore(false);

                OnScorePostFail();
            }

            //非活动地图下定期检查活动->问题：点击宝箱活动就结束了，没检测到活动结束更新状态，本地做了InActive

            if (!withinEventMap && currentActiveEventModel == null && nextQueryEventTime <= 0)
            {
                // Polls only while off the event map and with no active model. The same
                // error-first pattern applies, and OnEventQuerySuccess is called at the end of an
                // accepted OnQueryEventSucc reply.
                nextQueryEventTime = EventQueryUpdateTime;
                queryEventForce = true;
                QueryEvent();

                OnEventQueryFail();
            }

            //从服务器拉event结果，当服务器返回输出的结尾时间之后，查询reward
            if (!queryEventForce && nextQueryRewardTime <= 0 && RemoteDataManager.Instance.HasLoadUserInfo) //只有得到了用户信息才检查
            {
                // Runs only after RemoteDataManager has user info, because TryToReward, reached
                // through the query's reply, returns early without it.
                nextQueryRewardTime = RewardQueryRewardTime;

                // Re-queries while the known active event says it has finished, so that the reply
                // can fill finishModel and lead to the reward claim; success is recorded later in
                // OnClaimRewardSucc.
                if (currentActiveEventModel != null &&
                    currentActiveEventModel.FinishEventActiv &&
                    currentActiveEventModel.FinishEventActiv)
                {
                    QueryEvent();
                    OnRewardQueryFail();
                }
            }

            // The countdown runs after the checks, so a timer rearmed in this frame already loses
            // this frame's time.
            nextUpdateTime -= Time.deltaTime;
            nextQueryEventTime -= Time.deltaTime;
            nextQueryRewardTime -= Time.deltaTime;
        }
        void OnApplicationFocus(bool hasFocus)
        {
            // Every return to the foreground asks the server for the event state again,
            // independent of the timers.
            if (hasFocus)
            {
                QueryEvent();
            }
        }
        void Init()
        {
            // The guard keeps a second call from overwriting data that is already loaded.
            if (AdventureEventModelList != null)
            {
                return;
            }
            string modelJsonStr = Singleton<CommonDataManager>.Instance.EventCache;
            if (!string.IsNullOrEmpty(modelJsonStr))
            {
                // The cache holds at most the active and finished models written by Save;
                // UpdateActiveEventData then picks the active one from it.
                AdventureEventModelList = JsonMapper.ToObject<List<AdventureEventModel>>(modelJsonStr);
                UpdateActiveEventData();
            }
            else
            {
                // An empty list keeps later code free of null checks on AdventureEventModelList.
                AdventureEventModelList = new List<AdventureEventModel>(4);
            }

            string lbStr = Singleton<CommonDataManager>.Instance.EventLeaderboardStr;
            if (!string.IsNullOrEmpty(lbStr))
            {
                eventLeaderboard = JsonMapper.ToObject<EventLeaderboard>(lbStr);
            }

            // Fills the name field from CommonDataManager so that UserName has a value ready.
            _userName = Singleton<CommonDataManager>.Instance.UserName;
        }

        void TryToReward()
        {
            // Nothing is claimed without user info; the next QueryEvent reply calls this again.
            if (!RemoteDataManager.Instance.HasLoadUserInfo)
            {
                return;
            }


            // The finished event's id must be among these ids before anything is claimed or shown.
            List<string> unRewardEvents = NewStoryUtil.GetEnterIds();

            //标红点和奖励，重要的留给QueryEvent的时候
            if (finishModel != null && unRewardEvents.Contains(finishModel.EventID) && userReward)
            {
                // A stored output means the server has already granted this reward, so it is only
                // shown again through OnClaimRewardSucc. Without one, ClaimUserReward asks the
                // server, and OnClaimNewReward grants the items when the reply arrives.
                RewardUpdateOutput output = NewStoryUtil.GetCurrentRewardModel();
                if (output != null)
                {
                    OnClaimRewardSucc(output);
                }
                else
                {
                    ClaimUserReward(finishModel.EventID);
                }
            }
        }

        void CheckEventStatus()
        {
            QueryEvent();
        }

        void UpdateActiveEventData()
        {
            // The first model that has begun and is ongoing wins. If none matches, activeEventID
            // and the active model keep their previous values, which are empty or null at startup.
            foreach (AdventureEventModel item in AdventureEventModelList)
            {
                if (item.BeginEventActiv && item.IsOnGoing())
                {
                    activeEventID = item.EventID;
                    // Persisting the id here lets OnQueryEventSucc notice a later switch to a
                    // different event.
                    Singleton<CommonDataManager>.Instance.CurrentEventID = activeEventID;
                    currentRewardList = item.RewardConfigs;
                    currentActiveEventModel = item;
                    break;
                }
            }
        }

        /// <summary>
        /// 事件开始后有回去查询
        /// </summary>
        public void QueryEvent()
        {
            // Replies go to OnQueryEventSucc. OnQueryEventFail has an empty body, so a failed
            // query leaves only the error that Update recorded before sending.
            Network.Client.QueryEvent(userID, OnQueryEventSucc, OnQueryEventFail);
        }

        /// <summary>
        /// A null result is ignored. The current-event model goes to the active event when it is
        /// ongoing and to NextEventModel otherwise.
        /// </summary>
        public void OnQueryEventSucc(EventUpdateOutput outPut)
        {
            bool currentEventOngoing = false;
            if (outPut == null)
            {
                return;
            }



            //服务器对应的事件不在客户端里删除事件配置,因为有本地写死的加载,可以对应找到，如果找不到不处理
            if (outPut.Network_currentEventOutputModel != null)
            {
                // A current event whose title has no entry in DecorationModels aborts the whole
                // reply: the next and finished models, the reward check and OnEventQuerySuccess
                // are all skipped.
                if (GetDecorationModelByName(outPut.Network_currentEventOutputModel.title) == null)
                {
                    return;
                }
            }

            if (outPut.Network_currentEventOutputModel != null)
            {
                // An ongoing event updates the existing active model in place, so the same object
                // is kept across queries; an event that has not started yet goes to NextEventModel
                // instead.
                if (outPut.IsCurrentEventOnGoing())
                {
                    currentEventOngoing = true;
                    if (currentActiveEventModel == null)
                    {
                        currentActiveEventModel = new AdventureEventModel(outPut.Network_currentEventOutputModel);
                    }
                    else
                    {
                        currentActiveEventModel.SetModel(outPut.Network_currentEventOutputModel);
                    }
                }
                //下次活动
                else
                {
                    if (NextEventModel == null)
                    {
                        NextEventModel = new AdventureEventModel(outPut.Network_currentEventOutputModel);
                    }
                    else
                    {
                        NextEventModel.SetModel(outPut.Network_currentEventOutputModel);
                    }
                }
            }

            if (outPut.Network_finishedEventModel != null)
            {
                if (finishModel == null)
                {
                    // The finished event is kept separately from the active one; TryToReward
                    // checks its EventID against the ids that NewStoryUtil reports.
                    finishModel = new AdventureEventModel(outPut.Network_finishedEventModel);
                }
                else
                {
                    finishModel.SetModel(outPut.Network_finishedEventModel);
                }
            }


            //如果查询到活动,并且此事件活动未处理过的话，那么检测下是否标红点
            if (currentEventOngoing && currentActiveEventModel != null && !string.IsNullOrEmpty(currentActiveEventModel.EventID))
            {
                activeEventID = currentActiveEventModel.EventID;

                //如果切换了新的活动，要把排行榜缓存的上次的清空
                if (!string.IsNullOrEmpty(Singleton<CommonDataManager>.Instance.CurrentEventID) && activeEventID != Singleton<CommonDataManager>.Instance.CurrentEventID)
                {
                    eventLeaderboard = null;
                    Singleton<CommonDataManager>.Instance.EventLeaderboardStr = string.Empty;
                }
                Singleton<CommonDataManager>.Instance.CurrentEventID = activeEventID;

                // Refreshes the ranks for the running event; the reply arrives in
                // OnQueryLeaderboardSucc.
                QueryLeaderboard(activeEventID);
                
                // NewStoryUtil is told about the active id before the red-dot check below reads
                // HasEnterEvent for that same id.
                NewStoryUtil.OnQueryEventSucc(activeEventID);

                //红点检测
                if (Singleton<SwitchersManager>.Instance.EventEnable && Singleton<CommonDataManager>.Instance.EventUnlocked && !NewStoryUtil.HasEnterEvent(activeEventID))
                {
                    //这个时候需要标记是否玩完了一次抽奖获得了奖励，顺利获得了，才标记。防止这时候打开游戏玩完拿完奖没真正关闭游戏，只是切换到后台，还没真正退出游戏
                    HadNewEvent = true;
                    // The red dot is raised only for an event the player has not entered, and only
                    // while the feature is switched on and unlocked.
                    NotificationManager.Instance.SendNotification(NotificationId.NotifId_0_StoryFrontPage_NewStory);
                }
            }
            else
            {
                // No ongoing event: the id is cleared both here and in CommonDataManager, while
                // currentActiveEventModel is left as it is.
                activeEventID = string.Empty;
                Singleton<CommonDataManager>.Instance.CurrentEventID = activeEventID;
            }

            // Reward handling runs on every accepted reply, whether or not an event is ongoing.
            TryToReward();

            // Records success on the event interval that Update marked with OnEventQueryFail.
            OnEventQuerySuccess();
        }

        void OnQueryEventFail(NetworkError error)
        {

        }

        /// <summary>
        /// 进入活动地图后查询
        /// </summary>
        public void QueryLeaderboard(string eventID)
        {
            // Empty ids are dropped, which covers the case where no event is active.
            if (string.IsNullOrEmpty(eventID))
            {
                return;
            }
            Network.Client.QueryLeaderboard(userID, eventID, OnQueryLeaderboardSucc, OnQueryLeaderboardFail);
        }

        public void OnQueryLeaderboardSucc(LeaderboardUpdateOutput output)
        {
            // A reply with no output text or no user leaderboard leaves the cached leaderboard and
            // the rank unchanged.
            if (output == null || string.IsNullOrEmpty(output.output) || output.UserLeaderBoard == null)
            {
                return;
            }

            if (eventLeaderboard == null)
            {
                // Once created, the leaderboard is updated in place, so the list properties above
                // read the new data.
                eventLeaderboard = new EventLeaderboard(output.UserLeaderBoard);
            }
            else
            {
                eventLeaderboard.SetModel(output.UserLeaderBoard);
            }

            // user_rank is cast to int. The notification is sent after the rank is stored, so a
            // handler that reads MyRankShowPos sees the new value.
            MyRankShowPos = (int)output.UserLeaderBoard.user_rank;

            NotificationManager.Instance.SendNotification(NotificationId.NotifId_64_MyRankUpdate);
        }

        public void OnQueryLeaderboardFail(NetworkError error)
        {

        }

        public void ClaimUserReward(string eventID)
        {
            NGUIDebug.Log("ClaimUserReward Request");
            // Failures are dropped. While the active event reports that it has finished, the
            // reward branch of Update keeps re-querying, and TryToReward asks again.
            Network.Client.ClaimReward(userID, eventID, OnClaimNewReward, (NetworkError output) => { return; });
        }

        /// <summary>
        /// A reward given by the server (not one shown again) is given here, once: diamonds, suits
        /// ("suit_id_number") and its badges counted as trophies: stages 1-3 gold, 4-6 silver,
        /// 7-9 copper.
        /// </summary>
        void OnClaimNewReward(RewardUpdateOutput output)
        {
            // Each reward entry is matched by type without regard to case, and unknown types are
            // skipped. Badge example: stage 5 gives (5-1)/3 = 1, a silver trophy. Stage 10 gives 3
            // and matches no case; stage 0 gives 0, because integer division truncates toward
            // zero, and counts as gold.
            CrossDataManager crossData = Singleton<CrossDataManager>.Instance;
            foreach (RewardOutputModel.RewardModel reward in output.RewardOutputModel.RewardModelList)
            {
                if ("badge".Equals(reward.RewardType, StringComparison.OrdinalIgnoreCase))
                {
                    int eventId, stage;
                    EventResourceHelper.BadgeInfo(reward.RewardDetail, out eventId, out stage);
                    switch ((stage - 1) / 3)
                    {
                        case 0:
                            crossData.TotalGoldTrophyObtainedTimes++;
                            break;
                        case 1:
                            crossData.TotalSiliverTrophyObtainedTimes++;
                            break;
                        case 2:
                            crossData.TotalCopperTrophyObtainedTimes++;
                            break;
                    }
                }
                else if ("diamond".Equals(reward.RewardType, StringComparison.OrdinalIgnoreCase))
                {
                    // RewardDetail must be a plain integer here; int.Parse throws on anything
                    // else.
                    int diamond = int.Parse(reward.RewardDetail);
                    CurrencyManager.Instance.AddUserDiamond("leaderboard_reward", diamond);
                    ManyMoneyManager.Instance.ShowDiamond(diamond, "leaderboard_reward");
                }
                else if ("suit".Equals(reward.RewardType, StringComparison.OrdinalIgnoreCase))
                {
                    int suitId, number;
                    string suitType;
                    // NewClothReward splits the detail into suit id, type and count; only the id
                    // and the count are passed to AddSuitModel.
                    EventResourceHelper.NewClothReward(reward.RewardDetail, out suitId, out suitType, out number);
                    InstanceManager.Instance.SuitManager.AddSuitModel(suitId, 0, number);
                }
            }
            // Granting happens before the shared display step, which also saves the output;
            // TryToReward then finds that saved output and shows it again instead of claiming
            // anew.
            OnClaimRewardSucc(output);
        }
        void OnClaimRewardSucc(RewardUpdateOutput output)
        {
            WindowContextData_Params nContextDataParams = new WindowContextData_Params();

            nContextDataParams.param = output.RewardOutputModel;
            ShowWindowData nShowWindowData = new ShowWindowData();
            nShowWindowData.contextData = nContextDataParams;
            //标记为已经拿过的事件
            NewStoryUtil.SaveRewardModel(output);
            // The output is saved before the window opens; the window receives the
            // RewardOutputModel through its context params.
            GameUIUtils.OnShowWindow(WindowID.WindowID_TierRewardsView, nShowWindowData);

            // Records success on the reward interval that Update marked with OnRewardQueryFail.
            OnRewardQuerySuccess();
        }

        /// <summary>
        /// 传入的bool 是否直接Push分数
        /// </summary>
        /// <param name="postDrectly"></param>
        public void PostScore(bool postDrectly)
        {
           
            // Off the event map nothing is posted, even when postDrectly is true.
            if (!LevelManager.Instance.isEventMap)
            {
                return;
            }

            // Throttle: a post is sent when forced, when 30 seconds have passed since the last
            // post, or when none has been made yet. Example: last post at Time.time 40 and an
            // unforced call at 55 gives 15 < 30, so nothing is sent; a call at 70 posts.
            if (postDrectly || Time.time - lastPostTime >= POST_INTERVAL || lastPostTime < float.Epsilon)
            {
                lastPostTime = Time.time;
                // The score sent is the player's total money, read at the moment of posting.
                BigNumber point = InstanceManager.Instance.MoneyManager.totalUserMoney;
                // Only a success callback is passed. The reply refreshes the leaderboard using
                // currentActiveEventModel.EventID, while the post itself is sent with
                // activeEventID.
                Network.Client.PostUserScore(userID, activeEventID, point, (Network.ScoreUpdateOutput output) =>
                {
                    QueryLeaderboard(currentActiveEventModel.EventID);
                    OnScorePostSuccess();
                }); //需要留空
            }
        }
        /// <summary>
        /// 入口是选完名字选Yes
        /// </summary>
        /// <param name="newName"></param>
        public void PostRename(string newName)
        {
            if (string.IsNullOrEmpty(newName))
            {
                return;
            }

            // The name is stored locally and the begin-event notification is sent right away,
            // without waiting for the rename reply, whose handler is empty.
            Network.Client.PostRename(userID, newName, OnPostRenameSucc);
            Singleton<CommonDataManager>.Instance.UserName = newName;
             NotificationManager.Instance.SendNotification(NotificationId.NotifId_65_BeginEvent);
        }
        void OnPostRenameSucc(UploadPublicInfoOupt output)
        {
        }

        public void Save()
        {
            if (eventLeaderboard != null)
            {
                // The leaderboard is written only when one is held; a dropped leaderboard keeps
                // the empty string that OnQueryEventSucc stored.
                Singleton<CommonDataManager>.Instance.EventLeaderboardStr = JsonMapper.ToJson(eventLeaderboard);
            }

            if (AdventureEventModelList != null)
            {
                // The list is rebuilt to hold only the active and finished models, so
                // NextEventModel and any other entries are not saved; Init reads the result back
                // on the next start.
                AdventureEventModelList.Clear();

                if (currentActiveEventModel != null)
                {
                    AdventureEventModelList.Add(currentActiveEventModel);
                }

                if (finishModel != null)
                {
                    AdventureEventModelList.Add(finishModel);
                }

                if (AdventureEventModelList.Count > 0)
                {
                    Singleton<CommonDataManager>.Instance.EventCache = JsonMapper.ToJson(AdventureEventModelList);
                }
                else
                {
                    // Clearing the cache makes Init start from an empty list.
                    Singleton<CommonDataManager>.Instance.EventCache = string.Empty;
                }
            }
        }

        /// <summary>
        /// Set in Start by InitDecoration. The lookups below loop over it without a null check, so
        /// they rely on Start having run.
        /// </summary>
        public List<DecorationModel> DecorationModels { get; private set; }
        public string CurrentEventIconSprite
        {
            get
            {
                // Matches event_name against the active model's Title; returns an empty string
                // when there is no active event or no match.
                if (currentActiveEventModel != null)
                {
                    foreach (DecorationModel item in DecorationModels)
                    {
                        if (item.event_name == currentActiveEventModel.Title)
                        {
                            return item.event_icon;
                        }
                    }
                }
                return string.Empty;
            }
        }
        public int DebugEventID = 0;

        public int CurrentEventId
        {
            get
            {
                // The debug override takes precedence over the active event.
                if(DebugManager.Instance.DebugEvent)
                {
                    return DebugEventID;
                }

                if (currentActiveEventModel != null)
                {
                    foreach (DecorationModel item in DecorationModels)
                    {
                        if (item.event_name == currentActiveEventModel.Title)
                        {
                            return item.id;
                        }
                    }
                }

                // Returns 1 when there is no active event or no matching decoration.
                return 1;
            }
        }

        public DecorationModel CurrentEventDecorationModel
        {
            get
            {
                if (currentActiveEventModel != null)
                {
                    foreach (DecorationModel item in DecorationModels)
                    {
                        if (item.event_name == currentActiveEventModel.Title)
                        {
                            return item;
                        }
                    }
                }
                return null;
            }
        }

        public DecorationModel GetDecorationModelByName(string eventName)
        {
            // Returns the first decoration whose event_name equals the given name, or null when
            // none does.
            foreach (DecorationModel item in DecorationModels)
            {
                if (item.event_name == eventName)
                {
                    return item;
                }
            }
            return null;
        }

        private void InitDecoration()
        {
            DecorationModels = InstanceManager.Instance.CSVModelManager.DecorationModelList;
        }

        /// <summary>
        /// Map ids. The main map is 100, and IsPersistenceUnlock treats any id up to 100 as
        /// unlocked.
        /// </summary>
        public const int MainPersistenceMapId = 100;
        public const int AncientTimesMapId = 101;
        public const int OldWestMapId = 102;

        /// <summary>
        /// Loaded in Awake. The unlock scans and the story list treat the list order as the unlock
        /// order.
        /// </summary>
        public List<DecorationModel> PersistenceDecorationModels { get; private set; }
        public int CurrentPersistenceMapId { get; private set; }

        /// <summary>
        /// A value of 0 means the maximum has not been computed yet.
        /// </summary>
        private int maxPersistenceId = 0;

        /// <summary>
        /// 1-MaxPersistenceId的时间地图
        /// </summary>
        public int MaxPersistenceId
        {
            get
            {
                // Computed on the first read. With no models it stays 0 and is computed again on
                // every read.
                if (maxPersistenceId == 0)
                {
                    InitMaxPersistenceId();
                }
                return maxPersistenceId;
            }
        }

        private void InitMaxPersistenceId()
        {
            maxPersistenceId = 0;
            if (PersistenceDecorationModels != null && PersistenceDecorationModels.Count > 0)
            {
                for (int i = 0; i < PersistenceDecorationModels.Count; i++)
                {
                    if (PersistenceDecorationModels[i].id > maxPersistenceId)
                    {
                        maxPersistenceId = PersistenceDecorationModels[i].id;
                    }
                }
            }
        }

        /// <summary>
        /// 当前时间地图显示的eventId
        /// </summary>
        public int CurrentPersistenceEventMapId
        {
            // Example: map id 100 gives 1, 101 gives 2 and 102 gives 3.
            get { return CurrentPersistenceMapId - MainPersistenceMapId + 1; }
        }

        public DecorationModel CurrentPersistenceDecorationModel { get; private set; }


        /// <summary>
        /// Map id as a string mapped to its unlocked flag; persisted as JSON in
        /// CommonDataManager.PersistenceUnlock.
        /// </summary>
        public Dictionary<string, bool> PersistenceDecorationUnLockData { get; private set; }

        public void SelectMainPersistenceMap()
        {
            SelectPersistenceMap(MainPersistenceMapId);
        }

        public void SelectPersistenceMap(int id)
        {
            if (id == MainPersistenceMapId)
            {
                // The main map clears the persistence model at once and loads level_1 without a
                // ready callback.
                CurrentPersistenceDecorationModel = null;
                LevelManager.Instance.SwitchLevel(LevelId.level_1);
            }
            else if (PersistenceDecorationModels != null)
            {
                // An id that is not in the list changes nothing and loads no level.
                foreach (var item in PersistenceDecorationModels)
                {
                    if (item.id == id)
                    {
                        var temp = item;
                        // State changes wait until the next scene is ready to load, and the
                        // callback clears itself so that it runs once; temp holds the matched
                        // model for the closure.
                        LevelManager.Instance.OnNextSceneReadyToLoad = () =>
                        {
                            CurrentPersistenceMapId = id;
                            // Example: map id 101 logs the event name open_map2.
                            EventLogger.Instance.LogEventTotal("open_map" + CurrentPersistenceEventMapId, "action", "open");
                            CurrentPersistenceDecorationModel = temp;
                            LevelManager.Instance.OnNextSceneReadyToLoad = null;
                        };
                        LevelManager.Instance.SwitchLevel(LevelId.level_persistence);
                        break;
                    }
                }
            }
        }

        private void InitPersistenceDecoration()
        {
            PersistenceDecorationModels = InstanceManager.Instance.CSVModelManager.PersistenceDecorationModelList;
            InitMaxPersistenceId();

            // Missing or empty data starts an empty dictionary, which makes every map above the
            // main map locked.
            string mapJsonStr = Singleton<CommonDataManager>.Instance.PersistenceUnlock;
            if (!string.IsNullOrEmpty(mapJsonStr))
            {
                PersistenceDecorationUnLockData = JsonMapper.ToObject<Dictionary<string, bool>>(mapJsonStr);
            }
            else
            {
                PersistenceDecorationUnLockData = new Dictionary<string, bool>();
            }
        }

        public bool IsPersistenceUnlock(int id)
        {
            // The main map and any lower id count as unlocked. Other maps need a stored true flag,
            // so a missing key counts as locked.
            if (id <= MainPersistenceMapId)
            {
                return true;
            }
            else
            {
                if (PersistenceDecorationUnLockData != null && PersistenceDecorationUnLockData.ContainsKey(id.ToString()))
                {
                    return PersistenceDecorationUnLockData[id.ToString()];
                }
            }
            return false;
        }

        public void UnlockPersistenceMap(int id)
        {
            string key = id.ToString();
            if (PersistenceDecorationUnLockData == null)
            {
                PersistenceDecorationUnLockData = new Dictionary<string, bool>();
            }

            // The flag is set whether or not the key already exists, and the data is saved
            // immediately.
            if (PersistenceDecorationUnLockData.ContainsKey(key))
            {
                PersistenceDecorationUnLockData[key] = true;
            }
            else
            {
                PersistenceDecorationUnLockData.Add(key, true);
            }

            SavePersistenceUnlockData();
        }

        public void SavePersistenceUnlockData()
        {
            if (PersistenceDecorationUnLockData != null)
            {
                Singleton<CommonDataManager>.Instance.PersistenceUnlock = JsonMapper.ToJson(PersistenceDecorationUnLockData);
            }
        }

        /// <summary>
        /// 时间地图解锁
        /// </summary>
        /// <param name="mapId"></param>
        /// <returns></returns>
        public bool CanMapUnlock(int mapId)
        {
            // The cost comes from RemoteDataManager when it has an option for the map, otherwise
            // from the CSV entry's enter cost.
            List<DecorationModel> persistenceDecorationModels = MonoSingleton<EventManager>.Instance.PersistenceDecorationModels;
            if (persistenceDecorationModels != null && persistenceDecorationModels.Count > 0)
            {
                for (int i = 0; i < persistenceDecorationModels.Count; i++)
                {
                    if (persistenceDecorationModels[i] != null && persistenceDecorationModels[i].id == mapId)
                    {
                        DecorationModel map = persistenceDecorationModels[i];
                        UnlockMapOption option = RemoteDataManager.Instance.GetUnlockMapCost(map.id);
                        if (option == null)
                        {
                            option = new UnlockMapOption();
                            option.map_id = map.id;
                            option.unlock_cost_num = map.enter_cost_num;
                            option.unlock_cost_unit = map.enter_map_cost.units;
                            option.currency_type = map.enter_cost_type;
                        }
                        // Currency 0 compares a BigNumber built from count and unit against
                        // currentMainUserMoney, and currency 1 asks GildManager about an integer
                        // count. Any other currency, or an id not in the list, gives false.
                        if (option.currency_type == 0)
                        {
                            BigNumber cost = new BigNumber();
                            cost.SetNumber(option.unlock_cost_num, option.unlock_cost_unit);
                            return InstanceManager.Instance.MoneyManager.currentMainUserMoney >= cost;
                        }
                        else if (option.currency_type == 1)
                        {
                            return InstanceManager.Instance.GildManager.IsEnoughGildNumber((int)option.unlock_cost_num);
                        }
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 统计有几个时间地图可以通过引导解锁
        /// </summary>
        /// <returns>mapId</returns>
        public int IsAnyMapCanGuideUnlock()
        {
            // Scans maps in list order with the same cost rules, but compares money against
            // currentUserMoney. A map qualifies when it is affordable and its unlock guide is not
            // finished; the first qualifying id is returned, or -1 when none qualifies.
            List<DecorationModel> persistenceDecorationModels = MonoSingleton<EventManager>.Instance.PersistenceDecorationModels;

            if (persistenceDecorationModels != null && persistenceDecorationModels.Count > 0)
            {
                int lastMapId = 0;
                for (int i = 0; i < persistenceDecorationModels.Count; i++)
                {
                    if (persistenceDecorationModels[i] != null)
                    {
                        DecorationModel map = persistenceDecorationModels[i];
                        UnlockMapOption option = RemoteDataManager.Instance.GetUnlockMapCost(map.id);
                        if (option == null)
                        {
                            option = new UnlockMapOption();
                            option.map_id = map.id;
                            option.unlock_cost_num = map.enter_cost_num;
                            option.unlock_cost_unit = map.enter_map_cost.units;
                            option.currency_type = map.enter_cost_type;
                        }
                        bool canAfford = false;
                        if (option.currency_type == 0)
                        {
                            BigNumber cost = new BigNumber();
                            cost.SetNumber(option.unlock_cost_num, option.unlock_cost_unit);
                            canAfford = InstanceManager.Instance.MoneyManager.currentUserMoney >= cost;
                        }
                        else if (option.currency_type == 1)
                        {
                            canAfford = InstanceManager.Instance.GildManager.IsEnoughGildNumber((int)option.unlock_cost_num);
                        }

                        if (canAfford && !GuideManager.Instance.CheckHasFinishedStepGuide(map.unlock_guide_id))
                        {
                            // 第一个时间地图
                            if (i == 0)
                            {
                                // The first map needs no predecessor. If entry 0 is null, the map
                                // at index 1 can never qualify, because it is no longer first and
                                // lastMapId is still 0.
                                if (lastMapId == 0)
                                {
                                    return map.id;
                                }
                            }
                            // 后面的判断上一个地图是否解锁。
                            else
                            {
                                // Any later map also needs the previous non-null map to be
                                // unlocked.
                                if (lastMapId != 0 && IsPersistenceUnlock(lastMapId))
                                {
                                    return map.id;
                                }
                            }
                        }
                        // Updated for every non-null map, whether or not it qualified, so the next
                        // map checks its direct predecessor.
                        lastMapId = map.id;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 统计有几个时间地图可以解锁
        /// </summary>
        /// <returns>mapId</returns>
        public int IsAnyMapCanUnlock()
        {
            // Like the guide scan but without the guide check, and the first map never qualifies
            // because lastMapId is 0 for it. Example: with maps 101 and 102, 101 unlocked and 102
            // affordable, the scan returns 102.
            List<DecorationModel> persistenceDecorationModels = MonoSingleton<EventManager>.Instance.PersistenceDecorationModels;

            if (persistenceDecorationModels != null && persistenceDecorationModels.Count > 0)
            {
                int lastMapId = 0;
                for (int i = 0; i < persistenceDecorationModels.Count; i++)
                {
                    if (persistenceDecorationModels[i] != null)
                    {
                        DecorationModel map = persistenceDecorationModels[i];
                        UnlockMapOption option = RemoteDataManager.Instance.GetUnlockMapCost(map.id);
                        if (option == null)
                        {
                            option = new UnlockMapOption();
                            option.map_id = map.id;
                            option.unlock_cost_num = map.enter_cost_num;
                            option.unlock_cost_unit = map.enter_map_cost.units;
                            option.currency_type = map.enter_cost_type;
                        }
                        bool canAfford = false;
                        if (option.currency_type == 0)
                        {
                            BigNumber cost = new BigNumber();
                            cost.SetNumber(option.unlock_cost_num, option.unlock_cost_unit);
                            canAfford = InstanceManager.Instance.MoneyManager.currentUserMoney >= cost;
                        }
                        else if (option.currency_type == 1)
                        {
                            canAfford = InstanceManager.Instance.GildManager.IsEnoughGildNumber((int)option.unlock_cost_num);
                        }

                        if (canAfford && lastMapId != 0 && IsPersistenceUnlock(lastMapId))
                        {
                            return map.id;
                        }
                        lastMapId = map.id;
                    }
                }
            }
            return -1;
        }

        public List<StoryItemViewModel> GetAllStorysViewModel()
        {
            //预留主地图的位置
            List<DecorationModel> persistenceDecorationModels = MonoSingleton<EventManager>.Instance.PersistenceDecorationModels;
            // No persistence maps gives null, not a list holding only the main map.
            if (persistenceDecorationModels == null || persistenceDecorationModels.Count <= 0)
            {
                return null;
            }

            // Example: three persistence maps give four entries, with the main map at index 0 and
            // model i-1 at index i.
            int showMapNum = persistenceDecorationModels.Count + 1;//多了一个主地图需要显示

            List<StoryItemViewModel> result = new List<StoryItemViewModel>(showMapNum);
            StoryItemViewModel lastViewModel = null;
            for (int i = 0; i < showMapNum; i++)
            {
                StoryItemViewModel viewModel = new StoryItemViewModel();
                if (i == 0)//主地图
                {
                    viewModel.decorationModel = null;
                    viewModel.unlocked = true;
                    viewModel.isCurrentMap = LevelManager.Instance.CurrentMapID == EventManager.MainPersistenceMapId;
                    viewModel.isMainMap = true;
                    viewModel.isPersistence = false;
                    viewModel.mapId = EventManager.MainPersistenceMapId;
                    viewModel.mapName = LocalizationManager.Instance.GetLocalizationValue("map.main_map:1020");
                    viewModel.canUnlock = false;
                    viewModel.unlockMapCostOption = null;
                }
                else
                {
                    DecorationModel persistenceModel = persistenceDecorationModels[i - 1];
                    viewModel.decorationModel = persistenceModel;
                    viewModel.mapId = persistenceModel.id;
                    viewModel.unlocked = IsPersistenceUnlock(persistenceModel.id);
                    viewModel.isCurrentMap = LevelManager.Instance.CurrentMapID == persistenceModel.id;
                    viewModel.isMainMap = false;
                    viewModel.isPersistence = true;
                    viewModel.mapName = LocalizationManager.Instance.GetLocalizationValue(persistenceModel.localization_key_display_name);
                    if (!viewModel.unlocked)
                    {
                        //如果上一个地图解锁了，那么这个是可拍的，小于2个数据，保证索引不要越界
                        viewModel.canUnlock = lastViewModel == null ? false : lastViewModel.unlocked;
                    }
                    else
                    {
                        viewModel.canUnlock = false;
                    }
                    // Same cost fallback as in the unlock checks; the chosen option is turned into
                    // a BigNumber and stored as unlockMapCost.
                    viewModel.unlockMapCostOption = RemoteDataManager.Instance.GetUnlockMapCost(viewModel.mapId);
                    if (viewModel.unlockMapCostOption == null)
                    {
                        viewModel.unlockMapCostOption = new UnlockMapOption();
                        viewModel.unlockMapCostOption.map_id = viewModel.mapId;
                        viewModel.unlockMapCostOption.unlock_cost_num = persistenceModel.enter_cost_num;
                        viewModel.unlockMapCostOption.unlock_cost_unit = persistenceModel.enter_map_cost.units;
                        viewModel.unlockMapCostOption.currency_type = persistenceModel.enter_cost_type;
                    }
                    viewModel.unlockMapCost = new BigNumber();
                    viewModel.unlockMapCost.SetNumber(viewModel.unlockMapCostOption.unlock_cost_num, viewModel.unlockMapCostOption.unlock_cost_unit);
                }

                result.Add(viewModel);

                lastViewModel = viewModel;
            }
            return result;
        }

        public void GetStoryViewModel()
        {

        }
    }
}
