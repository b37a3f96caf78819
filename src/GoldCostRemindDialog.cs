/*
 * Shows the amount from its context data, and each button becomes one call to Answer, which hands
 * the choice to the stored callback and then closes the window.
 */
using Jalsarix;
using UnityEngine;

/// <summary>
/// Asks before a spend of many diamonds (CurrencyManager.MinusUserDiamond). Confirming answers the
/// spend with true, cancelling with false.
/// </summary>
public class GoldCostRemindDialog : PinWindowBase {
    [SerializeField] private GameObject ConfirmBtn;

    [SerializeField] private GameObject CancelBtn;

    [SerializeField] private UILabel ContentLabel;

    private const string CONTENT_FORMAT = "GoldCostRemindDialog/WindowAnima/inner/content:13";

    private WindowContextData_GoldCost data;

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        // Without GoldCost context data the label keeps its layout text, and both buttons only
        // close the window.
        data = baseWindowContextData as WindowContextData_GoldCost;
        if (data != null)
        {
            LocalizationUtil.ApplyLocalizationFormat(ContentLabel, CONTENT_FORMAT, data.amount);
        }

        UIEventListener.Get(ConfirmBtn).onClick = OnClickConfirmBtn;
        UIEventListener.Get(CancelBtn).onClick = OnClickCancel;
    }

    private void OnClickCancel(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        Answer(false);
    }

    private void OnClickConfirmBtn(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        Answer(true);
    }

    private void Answer(bool confirmed)
    {
        // The callback runs before the close call, so it runs while this window is still open.
        if (data != null && data.confirmCallback != null)
        {
            data.confirmCallback(confirmed);
        }
        GameUIUtils.OnCloseWindow(_WindowID);
    }

    protected override void OnDestroyWindow()
    {

    }
}
