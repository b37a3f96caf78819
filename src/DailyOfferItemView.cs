using UnityEngine;
using Jalsarix;

public class DailyOfferItemView : BaseActivityItemView
{
    protected override void OnItemClick(GameObject obj)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        // Source 4 tells the special deal window it was opened from the main view.
        var contextData = new WindowContextData_Params();
        contextData.param = 4;
        ShowWindowData param = new ShowWindowData();
        param.contextData = contextData;
        GameUIUtils.OnShowWindow(GameUIUtils.GetSpecialDealWindowID(), param);
    }
}
