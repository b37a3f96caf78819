using LitJson;

namespace Jalsarix.Network
{
    /// <summary>
    /// The user's record: GET /tbc/user/{userId}.
    /// </summary>
    public class UserInfoOperation : APIOperation
    {
        public string userId;

        public override string route
        {
            get
            {
                return "/tbc/user/" + userId;
            }
        }
    }

    /// <summary>
    /// A change to the user: POST /tbc/user/{userId} with an action, the route that
    /// DiamondUpdateOperation also posts to. With an empty userId the server makes a new user.
    /// </summary>
    public class UserUpdateOperation : APIOperation
    {
        public string userId;

        public UserUpdateOperation()
        {
            method = "POST";
        }

        public override string route
        {
            get
            {
                return "/tbc/user/" + userId;
            }
        }
    }

    public class UserUpdateInput : APIInput
    {
        public string action;

        /// <summary>
        /// The values the action sets. Not a public field, because JsonMapper cannot write a
        /// JsonData field; ToJson adds it under "info".
        /// </summary>
        internal JsonData info;

        public override string ToJson()
        {
            JsonData body = JsonMapper.ToObject(base.ToJson());
            if (info != null)
            {
                body["info"] = info;
            }
            return body.ToJson();
        }
    }

    /// <summary>
    /// The user's record at the top level, e.g. {"user_id": ..., "rate_us": 1, ...}.
    /// </summary>
    public class UserInfoOutput : APIOutput
    {
    }

    /// <summary>
    /// {"user": JalsarixUserModel}, which RemoteDataManager.InitUserInfo reads, with the remote
    /// configuration beside it: {"remote_config": ..., "user": ...}, what RemoteDataManager.FromJson reads.
    /// </summary>
    public class UpdateUserOutput : APIOutput
    {
    }

    public class CheckInOutput : APIOutput
    {
    }

    public class UploadPublicInfoOupt : APIOutput
    {
    }

    public class UploadPersonalInfoOupt : APIOutput
    {
    }

    public class AppflyerAPOutput : APIOutput
    {
    }

    /// <summary>
    /// The user as the server keeps it. ut is the user type, "m" for a user who has paid.
    /// </summary>
    public class JalsarixUserModel
    {
        public string user_id;
        public string user_name;
        public string country_code;
        public string custom_group;
        public string ut;
    }

    /// <summary>
    /// A paid purchase for the server to check: POST /tbc/iap/verify/{userId}.
    /// </summary>
    public class SyncDiamondOperation : APIOperation
    {
        public string userId;

        public SyncDiamondOperation()
        {
            method = "POST";
        }

        public override string route
        {
            get
            {
                return "/tbc/iap/verify/" + userId;
            }
        }
    }

    /// <summary>
    /// sec is the MD5 of "ServerSec" + purchase_data + purchase_udid + "true"/"false" (is_sandbox).
    /// </summary>
    public class PurchasePostData : APIInput
    {
        public string package_name;
        public string product_id;
        public string purchase_udid;
        public string purchase_token;
        public string price;
        public string purchase_data;
        public bool is_sandbox;
        public string sec;
    }
}
