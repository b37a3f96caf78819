/*
 * Abstract UI item base that localizes every child UILabel, inactive ones included, on Awake. On
 * Start it swaps sprite atlases to the event bundle's atlases on map levels, runs OnItemStart,
 * subscribes HandleNoti to the ids in notifyList, and only then sets isInit. On destroy it
 * unsubscribes before OnItemDestroy runs.
 */
using Logic.Localization;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsarix
{
	public abstract class PinItemViewBase : MonoBehaviour
	{
		protected bool isInit
		{
			get
			{
				// True only after every step of Start has run, so subclasses can tell whether the
				// item has fully started.
				return this.init;
			}
		}

		protected virtual void Awake()
		{
			this.ApplyLocalization();
		}

		protected virtual void Start()
		{
			this.ApplyEventAtlas();
			this.OnItemStart();
			// Subscribing after OnItemStart means no notification reaches HandleNoti while the
			// subclass is still starting up.
			this.RegisterNotify();
			this.init = true;
		}

		protected virtual void OnDestroy()
		{
			this.RemoveNotify();
			this.OnItemDestroy();
		}

		private void ApplyEventAtlas()
		{
			// Outside map levels the prefab's own atlases are kept.
			if (global::MonoSingleton<LevelManager>.Instance.IsMapLevel)
			{
				TransformUtils.RecursiveChangeUISpriteAtlas(base.transform, "LevelAtlas", global::Singleton<AssetBundleManager>.Instance.EventBundleModel.LevelAtlas);
				TransformUtils.RecursiveChangeUISpriteAtlas(base.transform, "IconAtlas", global::Singleton<AssetBundleManager>.Instance.EventBundleModel.IconAtlas);
				TransformUtils.RecursiveChangeUISpriteAtlas(base.transform, "Leaderboard", global::Singleton<AssetBundleManager>.Instance.EventBundleModel.LeaderboardAtlas);
			}
		}

		protected abstract void OnItemDestroy();

		protected abstract void OnItemStart();

		/// <summary>
		/// Overrides add their ids to notifyList; RegisterNotify does not use the return value.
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

		protected void ApplyLocalization()
		{
			List<UILabel> labels = new List<UILabel>();
			base.GetComponentsInChildren<UILabel>(true, labels);
			if (labels.Count > 0)
			{
				for (int i = 0; i < labels.Count; i++)
				{
					LocalizationUtil.ApplyLocalization(labels[i]);
				}
			}
		}

		private bool init;

		protected List<uint> notifyList = new List<uint>();
	}
}
