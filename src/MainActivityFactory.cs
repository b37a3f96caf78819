/*
 * Drives three pieces of the main screen that react to notifications and Unity lifecycle calls.
 * MainActivityFactory builds an ordered, level-dependent list of activity checkers, evaluates them
 * at once, and re-evaluates or answers state and position queries when notifications arrive.
 * MainBottomView wires the bottom-bar buttons and polls once per second to show the red dot and
 * the double-cash timer or multiplier. It also shows or hides buttons and the story and map
 * markers on lock and story notifications. MainTopStars lights the current map's star slots,
 * counts added stars, and on a reward-view notice flies star copies into the next slots before a
 * delayed refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Jalsarix;

/// <summary>
/// Each subclass method extends the base: AddNotify appends its ids and HandleNoti lets the base
/// run first.
/// </summary>
public class MainActivityFactory : BaseActivityFactory
{
    /// <summary>
    /// The base data is initialised before any checker is added, and checkers are appended in the
    /// order shown.
    /// </summary>
    protected override void InitActivityData()
    {
        base.InitActivityData();

        // The event level adds a leaderboard checker, and adds the Xmas offer checker only when
        // the active event's title matches the literal exactly and case-sensitively.
        if (LevelManager.Instance.CurrentLevelId == LevelId.level_event)
        {
            _ActivityCheckers.Add(new LeaderboardChecker());

            var EventModel = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentActiveEventModel;
            // There may be no active event model, so it is null-checked before its title is read.
            if (EventModel != null && EventModel.Title == "Christmas Festival")
            {
                _ActivityCheckers.Add(new XmasOfferChecker());
            }
        }
        else if (LevelManager.Instance.CurrentLevelId == LevelId.level_persistence)
        {
            // The persistence level adds TaskChecker before SlotChecker, while every other
            // non-event level adds them the other way round.
            _ActivityCheckers.Add(new TaskChecker());
            _ActivityCheckers.Add(new SlotChecker());
        }
        else
        {
            _ActivityCheckers.Add(new SlotChecker());
            _ActivityCheckers.Add(new TaskChecker());
        }
        // These checkers are appended for every level, after the level-specific ones.
        _ActivityCheckers.Add(new FreeBonusChecker());
        _ActivityCheckers.Add(new SpeedUpChecker());
        _ActivityCheckers.Add(new CashExpressChecker());
        _ActivityCheckers.Add(new DailyOfferChecker());
        _ActivityCheckers.Add(new QuestChecker());
        _ActivityCheckers.Add(new ReturnChecker());
        _ActivityCheckers.Add(new SkipChecker());

        // The first state check runs only after the list is complete, so it covers every checker
        // added above.
        CheckActivityState();
        //最低10秒一次
        nextUpdateTime = 10;
    }

    /// <summary>
    /// The raw ids 15, 50 and 93 sit alongside the named ids, and the filled list goes through
    /// base.AddNotify, which returns it.
    /// </summary>
    protected override List<uint> AddNotify()
    {
        notifyList.Add(NotificationDefine.UPDATE_ACTIVITY);
        notifyList.Add(15u);
        notifyList.Add(NotificationDefine.NOTI_GUIDE_MAIN_COMPLETE);
        notifyList.Add(NotificationDefine.SLOT_FREE_BONUS_COMPLETE);
        notifyList.Add(50u);
        notifyList.Add(NotificationDefine.NOTI_CHANGE_MAINVIEW_ACTIVITY_STATE);
        notifyList.Add(NotificationDefine.NOTI_GET_MAINVIEW_ACTIVITY_STATE);
        notifyList.Add(NotificationDefine.NOTI_BACK_INDEX);
        notifyList.Add(93u);
        return base.AddNotify();
    }
    /// <summary>
    /// The base handles the notification before this switch runs.
    /// </summary>
    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);
        switch (notification.name)
        {
            case NotificationDefine.UPDATE_ACTIVITY:
            {
                CheckActivityState();                
                break;
            }
            case 93:
            case NotificationDefine.NOTI_GUIDE_MAIN_COMPLETE:
            {
                CheckActivityState();
                break;
            }
            case NotificationDefine.SLOT_FREE_BONUS_COMPLETE:
            {
                // Free bonus completion turns that activity off directly, with no full state
                // check.
                DisableActivity(ActivityType.FreeBonus);
                break;
            }
            // Here param[0] is unboxed as an int product id, so a non-int payload would throw.
            // State is re-checked first, and only the two named products send a removal notice
            // afterwards.
            case 50:
            {
                int productId = (int)notification.param[0];
                CheckActivityState();
                if (productId == (int)PurchaseProductId.SNEAKY_OFFER)
                {
                    Jalsarix.NotificationManager.Instance.SendNotification(NotificationDefine.REMOVE_SNEAKYOFFER);
                }
                else if(productId == (int)PurchaseProductId.CHRISTMAS_CAKE)
                {
                    Jalsarix.NotificationManager.Instance.SendNotification(NotificationDefine.REMOVE_XMASOFFER);
                }
                break;
            }
            case NotificationDefine.NOTI_CHANGE_MAINVIEW_ACTIVITY_STATE:
            {
                // The reply carries the requested type together with its current IsActive result,
                // so listeners can match answer to query.
                ActivityType actType = (ActivityType)notification.param[0];
                bool active = IsActive(actType);
                Jalsarix.NotificationManager.Instance.SendNotification(NotificationDefine.NOTI_CHANGED_MAINVIEW_ACTIVITY_STATE, actType, active);
                break;
            }
            case NotificationDefine.NOTI_GET_MAINVIEW_ACTIVITY_STATE:
            {
                // Answers a position query for the requested activity type with its Vector3
                // position.
                ActivityType actType = (ActivityType)notification.param[0];
                Vector3 pos = GetActivityPos(actType);
                Jalsarix.NotificationManager.Instance.SendNotification(NotificationDefine.NOTI_GOT_MAINVIEW_ACTIVITY_STATE, actType, pos);
                break;
            }
            case NotificationDefine.NOTI_BACK_INDEX:
            {
                CheckActivityState();
                break;
            }
        }
    }

}

/// <summary>
/// 主界面底部菜单按钮组
/// 包括 菜单按钮 商店按钮和地图按钮
/// </summary>
public class MainBottomView : Jalsarix.PinItemViewBase
{
    #region 序列化成员
    /// <summary>
    /// 菜单按钮
    /// </summary>
    [UnityEngine.SerializeField]
    GameObject _MenuBtn;
    /// <summary>
    /// 视频按钮
    /// </summary>
    [UnityEngine.SerializeField]
    GameObject _VideoBtn;
    /// <summary>
    /// 商店按钮
    /// </summary>
    [UnityEngine.SerializeField]
    GameObject _ShopBtn;
    /// <summary>
    /// 红点
    /// </summary>
    [UnityEngine.SerializeField]
    GameObject _RedDot;
    /// <summary>
    /// 地图按钮
    /// </summary>
    [UnityEngine.SerializeField]
    GameObject _MapBtn;
    /// <summary>
    /// 返回按钮
    /// </summary>
    [UnityEngine.SerializeField]
    GameObject _ReturnBtn;
    /// <summary>
    /// 镀金按钮
    /// </summary>
    [UnityEngine.SerializeField]
    GameObject _GildBtn;
    /// <summary>
    /// 双倍持续时间文字
    /// </summary>
    [UnityEngine.SerializeField]
    UILabel _DoubleCashTime;

    /// <summary>
    /// 流光效果组件
    /// </summary>
    [UnityEngine.SerializeField]
    EffectFlowLightForTex _FlowController;

    /// <summary>
    /// 无Boost状态下的图标
    /// </summary>
    [UnityEngine.SerializeField]
    UISprite _NoBoostIcon;
    /// <summary>
    /// Tv动画状态标识
    /// </summary>
    [UnityEngine.SerializeField]
    Animator _TvAnimator;

    /// <summary>
    /// Tv位置
    /// </summary>
    [UnityEngine.SerializeField]
    Vector3 _TvOriginPosition;

    /// <summary>
    /// Tv对象
    /// </summary>
    [UnityEngine.SerializeField]
    GameObject _Tv;

    [UnityEngine.SerializeField]
    GameObject _MapNew;
    [UnityEngine.SerializeField]
    GameObject _StoryNew;

    [UnityEngine.SerializeField]
    UILabel MenuLabel;

    [UnityEngine.SerializeField]
    GameObject _FullBattery;
    [UnityEngine.SerializeField]
    GameObject _EmptyBattery;
    [UnityEngine.SerializeField]
    BatteryController _BatteryController;
    #endregion

    /// <summary>
    /// Cached from _VideoBtn in OnItemStart; UpdateMenuView swaps its sprite name between the boost
    /// and no-boost images.
    /// </summary>
    UISprite _VideoSprite;
    RedDotController redDotController;
    /// <summary>
    /// Starts false to match _RedDot.SetActive(false) in OnItemStart; UpdateMenuView flips it only
    /// when the controller's answer differs, so the dot is set only on change.
    /// </summary>
    bool isShowRedDot = false; //初始显示需要更新

    /// <summary>
    /// Tracks whether the video, shop and map buttons are shown; it starts true, so an initial
    /// unlocked notice changes nothing.
    /// </summary>
    bool videoShopShowState = true;

    protected override void OnItemDestroy()
    {

    }

    /// <summary>
    /// Update refreshes only when at least UPDATE_MENU_INTERVAL seconds have passed. For example,
    /// last 2.3 and now 3.4 gives 1.1, which triggers a refresh and stores 3.4.
    /// </summary>
    private float lastUpdateTime;
    const float UPDATE_MENU_INTERVAL = 1f;

    protected override List<uint> AddNotify()
    {
        notifyList.Add(NotificationDefine.POULTRY_FARMING_LOCK_STATE_CHANGED);

        notifyList.Add(93u);
        notifyList.Add(50u);

        notifyList.Add(NotificationDefine.NOTI_ACTION_GUIDE);

        notifyList.Add(15u);

        notifyList.Add(NotificationDefine.NOTI_UPDATE_MAPORDER);

        notifyList.Add(Jalsarix.NotificationId.NotifId_0_StoryFrontPage_NewStory);

        return base.AddNotify();
    }
    /// <summary>
    /// Unlike the factory, this switch runs before base.HandleNoti.
    /// </summary>
    protected override void HandleNoti(Notification notification)
    {
        switch (notification.name)
        {
            case NotificationDefine.POULTRY_FARMING_LOCK_STATE_CHANGED:
                // The payload is unboxed as a bool, so it must be sent as one.
                bool locked = (bool)notification.param[0];
                OnPoultryFarmingLockStateChanged(locked);
                break;
            case 93:
                RefreshMapNewActive();
                break;
            case 50:
                // For id 50 this view reads param[0] as a guide id; only duckToStreet refreshes
                // the markers and tries the story view.
                int guidanceId = (int)notification.param[0];
                if (guidanceId == (int)GuideEnum.duckToStreet)
                {
                    RefreshMapNewActive();
                    NewStoryUtil.TryShowNewStoryView();
                }
                break;
            case NotificationDefine.NOTI_ACTION_GUIDE:
                int guideId = (int)notification.param[0];
                if (guideId == GuideIdDefine.TRIGGER_STORY_ID)
                {
                    NewStoryUtil.TryShowNewStoryView();
                }
                break;
            case 15:
                RefreshMapNewActive();
                break;
            case Jalsarix.NotificationId.NotifId_0_StoryFrontPage_NewStory:
                RefreshMapNewActive();
                NewStoryUtil.TryShowNewStoryView();
                break;
            // These three ids share a plain marker refresh.
            case NotificationDefine.NOTI_DEBUG_CHANGE_LEVEL:
            case NotificationDefine.NOTI_UPDATE_MAPORDER:
            case NotificationDefine.NOTI_DEBUG_SETOPTION_CHANGE:
                RefreshMapNewActive();
                break;
        }
        base.HandleNoti(notification);
    }

    private void Update()
    {
        if (Time.time - lastUpdateTime >= UPDATE_MENU_INTERVAL)
        {
            lastUpdateTime = Time.time;
            UpdateMenuView();
        }
    }

    /// <summary>
    /// Handlers are assigned rather than added, so any earlier onClick on these buttons is
    /// replaced. The immediate UpdateMenuView and RefreshMapNewActive calls show correct state
    /// without waiting for the first one-second tick.
    /// </summary>
    protected override void OnItemStart()
    {
        _VideoSprite = _VideoBtn.GetComponent<UISprite>();
        UIEventListener.Get(_MenuBtn).onClick = OnClickMenuBtn;
        UIEventListener.Get(_VideoBtn).onClick = OnClickVideoBtn;
        UIEventListener.Get(_ShopBtn).onClick = OnClickShopBtn;
        UIEventListener.Get(_MapBtn).onClick = OnClickMapBtn;
        UIEventListener.Get(_ReturnBtn).onClick = OnClickReturnBtn;
        UIEventListener.Get(_GildBtn).onClick = OnClickGildBtn;
        _RedDot.SetActive(false);
        redDotController = new RedDotController();
        UpdateMenuView();
        RefreshMapNewActive();

        ApplyThemeColor();
    }

    /// <summary>
    /// 设置底部菜单文字颜色
    /// </summary>
    private void ApplyThemeColor()
    {
        // The event map colour takes precedence. If neither map type has a decoration model, the
        // label keeps its serialized colour.
        if (LevelManager.Instance.isEventMap &&
            Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentEventDecorationModel != null)
        {
            MenuLabel.color = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentEventDecorationModel.bottom_menu_textcolor;
        }
        else if (LevelManager.Instance.isPersistenceMap &&
                Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceDecorationModel != null)
        {
            MenuLabel.color = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceDecorationModel.bottom_menu_textcolor;
        }
    }

    /// <summary>
    /// 点击了商店按钮
    /// </summary>
    private void OnClickShopBtn(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        ShopUtil.ShowShopView(ShopType.COIN_PACKAGE);
    }

    /// <summary>
    /// 点击了地图按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickMapBtn(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        Singleton<EventLogger>.Instance.LogEventTotal("click_maps", "action", "click");
        GameUIUtils.OnShowWindow(WindowID.WindowID_AdventureView);
    }

    /// <summary>
    /// 点击了返回按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickReturnBtn(GameObject go)
    {
        // The click does nothing unless the current level is a map level, and unlike the other
        // buttons it plays no sound.
        if (LevelManager.Instance.IsMapLevel)
        {
            LevelManager.Instance.SwitchLevel(LevelId.level_1);
        }
    }

    /// <summary>
    /// 点击了镀金按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickGildBtn(GameObject go)
    {
        // Toggles gild mode directly, with no click sound.
        InstanceManager.Instance.GildManager.ToggleProductGildMode();
    }

    /// <summary>
    /// 点击了视频按钮
    /// </summary>
    private void OnClickVideoBtn(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnShowWindow(WindowID.WindowID_DoubleCash);
    }

    /// <summary>
    /// 点击了菜单按钮
    /// </summary>
    private void OnClickMenuBtn(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnShowWindow(WindowID.WindowID_MainViewMenu);
    }

    /// <summary>
    /// 更新菜单显示界面
    /// </summary>
    private void UpdateMenuView()
    {
        // The controller is null until OnItemStart runs, so the red-dot check is skipped before
        // then.
        if (redDotController != null && isShowRedDot != redDotController.IsMenuShowRedDot())
        {
            isShowRedDot = !isShowRedDot;
            _RedDot.SetActive(isShowRedDot);
        }
        //双倍广告
        int time = InstanceManager.Instance.BonusManager.Double_Cash_TimeLength;
        // A positive remaining time means double cash is running, so the timer and a filled
        // battery are shown instead of the offer.
        if (time > 0)
        {
            _VideoSprite.spriteName = "Double_Button2";
            _FlowController.gameObject.SetActive(false);

            // The animator flag is set only while its object is active.
            if (_TvAnimator.gameObject.activeSelf)
                _TvAnimator.SetBool("active", false);
            // The Tv goes back to its serialized origin position and unit scale whenever the boost
            // is running.
            _Tv.transform.localPosition = _TvOriginPosition;
            //重置　
            _Tv.transform.localScale = Vector3.one;

            _NoBoostIcon.gameObject.SetActive(false);
            _DoubleCashTime.text = TimeUtils.GetTimeFormat(time);

            _FullBattery.SetActive(true);
            _EmptyBattery.SetActive(false);
            // Multiplying by 1f forces float division; for example, 900 over 3600 gives 0.25
            // rather than integer 0.
            _BatteryController.SetPercent(time * 1f / GameConst.Doubel_Cash_Left_Time);
        }
        else
        {
            _VideoSprite.spriteName = "Home_Double_Button1";
            _FlowController.gameObject.SetActive(true);
            if (_TvAnimator.gameObject.activeSelf)
                _TvAnimator.SetBool("active", true);
            _NoBoostIcon.gameObject.SetActive(true);
            int multipo = InstanceManager.Instance.BonusManager.Doubel_Cash_Bonus_Times;
            // Multipliers above 2 are formatted into the label, so 3 gives "3倍收益"; 2 or less shows
            // the fixed double text.
            if (multipo > 2)
                _DoubleCashTime.text = string.Format("{0}倍收益", multipo);
            else
                _DoubleCashTime.text = "双倍收益";

            _FullBattery.SetActive(false);
            _EmptyBattery.SetActive(true);
        }
    }

    /// <summary>
    /// 禽类养殖系统解锁状态改变
    /// 底部菜单要更新
    /// </summary>
    private void OnPoultryFarmingLockStateChanged(bool locked)
    {
        // If the bottom bar is not flagged locked, the buttons are shown whatever the payload
        // says. The method then returns without touching videoShopShowState or the markers.
        if (!Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.BottomLocked)
        {
            ChangeLockState(true);
            return;
        }

        // Acts only when the wanted shown state (!locked) differs from the stored one. Unlocking
        // also clears BottomLocked, and locking leaves that flag as it is.
        if (videoShopShowState != !locked)
        {
            videoShopShowState = !locked;
            if (videoShopShowState)
            {
                Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.BottomLocked = false;
            }
            ChangeLockState(videoShopShowState);
        }
        RefreshMapNewActive();
    }

    private void ChangeLockState(bool show)
    {
        _VideoBtn.SetActive(show);
        _ShopBtn.SetActive(show);
        _MapBtn.SetActive(show);
    }

    private void RefreshMapNewActive()
    {
        // A result other than -1 means some map can be guide-unlocked, which lights the story
        // marker.
        bool UnPlayStory = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.IsAnyMapCanGuideUnlock() != -1;
        if (_StoryNew != null)
            _StoryNew.SetActive(UnPlayStory);
        // The map marker needs no pending story, a begun event activity and a non-event map, so
        // the two markers are never on together.
        if (_MapNew != null)
            _MapNew.SetActive(!UnPlayStory
                && Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.BeginEventActiv
                && !LevelManager.Instance.isEventMap);
    }

}

/// <summary>
/// 主界面顶部地图星星
/// </summary>
public class MainTopStars : PinItemViewBase
{
    [SerializeField]
    GameObject StarsRoot;

    [SerializeField]
    GameObject FlyStar;

    [SerializeField]
    Material GreyMat;

    /// <summary>
    /// Built lazily in RefreshStars from StarsRoot's children; each star's first child is its
    /// effect transform.
    /// </summary>
    UISprite[] stars;
    Transform[] starsEffect;

    //算上这次达到的星级
    private int curOwnStarNum;
    /// <summary>
    /// Accumulates counts from NOTI_MAP_LEVEL_ADDED and is reset by PlayMapStarUpAnim and
    /// DelayForceRefreshStars.
    /// </summary>
    private int flyStarNum;

    int targetMapLevel;

    /// <summary>
    /// Seconds DelayForceRefreshStars waits before re-reading the level.
    /// </summary>
    private float delayRefreshTime = 3;
    /// <summary>
    /// Set when a level change arrives while a popup is open, so the star animation waits for the
    /// next celebrate notice with no popup.
    /// </summary>
    bool delayShowLevelUpAnim = false;
    List<GameObject> tempFlyStars;
    protected override void OnItemStart()
    {
        RefreshStars();
    }

    protected override void OnItemDestroy()
    {

    }

    /// <summary>
    /// Returns notifyList directly instead of going through base.AddNotify.
    /// </summary>
    protected override List<uint> AddNotify()
    {
        notifyList.Add(NotificationDefine.HAS_UNPLAY_TASKCELEBRATE);
        notifyList.Add(NotificationDefine.NOTI_MAP_LEVEL_CHANGED);
        notifyList.Add(NotificationDefine.NOTI_MAP_LEVEL_ADDED);

        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        switch (notification.name)
        {
            case NotificationDefine.HAS_UNPLAY_TASKCELEBRATE:
                if (notification.param != null && notification.param.Length > 0)
                {
                    // With a pending animation, the notice only plays it when no popup is open;
                    // otherwise the flag stays set and nothing else happens.
                    if (delayShowLevelUpAnim)
                    {
                        if (!GameUIUtils.IsHasPopUpWindow())
                        {
                            delayShowLevelUpAnim = false;
                            PlayMapStarUpAnim();
                        }
                    }
                    else
                    {
                        var id = (WindowID)notification.param[0];
                        // Only the task reward window starts the fly, using flyStarNum copies from
                        // curOwnStarNum upward, plus the delayed refresh.
                        if (id == WindowID.WindowID_TaskRewardView)
                        {
                            StartCoroutine(FlyMapStars(flyStarNum));

                            //延迟刷新一次 主要因为更新星级动画会晚播几秒
                            StartCoroutine(DelayForceRefreshStars());
                        }
                    }
                }
                break;
            case NotificationDefine.NOTI_MAP_LEVEL_CHANGED:

                if (notification.param != null && notification.param.Length > 0)
                {
                    int mapid = (int)notification.param[0];
                    int targetLevel = (int)notification.param[1];
                    // Changes to other maps are ignored.
                    if (mapid == LevelManager.Instance.CurrentMapID)
                    {
                        if (GameUIUtils.IsHasPopUpWindow())
                        {
                            delayShowLevelUpAnim = true;
                        }
                        else
                        {
                            PlayMapStarUpAnim();
                        }
                    }
                }
                break;
            case NotificationDefine.NOTI_MAP_LEVEL_ADDED:
                if (notification.param != null && notification.param.Length > 0)
                {
                    int count = (int)notification.param[0];
                    // Counts add up across notices until a reset.
                    flyStarNum += count;
                }
                break;
        }
    }

    void RefreshStars()
    {
        // The whole object is hidden on the event level or when map levels are switched off, and
        // the method returns before counts change.
        bool showStars = Singleton<SwitchersManager>.Instance.CanMapLevelApply()
            && !(LevelManager.Instance.CurrentLevelId == LevelId.level_event);
        if (!showStars)
        {
            gameObject.SetActive(false);
            return;
        }
        if (!gameObject.activeSelf) gameObject.SetActive(true);

        int count = GameConst.MAX_MAP_LEVEL;

        // Arrays are rebuilt when the size differs, which needs StarsRoot to have at least
        // MAX_MAP_LEVEL children, each with a child of its own.
        if (stars == null || stars.Length != count)
        {
            stars = new UISprite[GameConst.MAX_MAP_LEVEL];
            starsEffect = new Transform[GameConst.MAX_MAP_LEVEL];
            for (int i = 0; i < count; i++)
            {
                stars[i] = StarsRoot.transform.GetChild(i).GetComponent<UISprite>();
                starsEffect[i] = stars[i].transform.GetChild(0);
            }
        }

        int level = Singleton<CrossDataManager>.Instance.MapLevel(LevelManager.Instance.CurrentMapID);

        // The first `level` stars get the default material and the rest are grey. With 5 slots and
        // level 2, indices 0 and 1 are lit and 2 to 4 are grey.
        for (int i = 0; i < count; i++)
        {
            if (i < level)
                stars[i].material = null;
            else
                stars[i].material = GreyMat;
        }

        // Both counters match the stored level after a refresh, so a later animation starts from
        // the lit count.
        curOwnStarNum = level;
        targetMapLevel = level;
    }

    //延迟刷新星星
    IEnumerator DelayForceRefreshStars()
    {
        // Waits, then refreshes and clears flags; after one more second it removes the fly copies
        // and hides the effects.
        yield return new WaitForSeconds(delayRefreshTime);
        RefreshStars();
        delayShowLevelUpAnim = false;
        flyStarNum = 0;
        yield return new WaitForSeconds(1);
        //清楚临时漂浮星星
        DestroyFlyStars();
        DisableStarEffect();
    }

    /// <summary>
    /// Shows the reward view only for a gain. For example, 2 lit and a stored level of 4 passes
    /// number 2; curOwnStarNum stays unchanged until RefreshStars.
    /// </summary>
    void PlayMapStarUpAnim()
    {
        flyStarNum = 0;
        targetMapLevel = Singleton<CrossDataManager>.Instance.MapLevel(LevelManager.Instance.CurrentMapID);

        if (targetMapLevel > curOwnStarNum)
        {
            TaskRewardView.ShowTaskRewardView(new TaskRewardNumModel { type = TaskRewardType.Star, number = targetMapLevel - curOwnStarNum });
        }
    }

    /// <summary>
    /// Spawns one copy per frame aimed at slot curOwnStarNum + i; with 2 lit and num 2 these are
    /// slots 2 and 3. Out-of-range slots are skipped.
    /// </summary>
    IEnumerator FlyMapStars(int num)
    {
        if (FlyStar != null)
        {
            for (int i = 0; i < num; i++)
            {
                var targetTrans = GetStar(curOwnStarNum + i);
                if (targetTrans == null)
                {
                    continue;
                }

                // The clone starts at FlyStar's position under the same parent and is tracked for
                // later destruction.
                var fly = GameObject.Instantiate(FlyStar, FlyStar.transform.position, Quaternion.identity, FlyStar.transform.parent);

                if (tempFlyStars == null) tempFlyStars = new List<GameObject>();

                tempFlyStars.Add(fly);
                var tween = fly.GetComponent<TweenTransform>();
                int index = curOwnStarNum + i;
                if (tween != null)
                {
                    // The tween runs from the clone's own transform to the target star, and the
                    // star's effect is turned on 0.6 seconds later.
                    tween.from = fly.transform;
                    tween.to = targetTrans;
                    fly.SetActive(true);
                    StartCoroutine(DelayPlayStarEffect(index, 0.6f));
                }
                yield return null;
            }
        }
        yield return null;
    }

    void DestroyFlyStars()
    {
        // Entries are destroyed but left in the list; Unity's null comparison skips the already
        // destroyed ones on a later call.
        if (tempFlyStars != null && tempFlyStars.Count > 0)
        {
            for (int i = 0; i < tempFlyStars.Count; i++)
            {
                if (tempFlyStars[i] != null)
                {
                    GameObject.DestroyImmediate(tempFlyStars[i]);
                }
            }
        }
    }

    void DisableStarEffect()
    {
        if (starsEffect != null
            && starsEffect.Length > 0)
        {
            for (int i = 0; i < starsEffect.Length; i++)
            {
                starsEffect[i].gameObject.SetActive(false);
            }
        }
    }

    IEnumerator DelayPlayStarEffect(int index, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // The index is bounds-checked because effects are scheduled for computed slots.
        if (starsEffect != null
           && index >= 0
           && index < starsEffect.Length)
        {
            starsEffect[index].gameObject.SetActive(true);
        }
    }

    Transform GetStar(int index)
    {
        // Returns null outside the array, which FlyMapStars treats as a slot to skip.
        if (stars != null
            && index >= 0
            && index < stars.Length)
        {
            return stars[index].transform;
        }
        return null;
    }
}
