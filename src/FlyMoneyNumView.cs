/*
 * Shows a floating "+ amount" label for a money gain. Notification 109 supplies a BigNumber and a
 * start position, and the text goes into both labels. After 0.3 seconds the content moves to
 * DefaultMoveTarget while fading, and the window closes itself when the alpha tween finishes.
 */
using UnityEngine;
using System.Collections;
using Jalsarix;

public class FlyMoneyNumView : PinWindowBase {

    [SerializeField]
    private Transform Content;
    [SerializeField]
    private TweenPosition ContentMoveTween;
    [SerializeField]
    private TweenAlpha ContentTweenAlpha;
    [SerializeField]
    private UILabel NumLabel;
    [SerializeField]
    private UILabel NumOutLineLabel;
    [SerializeField]
    private Transform DefaultMoveTarget;

    private const string NumContentStringFormat = "+  {0}";

    protected override void InitWindow (BaseWindowContextData baseWindowContextData)
    {
        // Closing is tied to the alpha tween, not the move tween.
        ContentTweenAlpha.onFinished.Add(new EventDelegate(OnTweenFinished));
    }

    protected override void OnDestroyWindow ()
    {
    }

    private void OnTweenFinished()
    {
        GameUIUtils.OnCloseWindow(WindowID.WindowID_FlyMoneyNumView, true);
    }

    protected override System.Collections.Generic.List<uint> AddNotify ()
    {
        notifyList.Add(109u);
        return base.AddNotify ();
    }

    protected override void HandleNoti (Notification notification)
    {
        base.HandleNoti (notification);
        
        if (notification.name == 109u 
            && notification.param != null
            && notification.param.Length > 0)
        {
            var num = notification.param[0] as BigNumber;
            var srcPos = (Vector3)notification.param[1];
            Reset(num);

            // The content jumps to the source right away; only the destination and playback wait
            // for the delay.
            Content.localPosition = srcPos;
            ContentMoveTween.from = srcPos;
            StartCoroutine(DelaySetMoveTween());
        }
    }

    void Reset(BigNumber num)
    {
        // Both the label and its outline copy get the same text: the format's plus sign and two
        // spaces, then the formatted number.
        var NumString = string.Format(NumContentStringFormat, num.Get3DecimalsNum(false, false));

        NumLabel.text = NumString;
        NumOutLineLabel.text = NumString;
    }

    IEnumerator DelaySetMoveTween()
    {
        yield return new WaitForSeconds(0.3f);
        ContentMoveTween.to = DefaultMoveTarget.localPosition;
        // Rewinding before playing makes the move restart from the new from value.
        ContentMoveTween.ResetToBeginning();
        ContentMoveTween.PlayForward();
        ContentTweenAlpha.PlayForward();
    }
}
