/*
 * Defines three feedback calls, each an operation, input and output triple keyed by user id:
 * posting a message, fetching every record for the account, and asking whether a red point should
 * be shown. Each output parses its own response text on every property read and keeps no parsed
 * state.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Jalsarix.Network
{
    /// <summary>
    /// 意见反馈
    /// 反馈消息
    /// </summary>
    public class FeedbackMessageOperation : APIOperation
    {

        public string userId;

        public FeedbackMessageOperation()
        {
            method = "POST";
        }

        public override string route
        {
            get
            {
                // The user id is appended when the route is read, so set userId first.
                return "/tbc/user_feedback/input/" + userId;
            }
        }
    }

    public class FeedbackMessageInput : APIInput
    {
        /// <summary>
        /// These two fields are the content this request adds to the base input.
        /// </summary>
        public string device_model;
        public string message;
    }

    public class FeedbackMessageOutput : APIOutput
    {
        public FeedbackMessageOutput()
        {
        }

        public string FeedbackStatus
        {
            get
            {
                // LitJson throws on malformed text here, since this getter has no try/catch.
                JsonData jsonData = JsonMapper.ToObject(output);
                if (jsonData.ContainsKey("state"))
                {
                    return jsonData["state"].ToString();
                }
                // A response without "state" gives null.
                return null;
            }

        }
    }

    /// <summary>
    /// 意见反馈
    /// 当前游戏账号下的所有记录
    /// </summary>
    public class FeedbackAllRecordOperation : APIOperation
    {
        public string userId;

        public FeedbackAllRecordOperation()
        {
            method = "GET";
        }

        public override string route
        {
            get
            {
                return "/tbc/user_feedback/all_record/" + userId;
            }
        }
    }

    public class FeedbackAllRecordInput : APIInput
    {
    }

    public class FeedbackAllRecordOutput : APIOutput
    {
        public FeedbackAllRecordOutput()
        {
        }
        public List<FeedbackRecord> FeedbackRecords
        {
            get
            {
                // The whole response is mapped onto the wrapper, so a response with no
                // "all_record" key gives a null list rather than an empty one.
                return JsonMapper.ToObject<AllRecordsWrappper>(output).all_record;
            }
        }

    }

    public class AllRecordsWrappper
    {
        /// <summary>
        /// The field name must match the response key "all_record" for LitJson to fill it.
        /// </summary>
        public List<FeedbackRecord> all_record;
    }

    public class FeedbackRecord
    {
        /// <summary>
        /// 文字内容
        /// </summary>
        public string message;
        /// <summary>
        /// 时间
        /// </summary>
        public long timestamp;
        /// <summary>
        /// 文字归属
        /// </summary>
        public string message_type;
        /// <summary>
        /// 消息状态
        /// </summary>
        public string record_status;

    }

    /// <summary>
    /// 意见反馈
    /// 获取红点
    /// </summary>
    public class FeedbackRefreshRecordOperation : APIOperation
    {
        public string userId;

        public FeedbackRefreshRecordOperation()
        {
            method = "GET";
        }

        public override string route
        {
            get
            {
                return "/tbc/user_feedback/refresh_record/" + userId;
            }
        }
    }

    public class FeedbackRefreshRecordInput : APIInput
    {
    }

    public class FeedbackRefreshRecordOutput : APIOutput
    {
        public FeedbackRefreshRecordOutput()
        {
        }

        public bool IsRedPoint
        {
            get
            {
                JsonData jsonData = JsonMapper.ToObject(output);
                if (jsonData.ContainsKey("red_point"))
                {
                    // The explicit cast succeeds only when "red_point" holds a JSON boolean.
                    return (bool)jsonData["red_point"];
                }
                // A response without "red_point" counts as no red point.
                return false;
            }
        }
    }
}
