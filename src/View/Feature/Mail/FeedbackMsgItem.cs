/*
 * Shows one feedback record's message, with an error marker when the record's status is "failed".
 * A record of type "feedback" that is still "sending" listens for notification 158. When that
 * notification carries this same record, the item refreshes the marker and stops listening.
 * FeedbackRecord must be assigned before Start runs.
 */
using Jalsarix;
using Jalsarix.Network;
using UnityEngine;

namespace View.Feature.Mail
{
	public class FeedbackMsgItem : MonoBehaviour
	{
		[HideInInspector]
		public FeedbackRecord FeedbackRecord;

		[SerializeField]
		private UILabel _msgTabel;

		[SerializeField]
		private GameObject _errorNotification;

		private void Start()
		{
			_msgTabel.text = FeedbackRecord.message;
			RefreshErrorNotification(FeedbackRecord.record_status);
			if (FeedbackRecord.message_type == "feedback" && FeedbackRecord.record_status == "sending")
			{
				NotificationManager.Instance.RegisterListener(158u, OnFeedbackCallback);
			}
		}

		private void OnDestroy()
		{
			if (FeedbackRecord.message_type == "feedback" && FeedbackRecord.record_status == "sending")
			{
				NotificationManager.Instance.RemoveListener(158u, OnFeedbackCallback);
			}
		}

		private void OnFeedbackCallback(Notification notification)
		{
			FeedbackRecord feedbackRecord = (FeedbackRecord)notification.param[0];
			// Only the record this item was given matches; notifications for other records are
			// ignored.
			if (feedbackRecord == FeedbackRecord)
			{
				RefreshErrorNotification(feedbackRecord.record_status);
				NotificationManager.Instance.RemoveListener(158u, OnFeedbackCallback);
			}
		}

		private void RefreshErrorNotification(string recordStatus)
		{
			// When no error marker is assigned, the status has no visible effect.
			if (!(_errorNotification == null))
			{
				if (recordStatus == "failed")
				{
					_errorNotification.SetActive(value: true);
				}
				else
				{
					_errorNotification.SetActive(value: false);
				}
			}
		}
	}
}
