using System.Collections.Generic;
using Jalsarix.UGC;
using LitJson;

namespace Jalsarix.Network
{
    /// <summary>
    /// The answer of /tbc/game_event/event_feeds: the running (or next) event and the one that
    /// finished last; either may be missing.
    /// </summary>
    public class EventUpdateOutput : APIOutput
    {
        private Network_EventFeeds feeds;

        private Network_EventFeeds Feeds
        {
            get
            {
                if (feeds == null)
                {
                    feeds = JsonMapper.ToObject<Network_EventFeeds>(output);
                }
                return feeds;
            }
        }

        public Network_EventOutputModel Network_currentEventOutputModel
        {
            get { return Feeds.current_event; }
        }

        public Network_EventOutputModel Network_finishedEventModel
        {
            get { return Feeds.finished_event; }
        }

        public bool IsCurrentEventOnGoing()
        {
            return Network_currentEventOutputModel != null && Network_currentEventOutputModel.status == "ongoing";
        }
    }

    public class Network_EventFeeds
    {
        public Network_EventOutputModel current_event;
        public Network_EventOutputModel finished_event;
    }

    /// <summary>
    /// One event. The timestamps are Unix milliseconds; status is "waiting", "ongoing" or
    /// "finished".
    /// </summary>
    public class Network_EventOutputModel
    {
        public string event_id;
        public string title;
        public string desc;
        public string status;
        public long start_timestamp;
        public long deadline_timestamp;
        public Network_EventRewardConfig reward_config;
    }

    public class Network_EventRewardConfig
    {
        public List<Network_EventRewardConfigModel> reward_list;
    }

    /// <summary>
    /// The rewards of the ranks from upper_rank (the best, e.g. 1) down to floor_rank (e.g. 10).
    /// </summary>
    public class Network_EventRewardConfigModel
    {
        public int upper_rank;
        public int floor_rank;
        public List<Network_EventRewardModel> reward;
    }

    public class LeaderboardUpdateOperation : APIOperation
    {
        public string userId;
        public string eventId;

        public override string route
        {
            get
            {
                return "/tbc/game_event/leader_board/" + userId + "/" + eventId;
            }
        }
    }

    public class LeaderboardUpdateOutput : APIOutput
    {
        public Network_UserLeaderboard UserLeaderBoard
        {
            get { return JsonMapper.ToObject<Network_UserLeaderboard>(output); }
        }
    }

    /// <summary>
    /// The top ranks and the ranks around the user, with the user's own rank (0 without a score).
    /// </summary>
    public class Network_UserLeaderboard
    {
        public List<Network_UserInfo> top_list;
        public List<Network_UserInfo> nearby_list;
        public long total_player_count;
        public long user_rank;
    }

    public class Network_UserInfo
    {
        public string user_id;
        public string user_name;
        public string picture_url;
        public string sns_id;
        public int rank;
        public string score_number_part;
        public string score_unit_part;
        public int vip_user;
    }
}
