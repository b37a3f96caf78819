/*
 * Builds the GET request for a user's bonus feeds from userId, and reads the raw response text
 * into a BonusFeedOutputModel with LitJson.
 */
using System.Collections.Generic;
using LitJson;

namespace Jalsarix.Network
{
    /// <summary>
    /// The user's compensation mails: GET /tbc/bonus_feeds/{userId}.
    /// </summary>
    public class BonusFeedOperation : APIOperation
    {
        public string userId;

        public override string route
        {
            get
            {
                return "/tbc/bonus_feeds/" + userId;
            }
        }
    }

    public class QueryBonusFeedOutput : APIOutput
    {
        public BonusFeedOutputModel BonusFeedOutputModel
        {
            // The text is parsed again on every read, so each access returns a new model and list.
            get { return JsonMapper.ToObject<BonusFeedOutputModel>(output); }
        }
    }

    public class BonusFeedOutputModel
    {
        public List<BonusFeedItem> bonus_feeds;
    }

}
