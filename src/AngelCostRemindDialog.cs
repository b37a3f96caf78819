/*
 * Asks the player to confirm an upgrade that costs angels, showing the cost and the share of
 * claimed angels it represents. InitWindow fills both labels from WindowContextData_AngelCost,
 * places the angel icons with separate offsets for English, stores the upgrade id and type, and
 * shows the gold or normal angel art according to HasGoldAngel. Confirm broadcasts an angel or
 * ship upgrade notification chosen by the stored type and then closes; cancel only closes.
 */
using System;
using Logic.Localization;
using Jalsarix;
using UnityEngine;

public class AngelCostRemindDialog : PinWindowBase {
    [SerializeField] private GameObject ConfirmBtn;

    [SerializeField] private GameObject CancelBtn;

    [SerializeField] private GameObject GoldAngelRoot;

    [SerializeField] private GameObject NormalAngelRoot;

    [SerializeField] private UILabel ContentLabel;

    [SerializeField] private UILabel Content1Label;

    [SerializeField] private UISprite AngelIcon;

    [SerializeField] private UITexture GoaldenAngelIcon;

    /// <summary>
    /// Localization keys: CONTENT_FORMAT receives the rounded percentage and CONTENT_1_FORMAT the
    /// cost amount.
    /// </summary>
    private const string CONTENT_FORMAT = "AngelCostRemindDialog/WindowAnima/inner/content_3:12";
    private const string CONTENT_1_FORMAT = "AngelCostRemindDialog/WindowAnima/inner/content_1:11";
    /// <summary>
    /// These defaults stay when the context is not WindowContextData_AngelCost; type 1 selects the
    /// angel branch in OnClickConfirmBtn.
    /// </summary>
    private int id = -1;
    private int type = 1;

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        var data = baseWindowContextData as WindowContextData_AngelCost;
        if(data != null)
        {
            var claimAngel = Singleton<InstanceManager>.Instance.AngelManager.TotalClaimedAngel;
            LocalizationUtil.ApplyLocalizationFormat(Content1Label,CONTENT_1_FORMAT,data.Param.Get3DecimalsNum());
            // The Divide01 result is scaled by 100 and rounded to a whole number, so 0.256 is
            // shown as 26.
            LocalizationUtil.ApplyLocalizationFormat(ContentLabel,CONTENT_FORMAT, Math.Round(data.Param.Divide01(claimAngel)*100));
            // English text needs different icon offsets beside Content1Label; both icons get the
            // same anchors because only one of their roots is visible.
            if (MonoSingleton<LocalizationManager>.Instance.CurLanguage == LanguageEnum.EN)
            {
                AngelIcon.SetAnchor(Content1Label.gameObject,260, 3, -100,-7);
                AngelIcon.rightAnchor.Set(0,344);
                GoaldenAngelIcon.SetAnchor(Content1Label.gameObject,260, 3, -100,-7);
                GoaldenAngelIcon.rightAnchor.Set(0,344);
            }
            else
            {
                AngelIcon.SetAnchor(Content1Label.gameObject,493, -27, -131,17);
                AngelIcon.rightAnchor.Set(0,579);
                GoaldenAngelIcon.SetAnchor(Content1Label.gameObject,493, -27, -131,17);
                GoaldenAngelIcon.rightAnchor.Set(0,579);
            }
            
            id = data.UpgradeId;
            type = data.UpgradeType;
        }
        

        UIEventListener.Get(ConfirmBtn).onClick = OnClickConfirmBtn;
        UIEventListener.Get(CancelBtn).onClick = OnClickCancel;

        // Exactly one of the two roots is active at a time.
        var isGoldAngel = Jalsarix.Singleton<LevelDataManager>.Instance.HasGoldAngel;
        GoldAngelRoot.SetActive(isGoldAngel);
        NormalAngelRoot.SetActive(!isGoldAngel);
    }

    private void OnClickCancel(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(_WindowID);
    }

    void OnClickConfirmBtn(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        
        // Type 1 sends OnAngelUpgradeConfirm followed by OnAngelUpgradeConfirmAfter, and type 2
        // sends OnShipUpgradeConfirm; any other type sends nothing, but the window still closes.
        if (type == 1)
        {
            NotificationManager.Instance.SendNotification(NotifyTypes.OnAngelUpgradeConfirm, id);
            NotificationManager.Instance.SendNotification(NotifyTypes.OnAngelUpgradeConfirmAfter);
        }
        else if (type == 2)
        {
            NotificationManager.Instance.SendNotification(NotifyTypes.OnShipUpgradeConfirm, id);
        }
        GameUIUtils.OnCloseWindow(_WindowID);
    }

    protected override void OnDestroyWindow()
    {
        
    }
}
