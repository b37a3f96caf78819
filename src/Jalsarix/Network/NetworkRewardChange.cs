/*
 * Defines the call that records a leaderboard reward claimed by the user: a POST operation keyed
 * by user id, an input whose JSON is a wrapped model, and an output that turns the response into a
 * RewardOutputModel. The Network_ classes mirror the server's JSON keys for LitJson, and the
 * output maps them onto the client model through SetModel.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace Jalsarix.Network
{
    /// <summary>
    /// 更新用户领取的排行榜奖励
    /// </summary>
    public class RewardUpdateOperation:APIOperation
    {
        public string userId;

        public RewardUpdateOperation()
        {
            method = "POST";
        }

        public override string route
        {
            get
            {
                // userId is read when the route is read, so set it before the request is built.
                return "/tbc/game_event/get_leader_board_reward/" + userId;
            }
        }
    }

    public class RewardUpdateInput : APIInput
    {
        public Model_InputModel model_InputModel;

        public RewardUpdateInput()
        {
            model_InputModel = new Model_InputModel();
            // client_name, client_version and timestamp are copied from the base input once, at
            // construction, so later changes to the base values do not reach the model; event_id
            // is left for the caller to set on model_InputModel.
            model_InputModel.client_name = client_name;
            model_InputModel.client_version = client_version;
            model_InputModel.timestamp = timestamp;
        }

        public override string ToJson()
        {
            // Only the wrapped model is written, so other public members of this input are not
            // part of the JSON.
            return JsonMapper.ToJson(model_InputModel);
        }
    }

    public class RewardUpdateOutput : APIOutput
    {
        private Network_RewardOutputModel network_RewardOutputModel;
        private RewardOutputModel rewardOutputModel;

        public RewardUpdateOutput()
        {
            network_RewardOutputModel = new Network_RewardOutputModel();
            rewardOutputModel = new RewardOutputModel();
        }

        public RewardOutputModel RewardOutputModel
        {
            get
            {
                // Each read with non-empty output parses it again and refills the same cached
                // model, so every caller gets one shared instance.
                if (!string.IsNullOrEmpty(output))
                {
                    network_RewardOutputModel = JsonMapper.ToObject<Network_RewardOutputModel>(output);
                    rewardOutputModel.SetModel(network_RewardOutputModel);
                }
                // With empty or null output, the model made in the constructor comes back with an
                // empty list and a default record.
                return rewardOutputModel;
            }
        }
    }

    public class Network_RewardOutputModel
    {
        public List<Network_RewardModel> reward;
        public Network_RewardRecord user_record;
    }

    public class Network_RewardModel
    {
        public string reward_type;
        public string reward_detail;
    }

    public class Network_RewardRecord
    {
        public int rank;
        public string score_number_part;
        public string score_unit_part;
        public string event_id;
        public int has_got_reward;
        public string user_id;
    }

    /// <summary>
    /// 包装的Input类
    /// </summary>
    public class Model_InputModel
    {
        public string client_name;
        public string client_version;
        public long timestamp;
        public string event_id;
    }
}
