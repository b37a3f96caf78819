/*
 * Drives a progress bar made of a fill sprite and a "current/max" label, and can step it toward a
 * target over several frames. It also pulses an icon when a notification reports box progress in
 * the task view. SetRange and SetProgress jump straight to a value, while SetValueAnim only sets a
 * target. Update then moves curValue by changeSpeed each frame until it reaches that target.
 * OnChangeValueFinished fires after each jump and again when an animated change lands on its
 * target.
 */
using System;
using View.Feature.GiftBox;
using Jalsarix;
using UnityEngine;

public class GiftBoxProgess : MonoBehaviour
{

    private TweenScale _iconScaleTween;
    private UISprite _FillImage;
    private UILabel _ProgressLabel;
    private float progress;
    private int maxValue = 1;
    private int curValue = 0;
    public int changeSpeed = 2;
    private int toValue;
    private bool isAdd;
    private bool isChanging;
    public System.Action OnChangeValueFinished;
    /// <summary>
    /// Awake finds its parts by child order: 0 is the fill, 1 is the icon tween, 2 is the label.
    /// The listener registered here is removed in OnDestroy.
    /// </summary>
    void Awake()
    {
        _FillImage = transform.GetChild(0).GetComponent<UISprite>();
        _ProgressLabel = transform.GetChild(2).GetComponent<UILabel>();
        _iconScaleTween = transform.GetChild(1).GetComponent<TweenScale>();
        _iconScaleTween.onFinished.Add(new EventDelegate(OnIconScaleFinished));

        RegisterNotify();
    }

    private void OnDestroy()
    {
        NotificationManager.Instance.RemoveListener(Notify.BoxProfressIconScale, OnBoxProfressIconScale);
    }
    /// <summary>
    /// 后台任务数据变化，通知界面改变
    /// </summary> 
    void RegisterNotify()
    {
        NotificationManager.Instance.RegisterListener(Notify.BoxProfressIconScale, OnBoxProfressIconScale);
    }

    private void OnBoxProfressIconScale(Notification notific)
    {
        if (notific.name==Notify.BoxProfressIconScale)
        {
            ProgressType  type = (ProgressType)notific.param[0];
            // Only the task view's box progress pulses the icon; other progress types are ignored.
            if (type==ProgressType.BoxProgressInTaskView)
            {
                if (_iconScaleTween)
                {
                    _iconScaleTween.enabled = true;
                    _iconScaleTween.PlayForward();
                }
            }
        }
    }

    /// <summary>
    /// Disabling the tween after each play leaves it ready to be enabled and replayed by the next
    /// notification.
    /// </summary>
    private void OnIconScaleFinished()
    {
        _iconScaleTween.enabled = false;
    }


    /// <summary>
    /// Setting a value directly cancels any running animation and still invokes
    /// OnChangeValueFinished, even when nothing was animating.
    /// </summary>
    public void SetRange(int max, int progress = 0)
    {
        this.maxValue = max;
        this.curValue = progress;
        StopAnim();
    }

    public void SetProgress(int progress)
    {
        this.curValue = progress;
        StopAnim();
    }

    /// <summary>
    /// The direction is fixed from curValue at call time. A target equal to the current value sets
    /// isAdd false, and Update stops at its first check.
    /// </summary>
    public void SetValueAnim(int value)
    {
        toValue = value;
        if (curValue < value)
        {
            isAdd = true;
        }
        else
        {
            isAdd = false;
        }
        isChanging = true;
    }
    void StopAnim()
    {
        isChanging = false;
        if (OnChangeValueFinished != null)
        {
            OnChangeValueFinished();
        }
        UpdateProgress();
    }

    private void UpdateProgress()
    {
        // The fill is clamped but the label is not, so curValue 5 with max 4 fills fully and reads
        // "5/4". Example: 3 of 4 gives fill 0.75 and "3/4".
        progress = Mathf.Clamp01(curValue * 1.0f / maxValue);
        _FillImage.fillAmount = progress;
        _ProgressLabel.text = string.Format("{0}/{1}", curValue, maxValue);
    }


    /// <summary>
    /// The step is per frame, not per second, so the animation speed follows the frame rate. The
    /// callback fires on the frame the target is reached, and the next frame clears isChanging.
    /// </summary>
    private void Update()
    {
        if (!isChanging || curValue == toValue)
        {
            isChanging = false;
            return;
        }
        if (isAdd)
        {
            curValue += changeSpeed;
        }
        else
        {
            curValue -= changeSpeed;
        }
        // Clamps overshoot either way, e.g. adding with curValue 9, speed 2, target 10 stops at 10
        // instead of 11.
        if (isAdd ? curValue >= toValue : curValue <= toValue)
        {
            curValue = toValue;
        }
        UpdateProgress();
        if (curValue == toValue)
        {
            if (OnChangeValueFinished != null)
            {
                OnChangeValueFinished();
            }
        }
    }

}
