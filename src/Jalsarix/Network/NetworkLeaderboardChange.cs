/*
 * Turns decoded server models for the level contest into client models: event details with
 * rank-band rewards, a leaderboard with top and nearby players, and the reward result for the
 * user. Each model is built empty and filled by SetModel, which copies fields from the matching
 * Network_ type and returns the same instance so calls can be chained. SetModel can be called
 * again on the same object; lists are cleared and rebuilt only when the server sends them, so a
 * missing list leaves the earlier contents in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalsarix.UGC;
using LitJson;

namespace Jalsarix.Network
{
    /// <summary>
    /// 修改关卡大赛的UGC
    /// </summary>
    public class EventOutputModel
    {
        /// <summary>
        /// RewardList starts empty so the model can be read before any SetModel call.
        /// </summary>
        public EventOutputModel()
        {
            RewardList = new List<EventRewardConfigModel>();
        }

        public EventOutputModel SetModel(Network_EventOutputModel network_EventOutputModel)
        {
            if (network_EventOutputModel == null)
            {
                // A null server model is rejected at once instead of leaving the object partly
                // filled.
                throw new System.Exception();
            }
            else
            {
                EventId = network_EventOutputModel.event_id;
                // Server timestamps are divided by 1000 with integer division, so a value of
                // 1234567 becomes 1234 and the remainder is dropped; both timestamps get the same
                // treatment.
                StartTimestamp = network_EventOutputModel.start_timestamp / 1000;
                DeadlineTimestamp = network_EventOutputModel.deadline_timestamp / 1000;
                // Without a reward_config the previous RewardList is kept, while the title,
                // description and status below are always overwritten.
                if (network_EventOutputModel.reward_config != null)
                {
                    RewardList.Clear();

                    // Each server band becomes one EventRewardConfigModel, in server order.
                    foreach (Network_EventRewardConfigModel rewardConfig in network_EventOutputModel.reward_config.reward_list)
                    {
                        EventRewardConfigModel eventRewardConfigModel = new EventRewardConfigModel();
                        eventRewardConfigModel.FloorRank = rewardConfig.floor_rank;
                        eventRewardConfigModel.UpperRank = rewardConfig.upper_rank;
                        eventRewardConfigModel.SetRewardList(rewardConfig.reward);
                        RewardList.Add(eventRewardConfigModel);
                    }
                }
                // These three fields are copied even when the server value is null.
                Title = network_EventOutputModel.title;
                Desc = network_EventOutputModel.desc;
                Status = network_EventOutputModel.status;
                return this;
            }
        }

        public String EventId
        {
            get;
            private set;
        }

        public long StartTimestamp
        {
            get;
            private set;
        }

        public long DeadlineTimestamp
        {
            get;
            private set;
        }

        public List<EventRewardConfigModel> RewardList
        {
            get;
            private set;
        }

        public String Title
        {
            get;
            private set;
        }

        public String Desc
        {
            get;
            private set;
        }

        public String Status
        {
            get;
            private set;
        }

        /// <summary>
        /// One rank band and the rewards given to players ranked in it.
        /// </summary>
        public class EventRewardConfigModel
        {
            public EventRewardConfigModel()
            {
                RewardList = new List<EventRewardModel>();
            }

            public int FloorRank
            {
                get;
                // The internal setter lets only code in this assembly, such as SetModel, change
                // the band bounds.
                internal set;
            }

            public int UpperRank
            {
                get;
                internal set;
            }

            public List<EventRewardModel> RewardList
            {
                get;
                private set;
            }

            internal void SetRewardList(List<Network_EventRewardModel> NWRewardList)
            {
                // The band's rewards are cleared before copying, so repeated calls do not add
                // duplicates.
                RewardList.Clear();
                foreach (Network_EventRewardModel Model in NWRewardList)
                {
                    EventRewardModel eventRewardModel = new EventRewardModel();
                    eventRewardModel.RewardDetail = Model.reward_detail;
                    eventRewardModel.RewardType = Model.reward_type;
                    RewardList.Add(eventRewardModel);
                }
            }
        }

        public class EventRewardModel
        {
            public string RewardType;
            public string RewardDetail;
        }
    }

    /// <summary>
    /// 关卡大赛的排行榜模型类
    /// </summary>
    [Serializable]
    public class LeaderboardOutputModel
    {
        public LeaderboardOutputModel()
        {
            TopList = new List<LeaderboardUserInfo>();
            NearbyList = new List<LeaderboardUserInfo>();
        }

        /// <summary>
        /// The argument is not checked, so a null leaderboard fails at the first member access,
        /// unlike EventOutputModel.SetModel.
        /// </summary>
        public LeaderboardOutputModel SetModel(Network_UserLeaderboard userLeaderboard)
        {
            // A null top_list keeps the TopList from the previous call; a non-null one, even
            // empty, replaces it.
            if (userLeaderboard.top_list != null)
            {
                TopList.Clear();
                foreach (Network_UserInfo userInfo in userLeaderboard.top_list)
                {
                    LeaderboardUserInfo leaderboardUserInfo = new LeaderboardUserInfo();
                    leaderboardUserInfo.UserID = userInfo.user_id;
                    leaderboardUserInfo.UserName = userInfo.user_name;
                    leaderboardUserInfo.PictureUrl = userInfo.picture_url;
                    leaderboardUserInfo.Rank = userInfo.rank;
                    // The score arrives as two strings, a number part and a unit part, and both
                    // are kept apart as strings.
                    leaderboardUserInfo.ScoreNumber = userInfo.score_number_part;
                    leaderboardUserInfo.ScoreUnit = userInfo.score_unit_part;
                    leaderboardUserInfo.SnsId = userInfo.sns_id;
                    // The server field vip_user is stored as VipLevel.
                    leaderboardUserInfo.VipLevel = userInfo.vip_user;
                    TopList.Add(leaderboardUserInfo);
                }
            }

            // nearby_list follows the same keep-or-replace rule as top_list and copies the same
            // fields per entry.
            if (userLeaderboard.nearby_list != null)
            {
                NearbyList.Clear();

                foreach (var userInfo in userLeaderboard.nearby_list)
                {
                    LeaderboardUserInfo leaderboardUserInfo = new LeaderboardUserInfo();
                    leaderboardUserInfo.UserID = userInfo.user_id;
                    leaderboardUserInfo.UserName = userInfo.user_name;
                    leaderboardUserInfo.PictureUrl = userInfo.picture_url;
                    leaderboardUserInfo.Rank = userInfo.rank;
                    leaderboardUserInfo.ScoreNumber = userInfo.score_number_part;
                    leaderboardUserInfo.ScoreUnit = userInfo.score_unit_part;
                    leaderboardUserInfo.SnsId = userInfo.sns_id;
                    leaderboardUserInfo.VipLevel = userInfo.vip_user;
                    NearbyList.Add(leaderboardUserInfo);
                }
            }
            // The counts are taken from the server on every call, whatever state the lists are in.
            TotalPlayCount = userLeaderboard.total_player_count;
            UserRank = userLeaderboard.user_rank;
            return this;
        }

        /// <summary>
        /// TopList
        /// </summary>
        public List<LeaderboardUserInfo> TopList
        {
            get; private set;
        }
        /// <summary>
        /// NearbyList
        /// </summary>
        public List<LeaderboardUserInfo> NearbyList
        {
            get; private set;
        }

        /// <summary>
        /// 总共有多少人
        /// </summary>
        public long TotalPlayCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 自己的排行
        /// </summary>
        public long UserRank
        {
            get; private set;
        }

        /// <summary>
        /// User Info Model
        /// </summary>
        public class LeaderboardUserInfo
        {
            /// <summary>
            /// The properties have internal setters, so code outside this assembly can only read
            /// them.
            /// </summary>
            public LeaderboardUserInfo()
            {
            }

            public String UserID
            {
                get;
                internal set;
            }

            public String UserName
            {
                get;
                internal set;
            }

            public String PictureUrl
            {
                get;
                internal set;
            }

            public int Rank
            {
                get;
                internal set;
            }

            public String ScoreNumber
            {
                get;
                internal set;
            }

            public String ScoreUnit
            {
                get;
                internal set;
            }

            public int VipLevel
            {
                get;
                internal set;
            }

            public string SnsId
            {
                get;
                internal set;
            }
        }
    }

    /// <summary>
    /// 关卡大赛的奖励模型
    /// </summary>
    public class RewardOutputModel
    {
        public List<RewardModel> RewardModelList;
        public RewardRecord UserRecord;

        public RewardOutputModel()
        {
            // Both members are created here so readers never see null even before SetModel runs.
            RewardModelList = new List<RewardModel>();
            UserRecord = new RewardRecord();
        }

        public RewardOutputModel SetModel(Network_RewardOutputModel rewardOutputModel)
        {
            // The user record is copied only inside this branch, so when reward is null both the
            // reward list and UserRecord keep their earlier values.
            if (rewardOutputModel.reward != null)
            {
                RewardModelList.Clear();
                foreach (Network_RewardModel reward in rewardOutputModel.reward)
                {
                    RewardModel rewardModel = new RewardModel();
                    rewardModel.RewardDetail = reward.reward_detail;
                    rewardModel.RewardType = reward.reward_type;
                    RewardModelList.Add(rewardModel);
                }

                // When reward is present, user_record must be non-null too, or this line throws.
                UserRecord.Rank = rewardOutputModel.user_record.rank;
                UserRecord.ScoreNum = rewardOutputModel.user_record.score_number_part;
                UserRecord.ScoreUnit = rewardOutputModel.user_record.score_unit_part;
                UserRecord.EventID = rewardOutputModel.user_record.event_id;
                // HasGotReward is copied as the server's integer with no conversion.
                UserRecord.HasGotReward = rewardOutputModel.user_record.has_got_reward;
                UserRecord.UserID = rewardOutputModel.user_record.user_id;
            }
            return this;
        }

        public class RewardModel
        {
            public string RewardType;
            public string RewardDetail;
        }

        public class RewardRecord
        {
            public int Rank;
            public String ScoreNum;
            public String ScoreUnit;
            public String EventID;
            public int HasGotReward;
            public string UserID;
        }
    }
}
