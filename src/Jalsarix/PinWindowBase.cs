/*
 * Base for UI windows. On awake it gathers the window's child objects into a dictionary and adds a
 * full-screen adapter to the "Mask" child. Each ShowWindow swaps sprite atlases on map levels.
 * Only the first ShowWindow runs the subclass's InitWindow, registers notification listeners and
 * adds the animation controller, after which Update starts forwarding to WindowUpdate. Hiding and
 * destroying both go through QuitAnimation. It plays the quit animation when a "WindowAnima" child
 * exists, then CloseWindow either hides the window or destroys it. Destroying also removes the
 * listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Stopwatch = System.Diagnostics.Stopwatch;
using ThirdParty.TweenAnim;

namespace Jalsarix
{
    public abstract class PinWindowBase : UIWindowBase
    {
        [SerializeField]
        protected WindowID _WindowID;
        [SerializeField]
        protected UIWindowType _WindowType;

        /// <summary>
        /// Set true at the end of the first ShowWindow and never reset here. Every later show
        /// therefore skips the one-time setup.
        /// </summary>
        bool isInitDone = false;

        /// <summary>
        /// Filled in InitWindowCoreData; AddAdapter and PrepareEnterAnimation look up the MASK and
        /// WINDOW_ANIMATION keys in it.
        /// </summary>
        protected Dictionary<string, GameObject> allObjects;

        GameObject _Mask;

        const string WINDOW_ANIMATION = "WindowAnima";
        const string MASK = "Mask";

        WindowAnimController _windowAnimController;
        /// <summary>
        /// Stays null when there is no WINDOW_ANIMATION entry, and QuitAnimation then closes at
        /// once.
        /// </summary>
        GameObject _animTarget;

        /// <summary>
        /// Called once, the first time the window is shown
        /// </summary>
        protected abstract void InitWindow(BaseWindowContextData baseWindowContextData);

        /// <summary>
        /// Called after the window has been destroyed
        /// </summary>
        protected abstract void OnDestroyWindow();

        public WindowID WindowID
        {
            get
            {
                return _WindowID;
            }
        }

        protected override void SetWindowId()
        {
            ID = _WindowID;
        }

        /// <summary>
        /// Overridable, called everyframe in Update()
        /// </summary>
        protected virtual void WindowUpdate()
        {

        }

        /// <summary>
        /// InitWindowCoreData must run before AddAdapter, because AddAdapter reads allObjects and
        /// would fail on a null dictionary.
        /// </summary>
        public override void InitWindowOnAwake()
        {
            base.InitWindowCoreData();
            InitWindowCoreData();
            AddAdapter();
        }

        public override void ShowWindow(BaseWindowContextData baseWindowContextData)
        {
            // The context data is not passed to the base; only InitWindow receives it, and only on
            // the first show.
            base.ShowWindow(null);

            // Runs on every show, before the first-show check below.
            ApplyEventAtlas();

            // On later shows the context argument goes unused.
            if (isInitDone)
                return;

            // InitWindow runs before RegisterNotify, so a subclass can fill notifyList there and
            // have those types registered.
            InitWindow(baseWindowContextData);
            RegisterNotify();
            PrepareEnterAnimation();
            // Set last, so Update doesn't call WindowUpdate until setup is complete.
            isInitDone = true;
        }

        void ApplyEventAtlas()
        {
            // Outside map levels the window keeps its default atlases. On map levels each atlas
            // name is paired with the matching event-bundle atlas across this window's hierarchy.
            if (LevelManager.Instance.IsMapLevel)
            {
                TransformUtils.RecursiveChangeUISpriteAtlas(transform, "LevelAtlas", AssetBundleManager.Instance.EventBundleModel.LevelAtlas);
                TransformUtils.RecursiveChangeUISpriteAtlas(transform, "IconAtlas", AssetBundleManager.Instance.EventBundleModel.IconAtlas);
                TransformUtils.RecursiveChangeUISpriteAtlas(transform, "Leaderboard", AssetBundleManager.Instance.EventBundleModel.LeaderboardAtlas);
            }
        }

        /// <summary>
        /// Update is called once per frame
        /// no need Update() to call parent Update()
        /// </summary>
        [Obsolete("Please use WindowUpdate() instead")]
        protected void Update()
        {
            // Before the first ShowWindow finishes, frames pass without calling WindowUpdate.
            if (isInitDone) 
            {
                WindowUpdate();
            }
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            // Copies the inspector's type into the base window data; allObjects is rebuilt on each
            // call.
            windowData.windowType = _WindowType;
            allObjects = GameUIUtils.CollectAllGameObjects(this.gameObject);
        }

        void AddAdapter()
        {
            // Windows without a MASK entry get no adapter. An existing AndroidFullScreen is kept
            // rather than added twice.
            if (allObjects.ContainsKey(MASK))
            {
                _Mask = allObjects[MASK];
                AndroidFullScreen fullScreen = _Mask.GetComponent<AndroidFullScreen>();
                if (fullScreen == null)
                {
                    _Mask.AddComponent<AndroidFullScreen>();
                }
            }
        }

        /// <summary>
        /// Both destroy types destroy the window and then call OnDestroyWindow. HideWindow only
        /// hides it, leaves its listeners registered and then runs the hide's callback.
        /// </summary>
        private void CloseWindow(CloseWindowType closeType, Action action = null)
        {
            switch (closeType)
            {
                case CloseWindowType.CloseWindow:
                case CloseWindowType.CloseWindowNoAnim:
                    // The base destroy runs first and OnDestroyWindow after it. The action
                    // argument is used only by the hide case.
                    base.DestroyWindow();
                    OnDestroyWindow();
                    break;
                case CloseWindowType.HideWindow:
                    base.HideWindow(action);
                    break;
            }
        }


        /// <summary>
        /// Hides the window.
        /// @ use DestroyWindow() to destroy a window
        /// use this function to play the close animation
        /// </summary>
        public override void HideWindow(Action action = null)
        {
            QuitAnimation(CloseWindowType.HideWindow, action);
        }


        /// <summary>
        /// Destroies the window
        /// after the close animation has ended
        /// </summary>
        public override void DestroyWindow()
        {
            // Listeners are removed straight away, so notifications that arrive during the quit
            // animation are no longer handled.
            RemoveNotify();
            QuitAnimation(CloseWindowType.CloseWindow);
        }

        public override void DestroyWindow(bool showCloseAnim)
        {
            RemoveNotify();
            // With false, QuitAnimation gets CloseWindowNoAnim, which it never animates.
            QuitAnimation((showCloseAnim ? CloseWindowType.CloseWindow : CloseWindowType.CloseWindowNoAnim));
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        protected List<uint> notifyList = new List<uint>();
        /// <summary>
        /// RegisterNotify ignores this return value and reads notifyList directly, so overrides
        /// must add to notifyList rather than return another list.
        /// </summary>
        protected virtual List<uint> AddNotify()
        {
            return notifyList;
        }

        /// <summary>
        /// 参数注册通知
        /// </summary>
        void RegisterNotify()
        {
            // Called only on the first show, so each type in notifyList is registered once per
            // window through this path.
            AddNotify();
            foreach (uint type in notifyList)
            {
                NotificationManager.Instance.RegisterListener(type, HandleNoti);
            }
        }

        /// <summary>
        /// 移除所有注册
        /// </summary>
        void RemoveNotify()
        {
            // Removal walks the same notifyList, so it undoes what RegisterNotify added only while
            // the list is unchanged.
            foreach (uint type in notifyList)
            {
                NotificationManager.Instance.RemoveListener(type, HandleNoti);
            }
        }

        /// <summary>
        /// 统一处理消息
        /// </summary>
        /// <param name="notification">Notification.</param>
        protected virtual void HandleNoti(Notification notification)
        {

        }

        /// <summary>
        /// Virtual function to customize action after enter animation end
        /// </summary>
        protected virtual void OnEnterAnimationEnd()
        {
        }

        /// <summary>
        /// Prepare enter animation
        /// </summary>
        void PrepareEnterAnimation()
        {
            // Leaves _animTarget null when the entry is missing.
            allObjects.TryGetValue(WINDOW_ANIMATION, out _animTarget);
            // The controller is added once, since this runs only on the first show.
            _windowAnimController = gameObject.AddComponent<WindowAnimController>();
            _windowAnimController._WindowAnimation = _animTarget;
            _windowAnimController.OnEnterAnimationEnd = new EventDelegate.Callback(OnEnterAnimationEnd);
        }

        void QuitAnimation(CloseWindowType closeType, Action action = null)
        {
            // Example: DestroyWindow(false), or any close with no anim target, calls CloseWindow
            // at once. Otherwise CloseWindow is deferred until the controller's quit animation
            // calls back.
            if (_animTarget != null && closeType != CloseWindowType.CloseWindowNoAnim)
            {
                _windowAnimController.QuitAnimation(() => CloseWindow(closeType, action));
            }
            else
            {
                CloseWindow(closeType, action);
            }
        }
    }

    public class UIResourceDefine
    {
        /// <summary>
        /// Keys are WindowID values cast to int. A duplicate key here throws when the type is first
        /// used. Values don't always repeat the enum name: WindowID_NumberFlyView maps to
        /// "FlyMoneyNumView".
        /// </summary>
        public static Dictionary<int, string> windowPrefabPath = new Dictionary<int, string> {
            {(int)WindowID.WindowID_MainView, "MainView"},
            {(int)WindowID.WindowID_OfflineView, "OfflineView"},
            {(int)WindowID.WindowID_BottomMenuView, "BottomMenuView"},
            {(int)WindowID.WindowID_ManagerView, "ManagerView"},
            {(int)WindowID.WindowID_AngelView, "AngelView"},
            {(int)WindowID.WindowID_ProductUpgradeView, "ProuctUpgradeView"},
            {(int)WindowID.WindowID_UnlocksView, "UnlocksView"},
            {(int)WindowID.WindowID_UnlocksSingleView, "UnlocksSingleView"},
            {(int)WindowID.WindowID_DoubleCash, "DoubleCash"},
            {(int)WindowID.WindowID_IncomeBoostView, "IncomeBoostView"},
            {(int)WindowID.WindowID_ShopView, "ShopView"},
            {(int)WindowID.WindowID_OptionView, "OptionsView"},
            {(int)WindowID.WindowID_SlotView, "SlotView"},
            {(int)WindowID.WindowID_ManyMoneyView, "ManyMoneyView"},
            {(int)WindowID.WindowID_CashExpressView, "CashExpressView"},
            {(int)WindowID.WindowID_CashParticalView, "CashParticalView"},
            {(int)WindowID.WindowID_SpeedUpView, "SpeedUpView"},
            {(int)WindowID.WindowID_FreeBonusView, "FreeBonusView"},
            {(int)WindowID.WindowID_SpecialDealView, "SpecialDealView"},
            {(int)WindowID.WindowID_AdLoadingView, "AdLoadingView"},
            {(int)WindowID.WindowID_MapView, "MapView"},
            {(int)WindowID.WindowID_RateUs,"RateUs"},
            {(int)WindowID.WindowID_AngelClaimDialog,"AngelClaimDialog"},
            {(int)WindowID.WindowID_AdClaimDialog,"AdClaimDialog"},
            {(int)WindowID.WindowID_AngelCostRemindDialog, "AngelCostRemindDialog"},
            {(int)WindowID.WindowID_IncomeBoostSuccView, "IncomeBoostSuccView"},
            {(int)WindowID.WindowID_GuideView, "GuideView"},
            {(int)WindowID.WindowID_AngelResetAnimView, "AngelResetAnimView"},
            {(int)WindowID.WindowID_ChallengeView, "ChallengeView"},
            {(int)WindowID.WindowID_LeaderboardView,"LeaderboardView"},
            {(int)WindowID.WindowID_TierRewardPreview, "TierRewardPreview"},
            {(int)WindowID.WindowID_ReNameView, "ReNameView"},
            {(int)WindowID.WindowID_CareerView, "CareerView"},
            {(int)WindowID.WindowID_NewStoryView, "NewStoryView"},
            {(int)WindowID.WindowID_TiersRewardsView,"TierRewardsView"},
            {(int)WindowID.WindowID_FreeBonusAnimView, "FreeBonusAnimView"},
            {(int)WindowID.WindowID_TaskRewardView, "TaskRewardView"},
            {(int)WindowID.WindowID_NumberFlyView, "FlyMoneyNumView"},
            {(int)WindowID.WindowID_GildExchangeView, "GildExchangeView"},
            {(int)WindowID.WindowID_EventGildDialog, "EventGildDialog"},
            {(int)WindowID.WindowID_DebugView, "DebugView"},
            {(int)WindowID.WindowID_GiftBoxRewardView, "GiftBoxRewardView"},
            {(int)WindowID.WindowID_StatView, "StatView"},
            {(int)WindowID.WindowID_BuyEquipmentView, "BuyEquipmentView"},
            {(int)WindowID.WindowID_EquipmentDetailView, "EquipmentDetailView"},
            {(int)WindowID.WindowID_BuySuitSeriesView, "BuySuitSeriesView"},
            {(int)WindowID.WindowID_AdventureView, "AdventureView"},
            {(int)WindowID.WindowID_MailsView, "MailsView"},
            {(int)WindowID.WindowID_SpecialDealView_Old, "SpecialDealView_Old"},
            {(int)WindowID.WindowID_GoldCostRemindDialog, "GoldCostRemindDialog"},
            {(int)WindowID.WindowID_XmasOfferView, "XmasOfferView"},
            {(int)WindowID.WindowID_SuitSeriesPreView, "SuitSeriesPreView"},
			{(int)WindowID.WindowID_FeedbackView, "FeedbackView"},
            {(int)WindowID.WindowID_AngelNotEnoughtView, "AngelNotEnoughtView"},
            {(int)WindowID.WindowID_ExplorerView, "ExplorerView"},
            {(int)WindowID.WindowID_ExplorerGame, "ExplorerGame"},

      };
        /// <summary>
        /// The table is static, so no instance is needed to read it.
        /// </summary>
        public UIResourceDefine()
        {
        }
    }
}
