/*
 * Keeps the player's feedback conversation: messages the player sends and replies fetched from the
 * server, stored as JSON in CommonDataManager.FeedbackMailRecords. Init restores the saved list,
 * marks records left in "sending" as "failed", then asks the server about a red point; if there is
 * one, it sets the flag and fetches all records, appending replies not seen before.
 * FeedbackMessage adds and saves a record, then queues a coroutine through Enqueue; Update drains
 * that queue, so the send starts from Update. Each send outcome mutates that same record, saves
 * the list and posts notification 158.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalsarix;
using Jalsarix.Network;

namespace DataBase.DataManager
{
    public class FeedbackMailManager : MonoSingleton<FeedbackMailManager>
    {
        /// <summary>
        /// Every record shown to the player, sent messages and replies alike, in the order added;
        /// this is the list serialized by SaveFeedbackMails.
        /// </summary>
        private List<FeedbackRecord> _feedbackRecords = new List<FeedbackRecord>();

        // An instance to be able to run things on the main thread
        private readonly Queue<Action> _executionQueue = new Queue<Action>();

        // The list of all the reply records requested
        private List<FeedbackRecord> _cachedReplyRecords = new List<FeedbackRecord>();

        /// <summary>
        /// Reads the persisted flag that Init's refresh callback sets and ClearRedPoint resets.
        /// </summary>
        public bool HasRedPoint
        {
            get
            {
                return CommonDataManager.Instance.HasNewFeedbackReply;
            }
        }

        public List<FeedbackRecord> FeedbackRecords
        {
            get
            {
                return _feedbackRecords;
            }
        }

        public void ClearRedPoint()
        {
            CommonDataManager.Instance.HasNewFeedbackReply = false;
        }

        public void Init()
        {
            // load saved feedback mail records
            string savedMailRecords = CommonDataManager.Instance.FeedbackMailRecords;
            if (!string.IsNullOrEmpty(savedMailRecords))
            {
                // Both lists are emptied first so a repeated Init replaces rather than duplicates;
                // when nothing is saved the lists are left untouched.
                _cachedReplyRecords.Clear();
                _feedbackRecords.Clear();
                var feedbackRecordList = LitJson.JsonMapper.ToObject<List<FeedbackRecord>>(savedMailRecords);
                foreach(var record in feedbackRecordList)
                {
                    // Replies are also kept apart so FetchAllFeedbackRecords can tell, by
                    // timestamp, which server replies are already stored.
                    if (record.message_type == "reply")
                    {
                        _cachedReplyRecords.Add(record);
                    }
                    // mark sending state as failed
                    else if (record.record_status == "sending")
                    {
                        // A record still saved as "sending" had no send result saved for it, so it
                        // is shown as failed after loading.
                        record.record_status = "failed";
                    }
                }
                _feedbackRecords.AddRange(feedbackRecordList);
            }

            // Only a positive red-point answer triggers the full fetch; otherwise the saved flag
            // stays as it was.
            Client.FeedbackRefreshRecord(CommonDataManager.Instance.UserID, output =>
            {
                if (output.IsRedPoint)
                {
                    CommonDataManager.Instance.HasNewFeedbackReply = true;
                    FetchAllFeedbackRecords();
                }
            }, null);
        }

        #region Thread Part
        // Locks the queue and adds an Action
        // to it.
        //
        // The Update method is then processing the
        // Actions on the main thread
        public void Update()
        {
            // Actions run while the lock is held, so an Enqueue from another thread waits until
            // the whole queue has been drained.
            lock (_executionQueue)
            {
                while (_executionQueue.Count > 0)
                {
                    _executionQueue.Dequeue().Invoke();
                }
            }
        }

        // Locks the queue and adds the IEnumerator to the queue
        public void Enqueue(IEnumerator action)
        {
            lock (_executionQueue)
            {
                // The coroutine is wrapped in an action so StartCoroutine is called later from
                // Update rather than from the caller.
                _executionQueue.Enqueue(() =>
                {
                    StartCoroutine(action);
                });
            }
        }

        #endregion

        /// <summary>
        /// Returns the record at once in "sending" state for display; the callbacks later change
        /// its record_status on this same object.
        /// </summary>
        public FeedbackRecord FeedbackMessage(string sendMsg)
        {
            FeedbackRecord newFeedbackRecord = new FeedbackRecord();
            newFeedbackRecord.message = sendMsg;
            newFeedbackRecord.timestamp = TimeUtils.GetCurrentUTCMilliSeconds();
            newFeedbackRecord.message_type = "feedback";
            newFeedbackRecord.record_status = "sending";
            _feedbackRecords.Add(newFeedbackRecord);
            // Saved before the send is queued, so the message is kept even if no result ever
            // arrives; Init then shows it as failed.
            SaveFeedbackMails();
            Enqueue(FeedbackMsgAction(newFeedbackRecord));
            return newFeedbackRecord;
        }

        private IEnumerator FeedbackMsgAction(FeedbackRecord recordTemp)
        {
            // Waits one frame before the network call.
            yield return null;
            Client.FeedbackMessage(CommonDataManager.Instance.UserID, GiftDeviceCommonInfoFetcher.DeviceModel(), recordTemp.message,
                (FeedbackMessageOutput output) =>
                {
                    if (output.FeedbackStatus == "succeed")
                    {
                        recordTemp.record_status = "succeed";
                    } 
                    else
                    {
                        recordTemp.record_status = "failed";
                    }
                    NotificationManager.Instance.SendNotification(158u, recordTemp);
                    SaveFeedbackMails();
                },
                (NetworkError onFail) =>
                {
                    recordTemp.record_status = "failed";
                    NotificationManager.Instance.SendNotification(158u, recordTemp);
                    SaveFeedbackMails();
                });
        }

        private void FetchAllFeedbackRecords()
        {
            Client.FeedbackAllRecord(CommonDataManager.Instance.UserID, output =>
            {
                var records = output.FeedbackRecords;
                if (records != null)
                {
                    bool needRefreshList = false;
                    foreach (var record in records)
                    {
                        // A reply is new when no cached reply has its timestamp; non-reply records
                        // from the server are not added.
                        if (record.message_type == "reply" && !IsCachedReplyRecord(record))
                        {
                            needRefreshList = true;
                            record.record_status = "succeed";
                            _cachedReplyRecords.Add(record);
                            _feedbackRecords.Add(record);
                        }
                    }
                    // Persisting only happens when at least one new reply was appended.
                    if (needRefreshList)
                    {
                        SaveFeedbackMails();
                    }
                }
            }, null);
        }

        private void SaveFeedbackMails()
        {
            CommonDataManager.Instance.FeedbackMailRecords = LitJson.JsonMapper.ToJson(_feedbackRecords);
        }

        private bool IsCachedReplyRecord(FeedbackRecord feedbackRecord)
        {
            if (_cachedReplyRecords != null &&  _cachedReplyRecords.Count > 0)
            {
                foreach(var record in _cachedReplyRecords)
                {
                    // Timestamp is the only identity: two replies with the same millisecond
                    // timestamp count as one, so the second is never added.
                    if (feedbackRecord.timestamp == record.timestamp)
                        return true;
                }
            }
            return false;
        }
    }
}
