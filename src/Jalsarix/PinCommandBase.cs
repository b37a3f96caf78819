/*
 * MonoBehaviour base that subscribes HandleNoti on Awake to each notification id in notifyList and
 * unsubscribes the same ids on OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalsarix
{
	public class PinCommandBase : MonoBehaviour
	{
		protected List<uint> notifyList = new List<uint>();

		protected virtual void Awake()
		{
			this.RegisterNotify();
		}

		protected virtual void OnDestroy()
		{
			this.RemoveNotify();
		}

		/// <summary>
		/// Overrides add their ids to notifyList. RegisterNotify ignores the return value and reads
		/// the field.
		/// </summary>
		protected virtual List<uint> AddNotify()
		{
			return this.notifyList;
		}

		private void RegisterNotify()
		{
			this.AddNotify();
			foreach (uint noticeID in this.notifyList)
			{
				NotificationManager.Instance.RegisterListener(noticeID, new NotificationManager.NotificationDelegate(this.HandleNoti));
			}
		}

		private void RemoveNotify()
		{
			foreach (uint noticeID in this.notifyList)
			{
				NotificationManager.Instance.RemoveListener(noticeID, new NotificationManager.NotificationDelegate(this.HandleNoti));
			}
		}

		protected virtual void HandleNoti(Notification notification)
		{
		}
	}
}
