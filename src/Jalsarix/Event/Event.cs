/*
 * Plain holders for event data: a claimed-reward bundle with its event id and rank, and an event's
 * id, text, status, reward tiers and millisecond timestamps, whose status checks ignore case.
 */
using Jalsarix.Network;
using System;
using System.Collections.Generic;

namespace Jalsarix.Event
{

    public class EventClaimRewardModel
    {

        public List<EventRewardModel> Rewards;

        public string EventId;

        public int Rank;
    }


    public sealed class EventInfoModel
    {
        public EventInfoModel()
        {

        }

        public string event_id;

        public string title;

        public string desc;

        public string status;

        public List<EventRewardConfigModel> RewardConfigs;

        public long start_timestamp;

        public long deadline_timestamp;
        
        public override string ToString()
        {
            return string.Format("event_id:{0} desc:{1} title:{2} status{3}",new object[] { event_id, desc, title, status });
        }

        /// <summary>
        /// Keeps the RewardConfigs list and its entries, clearing each non-null entry in place.
        /// </summary>
        public void Reset()
        {
            event_id = string.Empty;
            title = string.Empty;
            desc = string.Empty;
            status = string.Empty;
            start_timestamp = 0;
            deadline_timestamp = 0;
            if (RewardConfigs != null && RewardConfigs.Count > 0)
            {
                for (int i = 0; i < RewardConfigs.Count; i++)
                {
                    if (RewardConfigs[i] != null)
                    {
                        RewardConfigs[i].Reset();
                    }
                }
            }
        }

        public bool isWaiting
        {
            // The literal is the receiver, so a null status gives false instead of throwing.
            get { return "waiting".Equals(status, StringComparison.OrdinalIgnoreCase); }
        }

        public bool isOngoing
        {
            get { return "ongoing".Equals(status, StringComparison.OrdinalIgnoreCase); }
        }

        public bool isFinished
        {
            get { return "finished".Equals(status, StringComparison.OrdinalIgnoreCase); }
        }
    }
}
