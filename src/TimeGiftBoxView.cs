/*
 * Shows the timed gift box in the task view. Once a second it re-checks the box state against the
 * stored next-open time and redraws. With no view model the state becomes ReachLimit. An Idle box
 * turns to Achieve once current UTC seconds reach the open time, and an Achieve box goes back to
 * Idle if now falls before it. The idle view shows the remaining time, and claiming passes to the
 * gift box manager.
 */
using Logic.Localization;
using UnityEngine;

public class TimeGiftBoxView : BaseGiftBox
{
    private const float UpdateInterval = 1f;
    private float nextUpdate = 0;

    [SerializeField] UILabel _TimeLabel;
    [SerializeField] UILabel _ChestName;

    protected override GiftBoxViewModel GetViewModel()
    {
        return mGiftBoxManager.TimeGiftBoxViewModel;
    }

    protected override void UpdateViewState(ref GiftBoxState state)
    {
        if (GetViewModel() == null)
        {
            state = GiftBoxState.ReachLimit;
        }
        else
        {
            long nextTime = GetViewModel().savemodel.currentOpenValue;
            long nowTime = Jalsarix.TimeUtils.RealCurrentUTCSeconds();
            // The gift box notify is sent only on the Idle to Achieve change, not on every
            // one-second check while the box stays claimable.
            if (nowTime >= nextTime && state == GiftBoxState.Idle)
            {
                state = GiftBoxState.Achieve;
                mGiftBoxManager.SendGiftboxNotify(GiftType.Time);
            }
            else if (nowTime < nextTime && state == GiftBoxState.Achieve)
            {
                state = GiftBoxState.Idle;
            }
        }
    }

    protected override void OnGiftBoxItemStart()
    {
    }

    void Update()
    {
        // Keeps the leftover time instead of resetting to zero, so 1.02 seconds leaves 0.02 and
        // the checks stay close to one per second.
        nextUpdate += Time.deltaTime;
        if (nextUpdate >= UpdateInterval)
        {
            nextUpdate -= UpdateInterval;
            UpdateViewState(ref _CurState);
            LoadViewWithState();
        }
    }

    protected override string EmptyDescription()
    {
        return LocalizationManager.Instance.GetLocalizationValue("TaskView/Scroll View/Grid/a/Giftbox_Time/empty_label:342");
    }

    protected override string GiftBoxSpriteName()
    {
        return "Task_Daily";
    }

    protected override void LoadIdleView()
    {
        base.LoadIdleView();
        _ChestName.text = LocalizationManager.Instance.GetLocalizationValue("TaskView/Scroll View/Grid/a/Giftbox_Time/satte_progress/chest_label:344");
        // Remaining time is the next-open UTC second minus now; an open time 90 seconds ahead
        // formats 90 seconds.
        _TimeLabel.text = Jalsarix.TimeUtils.GetTimeFormat(GetViewModel().savemodel.currentOpenValue - Jalsarix.TimeUtils.RealCurrentUTCSeconds());
    }

    protected override void ClaimGiftBox()
    {
        mGiftBoxManager.ClaimTimeGiftBoxReward();
        
    }
}
