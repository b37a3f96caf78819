/*
 * Drives the achievement gift box on top of BaseGiftBox. It keeps a local point count,
 * fakeAchievementPoint, seeded from the gift box manager and raised by notification 127. It
 * compares that count with the view model's openReqirement to switch between Idle and Achieve. New
 * points wait in flyBoxAchiemenyNum until notification 66 names the task reward window; then a
 * copy of BoxAchiement is tweened, and when that tween ends the progress bar is set or animated to
 * the local count. Claiming re-reads the count from the manager and resets the bar range.
 */
using UnityEngine;
using UnityEngine.Assertions;
using Logic.Localization;

public class AchiementGiftBoxView : BaseGiftBox
{
    [SerializeField] private GiftBoxProgess _Progress;
    [SerializeField] private UILabel _ChestName;
    [SerializeField] private GameObject BoxAchiement;
    /// <summary>
    /// Points received through notification 127 since the last fly animation; reset to zero as soon
    /// as a flying copy is created.
    /// </summary>
    private int flyBoxAchiemenyNum;
    /// <summary>
    /// Point count used both for state checks and as the progress target; it can run ahead of the
    /// value the bar shows until the fly animation ends.
    /// </summary>
    private int fakeAchievementPoint;

    protected override GiftBoxViewModel GetViewModel()
    {
        return mGiftBoxManager.AchievemntGiftBoxViewModel;
    }

    protected override void InitData()
    {
        base.InitData();
        // Seeded before OnItemStart computes the first state, because UpdateViewState reads this
        // field, not the manager's value.
        fakeAchievementPoint = mGiftBoxManager.AchievementPoint;
        if (GetViewModel() != null)
        {
            _Progress.SetRange(GetViewModel().config.openReqirement, fakeAchievementPoint);
        }
    }

    protected override void UpdateViewState(ref GiftBoxState state)
    {
        // Without a view model there is no requirement to compare against, so the box is shown as
        // having reached its limit.
        if (GetViewModel() == null)
        {
            state = GiftBoxState.ReachLimit;
            return;
        }

        var require = GetViewModel().config.openReqirement;
        var point = fakeAchievementPoint;
        // Only Idle and Achieve turn into each other; Opening, Opened and ReachLimit are left
        // unchanged. Example: openReqirement 100, point 100 and state Idle gives Achieve; point 80
        // and state Achieve gives Idle again.
        if (point >= require && state == GiftBoxState.Idle)
        {
            state = GiftBoxState.Achieve;
        }
        else if (point < require && state == GiftBoxState.Achieve)
        {
            state = GiftBoxState.Idle;
        }
    }

    protected override void OnGiftBoxItemStart()
    {
        if (_Progress != null)
        {
            // Set as the bar's finish callback, so state and layout are recomputed from
            // fakeAchievementPoint when a value change completes.
            _Progress.OnChangeValueFinished = OnProgressValueChangedFinished;
            _Progress.SetProgress(mGiftBoxManager.AchievementPoint);
        }
    }

    private void OnProgressValueChangedFinished()
    {
        UpdateViewState(ref _CurState);
        LoadViewWithState();
    }

    protected override System.Collections.Generic.List<uint> AddNotify ()
    {
        // Entries go into notifyList before the base call, so they are part of the list the base
        // returns.
        notifyList.Add(123u);
        notifyList.Add(127u);
        notifyList.Add(66u);
        return base.AddNotify ();
    }

    protected override void HandleNoti (Notification notification)
    {
        base.HandleNoti (notification);
        if (notification.name == 123u)
            {

            }
        else if (notification.name == 127u)
            {
                // param[0] is the point gain; zero or negative gains are ignored. A gain raises
                // both counters at once, while the bar keeps its old value until the fly
                // animation.
                int param = (int)notification.param[0];
                if (param > 0)
                {
                    flyBoxAchiemenyNum += param;
                    fakeAchievementPoint += param;
                }
            }
            else if (notification.name == 66u)
            {
                WindowID winID = (WindowID)notification.param[0];
                // A copy flies only when the window named is the task reward view, points are
                // pending and the bar is active in the hierarchy; otherwise pending points wait
                // for a later notification 66.
                if (winID == WindowID.WindowID_TaskRewardView  && flyBoxAchiemenyNum > 0 && _Progress.gameObject.activeInHierarchy)
                {
                    // The copy starts at the template's position under the same parent, and its
                    // TweenPosition, if it has one, moves it.
                    var fly = Instantiate(BoxAchiement,BoxAchiement.transform.position,Quaternion.identity,BoxAchiement.transform.parent);
                    fly.SetActive(true);
                    var tweener = fly.GetComponent<TweenPosition>();
                    if (tweener != null)
                    {
                        // Clearing first leaves this delegate as the copy's only finish handler.
                        tweener.onFinished.Clear();
                        tweener.onFinished.Add(new EventDelegate((() =>
                        {
                            if (fly != null)
                            {
                                fly.SetActive(false);
                                Destroy(fly);
                            }

                            NotificationManager.Instance.SendNotification(Jalsarix.Notify.BoxProfressIconScale, ProgressType.BoxProgressInTaskView);

                            // A zero count sets the bar directly; any other count is animated.
                            if (fakeAchievementPoint == 0)
                            {
                                _Progress.SetProgress(0);
                            }
                            else
                            {
                                _Progress.SetValueAnim(fakeAchievementPoint);
                            }
                        })));
                    }

                    // Pending points are cleared whenever a copy is created, whether or not it has
                    // a tweener.
                    flyBoxAchiemenyNum = 0;
                }
            }
    }

    protected override string EmptyDescription()
    {
        return LocalizationManager.Instance.GetLocalizationValue("TaskView/Scroll View/Grid/a/Giftbox_Achievement/empty_label:338");
    }

    protected override string GiftBoxSpriteName()
    {
        return "Task_Tycoon";
    }

    protected override void ClaimGiftBox()
    {
        // Claim happens first; the count and range are then re-read so the following
        // UpdateViewState in OpenGiftBox compares post-claim values.
        mGiftBoxManager.ClaimAchievementGiftBoxReward();
        fakeAchievementPoint = mGiftBoxManager.AchievementPoint;
        if (GetViewModel() != null)
        {
            _Progress.SetRange(GetViewModel().config.openReqirement, fakeAchievementPoint);
        }
    }

    protected override void LoadIdleView()
    {
        base.LoadIdleView();
        // The chest label is written only when the idle layout loads.
        _ChestName.text = LocalizationManager.Instance.GetLocalizationValue("TaskView/Scroll View/Grid/a/Giftbox_Achievement/satte_progress/chest_label:340");
    }

}
