/*
 * Shows the player's gild count on a HUD item, and opens the gild exchange window when tapped.
 * Five notifications drive it. UpdateGild rewrites the label through a coroutine, either at once
 * or after a 3-second delay. Gild reward and consume events control the icon tween and the
 * animated ChangeNumber label. Guide and table-switch events set a pause flag that blocks
 * UpdateGild refreshes. curOwnGildNumer caches the count last read from the gild manager and is
 * what decides whether the next refresh is delayed.
 */
using Jalsarix;
using UnityEngine;

public class GildDisplayView : PinItemViewBase
{

    private UILabel _GildNumber;

    [SerializeField]
    private TweenScale GildIconTween;

    [SerializeField]
    private ChangeNumber GildNUmLabelChangeNumber;


    /// <summary>
    /// Cached count, re-read from the gild manager at every refresh, reward or consume, so it
    /// tracks the last value this view saw.
    /// </summary>
    private int curOwnGildNumer;
    const float SYNCHRONIZE_DIAMONDDELAY_TIME = 3.0f;

    /// <summary>
    /// Set when a table switch to ChallengeView is enabled, and cleared only when the guide reaches
    /// step GuideOnclickGildBar. While set, UpdateGild is ignored.
    /// </summary>
    private bool isGildAddAnimPause = false;

 

    protected override void OnItemDestroy()
    {
        
    }

    protected override void OnItemStart()
    {
        // Takes the label from child index 2. The first refresh is forced, so the count appears
        // without the 3-second delay.
        _GildNumber = transform.GetChild(2).GetComponent<UILabel>();
        UpdateGildNumber(true);


        UIEventListener.Get(this.gameObject).onClick = OnClickDisplay;
    }

    protected override System.Collections.Generic.List<uint> AddNotify()
    {
        notifyList.Add(Notify.UpdateGild);
        notifyList.Add(Notify.OnCoinReward);
        notifyList.Add(Notify.OnCoinConsume);
        notifyList.Add(Notify.HandleGildGuide);
        notifyList.Add(Notify.NotifyEnableTableSwitch);

        // Adds to the inherited notifyList before the base call returns it, so these entries end
        // up in the returned list.
        return base.AddNotify();
    }

    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);
        switch (notification.name)
        {
            case Notify.UpdateGild:
                if (!isGildAddAnimPause)
                {
                    // Forced when the cached count is at least the manager's count, so an
                    // unchanged or smaller count shows at once. An increase, say from 10 to 12,
                    // waits 3 seconds.
                    UpdateGildNumber(curOwnGildNumer >= Singleton<InstanceManager>.Instance.GildManager.CurrentGildNumber);
                }
                break;
            case Notify.OnCoinReward:
                ManyMoneyType type = (ManyMoneyType)notification.param[0];
                if (type == ManyMoneyType.Gild)
                {
                    // A gild reward stops the icon tween and resets its scale to one, then jumps
                    // the label straight to the new count.
                    ResetTweenScale(GildIconTween, false);
                    curOwnGildNumer = Singleton<InstanceManager>.Instance.GildManager.CurrentGildNumber;
                    GildNUmLabelChangeNumber.ChangeToNummmediately(curOwnGildNumer);
                }
                break;
            //Mgild数量发生变化的动画
            case Notify.OnCoinConsume:
                ManyMoneyType moneyType = (ManyMoneyType)notification.param[0];
                ManyMoneyMoveType moveType = (ManyMoneyMoveType)notification.param[3];
                if (moneyType == ManyMoneyType.Gild)
                {
                    // A gild spend enables the icon tween and animates the label toward the new
                    // count, unlike the instant jump used for rewards.
                    ResetTweenScale(GildIconTween, true);
                    curOwnGildNumer = Singleton<InstanceManager>.Instance.GildManager.CurrentGildNumber;
                    GildNUmLabelChangeNumber.ChangeToNum(curOwnGildNumer, null, true);

                }
                break;
            case Notify.HandleGildGuide:
                int step = (int)notification.param[0];
                if (step ==(int)GuideBatchID.GuideOnclickGildBar)
                {
                    isGildAddAnimPause = false;
                }
                break;
            case Notify.NotifyEnableTableSwitch:
                // Only a single-parameter notification is read as a window id; anything else is
                // ignored.
                if (notification.param != null && notification.param.Length == 1)
                {
                    WindowID windowID = (WindowID)notification.param[0];
                    if (windowID == WindowID.WindowID_ChallengeView)
                    {
                        isGildAddAnimPause = true;
                    }
                }
                break;

        }
    }

    Coroutine Coroutine;
    void UpdateGildNumber(bool force = false)
    {

        curOwnGildNumer = Singleton<InstanceManager>.Instance.GildManager.CurrentGildNumber;

        // Only one refresh coroutine is kept. A new request cancels the pending one, so the most
        // recent delay wins.
        if (Coroutine != null)
        {
            StopCoroutine(this.Coroutine);
        }
        Coroutine = StartCoroutine(this.DelaySynchronizeGild(force?0:SYNCHRONIZE_DIAMONDDELAY_TIME));

    }

    private System.Collections.IEnumerator DelaySynchronizeGild(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // The count is read again after the wait, so the label shows the value at the end of the
        // delay, not at the request.
        curOwnGildNumer = Singleton<InstanceManager>.Instance.GildManager.CurrentGildNumber;
        if (_GildNumber != null)
            _GildNumber.text = curOwnGildNumer.ToString();
    }

    private void OnClickDisplay(GameObject go)
    {
        if (!GameUIUtils.IsShowWindow(WindowID.WindowID_GildExchangeView))
        {
            Singleton<SoundManager>.Instance.playButtonClip();
            GameUIUtils.OnShowWindow(WindowID.WindowID_GildExchangeView, null);
        }
    }

    /// <summary>
    /// Acts only when the enabled state actually changes. Disabling also snaps the scale back to
    /// Vector3.one, so a stopped pulse never leaves the icon enlarged.
    /// </summary>
    private void ResetTweenScale(TweenScale tween, bool enable)
    {
        if(null == tween)
        {
            return;
        }

        if (tween.enabled != enable)
        {
            if (!enable)
            {
                tween.value = Vector3.one;
            }
            tween.enabled = enable;
        }
    }

}
