/*
 * Keeps the reward-mail list of bonus feed items in memory and mirrored as JSON in
 * CommonDataManager.MailBonus. Init restores saved items, then queries the server; a non-empty
 * reply is appended, the whole list is re-sorted newest first and saved. Claim removes one item
 * and saves again, so the stored copy follows every change made through this class.
 */
namespace DataBase.DataManager
{
    using LitJson;
    using Jalsarix;
    using Jalsarix.Network;
    using System.Collections.Generic;

    public class RewardMailManager : global::Singleton<RewardMailManager>
    {
        private List<BonusFeedItem> _bonusFeedItems = new List<BonusFeedItem>();
        
        public List<BonusFeedItem> BonusFeedItems
        {
            get
            {
                return _bonusFeedItems;
            }
        }

        public void Init()
        {
            string mailJson = CommonDataManager.Instance.MailBonus;
            if (!string.IsNullOrEmpty(mailJson))
            {
                List<BonusFeedItem> items = JsonMapper.ToObject<List<BonusFeedItem>>(mailJson);
                _bonusFeedItems.AddRange(items);
            }

            // Restored items keep their saved order until this reply arrives; an empty or null
            // reply changes nothing, and nothing is saved or logged.
            Client.QueryBonusFeeds(delegate (QueryBonusFeedOutput bonusFeedOutput)
            {
                List<BonusFeedItem> bonusFeeds = bonusFeedOutput.BonusFeedOutputModel.bonus_feeds;
                if (bonusFeeds != null && bonusFeeds.Count > 0)
                {
                    global::EventLogger.Instance.LogEventTotal(LogEvents.compensation_email, LogEvents.receive_email,
                        CommonDataManager.Instance.UserID, true);
                    _bonusFeedItems.AddRange(bonusFeeds);
                    _bonusFeedItems.Sort(new FeedTimestampComparer());
                    this.SaveMailBonus();
                }
            });
        }

        private void SaveMailBonus()
        {
            CommonDataManager.Instance.MailBonus = JsonMapper.ToJson(_bonusFeedItems);
        }

        public void Claim(BonusFeedItem bonusFeedItem)
        {
            // Items not in the list are ignored, so a repeated claim does not save again.
            if (!_bonusFeedItems.Contains(bonusFeedItem))
            {
                return;
            }
            _bonusFeedItems.Remove(bonusFeedItem);
            this.SaveMailBonus();
        }

        private class FeedTimestampComparer : IComparer<BonusFeedItem>
        {
            public int Compare(BonusFeedItem x, BonusFeedItem y)
            {
                // Sorts by descending timestamp.
                return y.timestamp.CompareTo(x.timestamp);
            }
        }
    }
}
