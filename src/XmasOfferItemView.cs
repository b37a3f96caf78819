/*
 * Activity button that opens the special offer window with parameter 4 and counts down the seconds
 * to the next local midnight in its label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Jalsarix;

public class XmasOfferItemView : BaseActivityItemView{
    [SerializeField]
    private UILabel CutDownLabel;

    private double leftTime;

    private WaitForSeconds wait1s = new WaitForSeconds(1);

    protected override void OnItemClick(GameObject obj)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        var contextData = new WindowContextData_Params();
        contextData.param = 4;
        ShowWindowData param = new ShowWindowData();
        param.contextData = contextData;
        Jalsarix.GameUIUtils.OnShowWindow(WindowID.WindowID_XMAS_SPEACIAL,param);
    }

    public override void InitView (ActivityItem item)
    {
        base.InitView (item);
        // Example: at 22:30:00 local time this gives 5400 seconds.
        leftTime = (System.DateTime.Today.AddDays (1) - System.DateTime.Now).TotalSeconds;
        StartCoroutine (CutDown ());
    }
    /// <summary>
    /// Subtracts one per one-second wait, reusing the cached wait object, and stops once the value
    /// drops below zero.
    /// </summary>
    private IEnumerator CutDown(){
        while (leftTime >= 0) {
            CutDownLabel.text = TimeUtils.GetTimeFormat(leftTime);
            yield return wait1s;
            --leftTime;
        }

    }
}
