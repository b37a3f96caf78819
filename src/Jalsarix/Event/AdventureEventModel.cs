/*
 * Client-side view of one event built from a Network_EventOutputModel: it copies id, title,
 * description and status, keeps start and deadline as strings of whole seconds, and turns the
 * server reward list into EventRewardConfigModel tiers. The three time properties compare those
 * seconds with the current UTC seconds.
 */
using System.Collections.Generic;
using Jalsarix.Network;

namespace Jalsarix.Event
{
    public class AdventureEventModel
    {
        #region var
        public List<EventRewardConfigModel> RewardConfigs;
        #endregion

        #region ctro

        public AdventureEventModel()
        {
            RewardConfigs = new List<EventRewardConfigModel>();
        }

        public AdventureEventModel(Network_EventOutputModel eventInfoModel)
        {
            RewardConfigs = new List<EventRewardConfigModel>();
            SetModel(eventInfoModel);
        }
        #endregion

        #region property
        public string EventID = string.Empty;
        public bool ForeShowActiv
        {
            get
            {
                // True while the start is now or later; at exactly the start second both this and
                // BeginEventActiv are true, e.g. start 1000 and now 1000 gives 0 >= 0.
                return GetStartEventTime() - TimeUtils.GetCurrentUTSeconds() >= 0;
            }
        }

        public bool IsOnGoing()
        {
            if (string.IsNullOrEmpty(status)) { return false; }
            // Exact, case-sensitive match, unlike EventInfoModel.isOngoing.
            return status.Equals("ongoing");
        }

        public bool BeginEventActiv
        {
            get
            {
                // Active in the half-open window from start up to, but not including, the deadline
                // second, where FinishEventActiv turns true.
                return TimeUtils.GetCurrentUTSeconds() - GetStartEventTime() >= 0 && TimeUtils.GetCurrentUTSeconds() - GetFinishEventTime() < 0;
            }
        }

        public bool FinishEventActiv
        {
            get
            {
                return (TimeUtils.GetCurrentUTSeconds() - GetFinishEventTime()) >= 0;
            }
        }
        #endregion

        public void SetModel(Network_EventOutputModel eventInfoModel)
        {
            // A null model clears every field instead of throwing.
            if (eventInfoModel == null) { this.Reset(); return; }
            EventID = eventInfoModel.event_id;
            Title = eventInfoModel.title;
            description = eventInfoModel.desc;
            status = eventInfoModel.status;
            // Server timestamps are in milliseconds and integer division truncates, so 5999
            // becomes "5".
            startEventTime = (eventInfoModel.start_timestamp / 1000).ToString();
            finishEventTime = (eventInfoModel.deadline_timestamp / 1000).ToString();
            RewardConfigs.Clear();
            if (eventInfoModel != null && eventInfoModel.reward_config != null && eventInfoModel.reward_config.reward_list != null && eventInfoModel.reward_config.reward_list.Count > 0)
            {
                List<Network_EventRewardConfigModel> rewardConfigList = eventInfoModel.reward_config.reward_list;
                for (int i = 0, imax = rewardConfigList.Count; i < imax; i++)
                {
                    // Tiers are numbered from 1 in server order, so the first entry gets Order 1.
                    EventRewardConfigModel configModelTemp = new EventRewardConfigModel(rewardConfigList[i], i + 1);
                    RewardConfigs.Add(configModelTemp);
                }
            }
        }

        public void Reset()
        {
            EventID = string.Empty;
            Title = string.Empty;
            description = string.Empty;
            status = string.Empty;
            startEventTime = string.Empty;
            finishEventTime = string.Empty;
            RewardConfigs.Clear();
        }

        public string startEventTime;
        public string description;
        public string finishEventTime;

        public string status;
        public string Title;

        public long GetStartEventTime()
        {
            return ConvertUtil.Str2Long(startEventTime);
        }

        public long GetFinishEventTime()
        {
            return ConvertUtil.Str2Long(finishEventTime);
        }

        public bool hadConnectFB;
    }

}
