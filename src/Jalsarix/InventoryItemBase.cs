/*
 * Lifecycle base for item views. In Awake it localizes every child UILabel, inactive ones
 * included, and registers HandleNoti for each id that subclasses add in their AddNotify override.
 * Start swaps sprite atlases for map levels, runs OnItemStart and then marks the item as
 * initialized. OnDestroy unregisters the same ids before calling OnItemDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic.Localization;

namespace Jalsarix
{
    //背包一项的ItemViewBase
    public abstract class InventoryItemBase : MonoBehaviour
    {
        private bool init = false;
        /// <summary>
        /// True only after Start has finished OnItemStart.
        /// </summary>
        protected bool isInit
        {
            get { return init; }
        }

        /// <summary>
        /// Registration in Awake and removal in OnDestroy both walk this list.
        /// </summary>
        protected List<uint> notifyList = new List<uint>();
        //--------------------------生命周期
        protected virtual void Awake()
        {
            this.ApplyLocalization();
            this.RegisterNotify();
        }

        protected virtual void Start()
        {
            ApplyEventAtlas();
            this.OnItemStart();
            this.init = true;
        }

        protected virtual void OnDestroy()
        {
            this.RemoveNotify();
            this.OnItemDestroy();
        }

        private void ApplyEventAtlas()
        {
            // On map levels, the LevelAtlas, IconAtlas and Leaderboard atlases under this
            // transform are passed to TransformUtils with the event bundle's replacements, before
            // OnItemStart runs.
            if (global::MonoSingleton<LevelManager>.Instance.IsMapLevel)
            {
                TransformUtils.RecursiveChangeUISpriteAtlas(transform, "LevelAtlas", global::Singleton<AssetBundleManager>.Instance.EventBundleModel.LevelAtlas);
                TransformUtils.RecursiveChangeUISpriteAtlas(transform, "IconAtlas", global::Singleton<AssetBundleManager>.Instance.EventBundleModel.IconAtlas);
                TransformUtils.RecursiveChangeUISpriteAtlas(transform, "Leaderboard", global::Singleton<AssetBundleManager>.Instance.EventBundleModel.LeaderboardAtlas);
            }
        }

        //--------------------抽象方法
        protected abstract void OnItemDestroy();
        protected abstract void OnItemStart();

        #region --------------------消息观察者通知
        protected virtual List<uint> AddNotify()
        {
            return this.notifyList;
        }

        private void RegisterNotify()
        {
            // Overrides append their ids and call base; the returned value is ignored and
            // notifyList itself is iterated.
            this.AddNotify();
            foreach (var noti in this.notifyList)
            {
                NotificationManager.Instance.RegisterListener(noti, this.HandleNoti);
            }
        }

        private void RemoveNotify()
        {
            foreach (var noti in this.notifyList)
            {
                NotificationManager.Instance.RemoveListener(noti, this.HandleNoti);
            }
        }

        protected virtual void HandleNoti(Notification notification)
        {

        }
        #endregion


        #region --------------------国际化
        private void ApplyLocalization()
        {
            List<UILabel> labels = new List<UILabel>();
            this.GetComponentsInChildren<UILabel>(true, labels);
            if (labels.Count > 0)
            {
                for (int i = 0; i < labels.Count; ++i)
                {
                    LocalizationUtil.ApplyLocalization(labels[i]);
                }
            }
        }
        #endregion
    }
}
