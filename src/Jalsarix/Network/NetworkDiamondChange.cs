/*
 * Describes the diamond-update call: an operation that POSTs to a route built from the user id, an
 * input that sends a fixed action with a list of diamond changes, and an output that reads the
 * user record back from the response text. A caller sets userId on the operation and change_list
 * on the input before sending, then reads user once the response is in output.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Jalsarix.Network
{
    public class DiamondUpdateOperation : APIOperation
    {
        public string userId;

        public DiamondUpdateOperation()
        {
            method = "POST";
        }

        public override string route
        {
            get
            {
                // userId is read each time route is read, so it must be set before the request is
                // built; a null userId gives "/tbc/user/".
                return "/tbc/user/" + userId;
            }
        }
    }

    public class DiamondUpdateInput : APIInput
    {
        public string action;
        public List<DiamondChangeAction> change_list;
        public DiamondUpdateInput()
        {
            action = "update_diamond_count";
        }

        public override string ToJson()
        {
            // LitJson writes the public fields of this object, so the fixed action goes out next
            // to change_list.
            return JsonMapper.ToJson(this);
        }
    }

    public class DiamondUpdateOutput : APIOutput
    {
        public DiamondUpdateOutput()
        {
        }
        public DiamondInfo user
        {
            get
            {
                try
                {
                    // The response text is parsed again on every read of user, and no result is
                    // cached.
                    JsonData jsonData = JsonMapper.ToObject(output);
                    if(jsonData.ContainsKey("user"))
                    {
                        return JsonMapper.ToObject<DiamondInfo>(jsonData["user"].ToJson());
                    }
                }
                catch(Exception)
                {
                    // Malformed JSON, or a "user" object that cannot be mapped onto DiamondInfo,
                    // gives null rather than an exception.
                    return null;
                }
                return null;
            }
        }
    }

    [Serializable]
    public class DiamondChangeAction
    {
        [FormerlySerializedAs("reason")]
        public string reason;

        [FormerlySerializedAs("diamond_count_change")]
        public int diamond_count_change;

        [FormerlySerializedAs("app_origin_diamond")]
        public int app_origin_diamond;

        [FormerlySerializedAs("app_result_diamond")]
        public int app_result_diamond;

        [FormerlySerializedAs("timestamp")]
        public long timestamp;
    }

    [Serializable]
    public class DiamondChangeActionList
    {
        [FormerlySerializedAs("change_list")]
        public List<DiamondChangeAction> change_list;

        public DiamondChangeActionList()
        {
            // The list starts empty rather than null, so callers can Add at once.
            change_list = new List<DiamondChangeAction>();
        }
    }

    [Serializable]
    public class DiamondInfo
    {
        public string user_id;
        public int diamond;
    }

}
