/*
 * Defines the call that uploads a user's contest score: a POST operation keyed by user id, an
 * input that serializes only a Model_PostScore, and an output that adds nothing of its own. The
 * caller fills event_id and the two score parts on model_postScore before sending.
 */
using UnityEngine;
using LitJson;
namespace Jalsarix.Network
{
    /// <summary>
    /// 游戏端上传用户分数
    /// </summary>
    public class ScoreUpdateOperation:APIOperation
    {
        public string userId;
        public ScoreUpdateOperation()
        {
            method = "POST";
        }
        public override string route
        {
            get
            {
                return "/tbc/game_event/update_score/" + userId;
            }
        }
    }

    public class ScoreUpdateInput:APIInput
    {
        public Model_PostScore model_postScore;

        public ScoreUpdateInput()
        {
            model_postScore = new Model_PostScore();
            // The base input values are copied once here, so changes to them after construction
            // are not sent.
            model_postScore.client_name = client_name;
            model_postScore.client_version = client_version;
            model_postScore.timestamp = timestamp;
        }

        public override string ToJson()
        {
            // Only the score model is written, so other public members of the input are not in the
            // JSON.
            return JsonMapper.ToJson(model_postScore);
        }
        
    }

    public class ScoreUpdateOutput:APIOutput
    {
        public ScoreUpdateOutput()
        {
        }
    }

    /// <summary>
    /// /tbc/game_event/update_score的模型类
    /// </summary>
    public class Model_PostScore
    {
        public long timestamp;
        public string client_name;
        public string client_version;
        public string event_id;
        /// <summary>
        /// The score is sent as a number part and a unit part, both strings, matching the fields
        /// the leaderboard returns.
        /// </summary>
        public string score_number_part;
        public string score_unit_part;
    }
}
