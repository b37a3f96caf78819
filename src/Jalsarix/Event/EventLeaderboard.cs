/*
 * Turns a server leaderboard response into reusable item objects plus reward models.
 * EventLeaderboard keeps a top list and a nearby list; SetModel hands each list's current items
 * back to its own EventLeaderboardItemPool and refills it with pooled items parsed from
 * Network_UserInfo, but only when the response has entries for that list, so an empty or missing
 * list keeps the previous items. The pool returns reset items and makes new ones when it is empty.
 * Reward tiers hold EventRewardModel entries, which derive an amount and display text from the
 * reward type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsarix.Network;

namespace Jalsarix.Event
{
    public class EventLeaderboardItemPool
    {
        private Queue<EventLeaderboardItem> pool;

        public EventLeaderboardItemPool(int initNum)
        {
            // initNum only sets the queue's capacity; no items are created up front.
            pool = new Queue<EventLeaderboardItem>(initNum);
        }

        public EventLeaderboardItem GetEventLeaderboardItem()
        {
            if (pool.Count > 0)
            {
                EventLeaderboardItem itemTemp = pool.Dequeue();
                // Items are reset when pushed and again when taken, so callers get empty ids and
                // zero rank either way.
                itemTemp.Reset();
                return itemTemp;
            }

            // A new item has no score yet; ParseNetworkData2EventItemData creates it when filling.
            EventLeaderboardItem newItemTemp = new EventLeaderboardItem();
            newItemTemp.Reset();
            return newItemTemp;
        }

        public void PushEventLeaderboardItem(EventLeaderboardItem item)
        {
            if (item == null)
                return;
            item.Reset();
            pool.Enqueue(item);
        }
    }

    public class EventLeaderboard
    {
        #region var
        public List<EventLeaderboardItem> top_list;

        public List<EventLeaderboardItem> nearby_list;
        #endregion

        #region ctor
        public EventLeaderboard()
        {
            top_list = new List<EventLeaderboardItem>();
            nearby_list = new List<EventLeaderboardItem>();
            // Each leaderboard owns its pool, so recycled items are only reused by the same
            // instance.
            itemPool = new EventLeaderboardItemPool(50);
        }

        public EventLeaderboard(Jalsarix.Network.Network_UserLeaderboard userLeaderboard)
        {
            top_list = new List<EventLeaderboardItem>();
            nearby_list = new List<EventLeaderboardItem>();
            itemPool = new EventLeaderboardItemPool(50);
            this.SetModel(userLeaderboard);
        }
        #endregion

        #region property
        /// <summary>
        /// Counts non-null items that have a user_id; a top list of 10 with 2 blank entries gives
        /// 8.
        /// </summary>
        public int TopDataNum
        {
            get
            {
                if (top_list == null || top_list.Count == 0)
                    return 0;
                int result = 0;
                for (int i = 0; i < top_list.Count; i++)
                {
                    if (top_list[i] != null && !top_list[i].IsEmpty())
                    {
                        result++;
                    }
                }
                return result;
            }
        }

        public int NearbyDataNum
        {
            get
            {
                if (nearby_list == null || nearby_list.Count == 0)
                    return 0;
                int result = 0;
                for (int i = 0; i < nearby_list.Count; i++)
                {
                    if (nearby_list[i] != null && !nearby_list[i].IsEmpty())
                    {
                        result++;
                    }
                }
                return result;
            }
        }
        #endregion

        /// <summary>
        /// Clears each item in place and keeps it in the list, whereas RecycleTopListData hands
        /// items to the pool and empties the list.
        /// </summary>
        private void ResetTopListData()
        {
            if (top_list == null || top_list.Count == 0)
            {
                return;
            }
            for (int i = 0, imax = top_list.Count; i < imax; i++)
            {
                if (top_list[i] == null)
                {
                    continue;
                }
                top_list[i].Reset();
            }
        }

        /// <summary>
        /// Non-null items go back to the pool; null entries are simply dropped by the Clear.
        /// </summary>
        private void RecycleTopListData()
        {
            if (top_list == null || top_list.Count == 0)
            {
                return;
            }
            for (int i = 0, imax = top_list.Count; i < imax; i++)
            {
                if (top_list[i] == null)
                {
                    continue;
                }
                itemPool.PushEventLeaderboardItem(top_list[i]);
            }
            top_list.Clear();
        }

        private void RecycleNearbyListData()
        {
            if (nearby_list == null || nearby_list.Count == 0)
            {
                return;
            }
            for (int i = 0, imax = nearby_list.Count; i < imax; i++)
            {
                if (nearby_list[i] == null)
                {
                    continue;
                }
                itemPool.PushEventLeaderboardItem(nearby_list[i]);
            }
            nearby_list.Clear();
        }

        private void ResetNearbyListData()
        {
            if (nearby_list == null || nearby_list.Count == 0)
            {
                return;
            }
            for (int i = 0, imax = nearby_list.Count; i < imax; i++)
            {
                if (nearby_list[i] == null)
                {
                    continue;
                }
                nearby_list[i].Reset();
            }
        }

        /// <summary>
        /// Copies one server entry into a pooled item; a null argument leaves everything unchanged.
        /// </summary>
        private void ParseNetworkData2EventItemData(Jalsarix.Network.Network_UserInfo info, EventLeaderboardItem item)
        {
            if (info == null || item == null)
                return;
            item.user_id = info.user_id;
            if (string.IsNullOrEmpty(info.user_name))
            {
                // Without a user name, the display name is the user id with "AnTBC3" replaced,
                // e.g. "AnTBC3123" becomes "User123".
                item.user_name = info.user_id.Replace("AnTBC3", "User");
            }
            else
            {
                item.user_name = info.user_name;
            }
            item.picture_url = info.picture_url;
            item.sns_id = info.sns_id;
            item.rank = info.rank;
            double resultNumber = 0;
            int unit = 0;
            // A failed TryParse leaves 0, so an unparsable score becomes number 0 with unit 0
            // instead of throwing; "1.5" and "3" give SetNumber(1.5, 3).
            double.TryParse(info.score_number_part, out resultNumber);
            int.TryParse(info.score_unit_part, out unit);
            // Recycled items keep their zeroed BigNumber and reuse it; only items made fresh by
            // the pool need one here.
            if (item.score == null)
            {
                item.score = new BigNumber();
            }
            item.score.SetNumber(resultNumber, unit);
        }

        public EventLeaderboard SetModel(Jalsarix.Network.Network_UserLeaderboard userLeaderboard)
        {
            // userLeaderboard itself is dereferenced, so it must not be null; each list is
            // replaced only when the response has entries for it.
            if (userLeaderboard.top_list != null && userLeaderboard.top_list.Count > 0)
            {
                RecycleTopListData();
                int topCount = userLeaderboard.top_list.Count;
                for (int i = 0; i < topCount; i++)
                {
                    EventLeaderboardItem item = itemPool.GetEventLeaderboardItem();
                    ParseNetworkData2EventItemData(userLeaderboard.top_list[i], item);
                    top_list.Add(item);
                }
            }

            if (userLeaderboard.nearby_list != null && userLeaderboard.nearby_list.Count > 0)
            {
                RecycleNearbyListData();
                int nearbyCount = userLeaderboard.nearby_list.Count;
                for (int i = 0; i < nearbyCount; i++)
                {
                    EventLeaderboardItem item = itemPool.GetEventLeaderboardItem();
                    ParseNetworkData2EventItemData(userLeaderboard.nearby_list[i], item);
                    nearby_list.Add(item);
                }
            }
            // Totals are overwritten on every call, even when neither list changed; lastUpdateTime
            // is not set here.
            totalPlayCount = userLeaderboard.total_player_count;
            userRank = userLeaderboard.user_rank;
            return this;
        }

        #region property
        private EventLeaderboardItemPool itemPool;

        public long totalPlayCount;

        public long lastUpdateTime;

        public long userRank;
        #endregion
    }


    public class EventLeaderboardItem
    {
        #region
        public EventLeaderboardItem()
        {
        }
        #endregion
        #region property
        public string user_id;

        public string user_name;

        public string picture_url;

        public string reward_desc;

        public string sns_id;

        public int rank;

        public BigNumber score;
        #endregion

        /// <summary>
        /// The score object is zeroed in place rather than replaced, so it stays attached for
        /// reuse.
        /// </summary>
        public void Reset()
        {
            user_id = string.Empty;
            user_name = string.Empty;
            picture_url = string.Empty;
            sns_id = string.Empty;
            rank = 0;
            if (score != null)
            {
                score.number = 0;
                score.units = 0;
            }
        }

        /// <summary>
        /// Emptiness depends on user_id alone; a reset item counts as empty.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(user_id);
        }

        /// <summary>
        /// The score is copied through BigNumber.Clone, so score must be set before cloning.
        /// </summary>
        public EventLeaderboardItem Clone()
        {
            return new EventLeaderboardItem
            {
                user_id = user_id,
                user_name = user_name,
                picture_url = picture_url,
                reward_desc = reward_desc,
                sns_id = sns_id,
                rank = rank,
                score = (BigNumber)score.Clone() };
        }
    }


    public class EventRecordModel
    {
        public EventRecordModel()
        {

        }

        /// <summary>
        /// 本次挑战是否是新的记录
        /// </summary>
        public bool IsNewRecord
        {
            get; set;
        }

        public string EventId
        {
            get; set;
        }

        public string UserId
        {
            get; set;
        }

        public BigNumber Score
        {
            get; set;
        }
    }


    public class EventRewardConfigModel
    {
        #region ctor
        public EventRewardConfigModel()
        {

        }

        /// <summary>
        /// With null data every property keeps its default: Order and ranks 0 and RewardList null.
        /// </summary>
        public EventRewardConfigModel(Network_EventRewardConfigModel data, int order)
        {
            if (data == null)
                return;
            this.FloorRank = data.floor_rank;
            this.UpperRank = data.upper_rank;
            this.Order = order;
            // RewardList is only created when the server sent rewards, and null reward entries are
            // skipped.
            if (data.reward != null && data.reward.Count > 0)
            {
                RewardList = new List<EventRewardModel>();
                for (int i = 0; i < data.reward.Count; i++)
                {
                    if (data.reward[i] != null)
                    {
                        RewardList.Add(new EventRewardModel() { RewardType = data.reward[i].reward_type, RewardDetail = data.reward[i].reward_detail });
                    }
                }
            }
        }
        #endregion
        public int Order
        {
            get;
            set;
        }

        public int FloorRank
        {
            get;
            set;
        }

        public int UpperRank
        {
            get;
            set;
        }

        public List<EventRewardModel> RewardList
        {
            get;
            set;
        }

        /// <summary>
        /// Clearing the cached badge makes the next RewardDetailBadge read search RewardList again.
        /// </summary>
        public void Reset()
        {
            Order = 0;
            FloorRank = 0;
            UpperRank = 0;
            rewardDetailBadge = string.Empty;
            if (RewardList != null && RewardList.Count > 0)
            {
                for (int i = 0; i < RewardList.Count; i++)
                {
                    if (RewardList[i] != null)
                    {
                        RewardList[i].Reset();
                    }
                }
            }
        }

        private string rewardDetailBadge = string.Empty;
        /// <summary>
        /// Lazily caches the detail of the first reward whose type is "badge" in any case; an empty
        /// result is not cached, so the search repeats while no badge exists.
        /// </summary>
        public string RewardDetailBadge
        {
            get
            {
                if (RewardList == null || RewardList.Count == 0)
                    return string.Empty;
                if (string.IsNullOrEmpty(rewardDetailBadge))
                {
                    for (int i = 0; i < RewardList.Count; i++)
                    {
                        if (RewardList[i] != null && "badge".Equals(RewardList[i].RewardType, StringComparison.OrdinalIgnoreCase))
                        {
                            rewardDetailBadge = RewardList[i].RewardDetail;
                            break;
                        }
                    }
                }
                return rewardDetailBadge;
            }
        }
    }


    public class EventRewardModel
    {
        #region
        public EventRewardModel()
        {

        }
        #endregion
        public string RewardType
        {
            get;
            set;
        }

        public string RewardDetail
        {
            get;
            set;
        }

        /// <summary>
        /// Diamond rewards count their parsed detail, e.g. "50" gives 50 and non-numbers give 0;
        /// every other type counts as 1.
        /// </summary>
        public int RewardNumber
        {
            get
            {
                if ("diamond".Equals(RewardType, StringComparison.OrdinalIgnoreCase))
                {
                    int result = 0;
                    int.TryParse(RewardDetail, out result);
                    return result;
                }
                return 1;
            }
        }

        /// <summary>
        /// Diamond and "gild" rewards show their detail text unchanged, while all other types show
        /// "1", so a gild reward shows its detail here but counts 1 in RewardNumber.
        /// </summary>
        public string RewardNumerStr
        {
            get
            {
                if ("diamond".Equals(RewardType, StringComparison.OrdinalIgnoreCase) || "gild".Equals(RewardType,StringComparison.OrdinalIgnoreCase))
                {
                    return RewardDetail;
                }
                return "1";
            }
        }

        public void Reset()
        {
            RewardType = string.Empty;
            RewardDetail = string.Empty;
        }

        public override string ToString()
        {
            return string.Format("type: {0} detail : {1}",RewardType,RewardDetail);
        }
    }


    public class EventUserInfo
    {
        public EventUserInfo()
        {

        }

        public string user_name;
    }
}
