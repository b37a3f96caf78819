/*
 * Hosts the tasks and daily-login panels as two tabs and holds back rewards earned while open
 * until it closes. InitWindow creates both panels under Content, takes the starting tab from the
 * context param (Tasks when there is none) and forces a first SwitchPanel. Notifications add to
 * the diamond, skip item, cash express and guild totals, switch tabs, or refresh the login red
 * point. OnDestroyWindow then fires one display or notification for each total that is not zero.
 * SwitchPanel keeps the button sprites, panel visibility and red point matched to curChallengeTab.
 */
using System.Collections.Generic;
using Jalsarix;
using UnityEngine;

public class ChallengesView : PinWindowBase
{
    [SerializeField] private GameObject closeBtn;
    [SerializeField] private UITexture background;

    [SerializeField] private GameObject TaskView;
    [SerializeField] private GameObject LoginView;

    [SerializeField] private GameObject Content;

    [SerializeField] private UISprite TasksBtnSprite;
    [SerializeField] private UISprite DialyLoginBtnSprite;

    [SerializeField] private GameObject TasksBtn;
    [SerializeField] private GameObject DialyLoginBtn;

    [SerializeField] private Transform LoginRewardPoint;
    
    private const string SelectMenuSpriteName = "Leaderboard_Btn1";
    private const string NoSelectMenuSpriteName = "Leaderboard_Btn2";
    
    /// <summary>
    /// InitWindow overwrites this value before the first SwitchPanel.
    /// </summary>
    private ChallengeTab curChallengeTab = ChallengeTab.DialyLogin;

    private GameObject TaskPanelView;
    private GameObject DialyLoginPanelView;
    /// <summary>
    /// Running totals reported through notifications; each is presented once, in OnDestroyWindow.
    /// </summary>
    private int showDiamondNumber;
    private int cashExpressNumber;
    private int skipItemNumber;
    private int guildNumber;

    protected override void OnDestroyWindow()
    {
        if (showDiamondNumber != 0)
        {
            // For example, three UpdateShowDiamondNumber notifications of 10 each show 30 diamonds
            // with particles.
            Singleton<ManyMoneyManager>.Instance.ShowDiamondWithParticleNum(showDiamondNumber, showDiamondNumber);
        }
        
        if (cashExpressNumber != 0)
        {
            // This is sent with the raw id 90u rather than a NotifyTypes name, so listeners must
            // register that value.
            NotificationManager.Instance.SendNotification(90u, cashExpressNumber);
        }

        if (skipItemNumber != 0)
        {
            NotificationManager.Instance.SendNotification(NotificationName.ACTIVITY_SKIP_CLICKED, skipItemNumber);
        }

        // On the event level the guild total is not shown at all.
        if (guildNumber != 0 && MonoSingleton<LevelManager>.Instance.CurrentLevelId != LevelId.level_event)
        {
            Singleton<ManyMoneyManager>.Instance.ShowProfit(guildNumber, ManyMoneyMoveType.MoveToExchangeView);
        }
    }


    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        if(MonoSingleton<LevelManager>.Instance.IsMapLevel)
        {
            // Map levels use the event bundle's background material.
            background.material = Singleton<AssetBundleManager>.Instance.EventBundleModel.EventBackground;
        }

        UIEventListener.Get(closeBtn).onClick = OnClickClose;

        UIEventListener.Get(TasksBtn).onClick = OnClickTasksBtn;
        UIEventListener.Get(DialyLoginBtn).onClick = OnDialyLoginBtn;

        // Both panels are created once here, and afterwards SwitchPanel only toggles their
        // SetActive state.
        TaskPanelView = NGUITools.AddChild(Content, TaskView);
        DialyLoginPanelView = NGUITools.AddChild(Content, LoginView);

        WindowContextData_Params data = baseWindowContextData as WindowContextData_Params;
        curChallengeTab = ChallengeTab.Tasks;
        if (null != data)
        {
            // The param must hold a ChallengeTab value.
            curChallengeTab = (ChallengeTab) data.param;
        }

        // force is needed because curChallengeTab already equals the chosen tab, which would
        // otherwise make SwitchPanel return early.
        SwitchPanel(curChallengeTab, true);
        RefreshLoginRewardRedPoint();
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(_WindowID);
    }

    private void OnClickTasksBtn(GameObject go)
    {
        if (curChallengeTab == ChallengeTab.Tasks) //相同的菜单点击： 无响应
            return;

        SoundManager.Instance.playButtonClip();
        SwitchPanel(ChallengeTab.Tasks);


    }

    private void OnDialyLoginBtn(GameObject go)
    {
        if (curChallengeTab == ChallengeTab.DialyLogin) //相同的菜单点击： 无响应
            return;
        
        SoundManager.Instance.playButtonClip();
        SwitchPanel(ChallengeTab.DialyLogin);

    }

    private void SwitchPanel(ChallengeTab tab, bool force = false)
    {
        // A SwitchTab notification naming the tab already shown is ignored.
        if (curChallengeTab == tab && !force)
            return;

        curChallengeTab = tab;

        if (tab == ChallengeTab.DialyLogin)
        {
            // Opening the login tab while a reward is available marks the login red point as
            // shown.
            if (Singleton<LoginRewardManager>.Instance.IsTodayCanReceived())
            {
                Singleton<LoginRewardManager>.Instance.HasShowLoginRewardRedPoint = true;
            }
            // The gift box new-tip label is hidden on the login tab and shown again on the tasks
            // tab.
            NotificationManager.Instance.SendNotification(NotifyTypes.HideGiftBoxNewTipLabel);
        }
        else
        {
            NotificationManager.Instance.SendNotification(NotifyTypes.ShowGiftBoxNewTipLabel);
            Singleton<InstanceManager>.Instance.GiftBoxManager.UpdateGiftNotifyState();
        }
        
        RefreshMenuBtnSprite(curChallengeTab);
                
        TaskPanelView.SetActive(curChallengeTab == ChallengeTab.Tasks);
        DialyLoginPanelView.SetActive(curChallengeTab == ChallengeTab.DialyLogin);
        RefreshLoginRewardRedPoint();
    }

//菜单按钮状态管理
    private void RefreshMenuBtnSprite(ChallengeTab selectMenu)
    {
        if (null != TasksBtnSprite)
        {
            TasksBtnSprite.spriteName = selectMenu == ChallengeTab.Tasks ? SelectMenuSpriteName : NoSelectMenuSpriteName;
        }

        if (null != DialyLoginBtnSprite)
        {
            DialyLoginBtnSprite.spriteName = selectMenu == ChallengeTab.DialyLogin ? SelectMenuSpriteName : NoSelectMenuSpriteName;
        }

    }


    protected override List<uint> AddNotify()
    {
        notifyList.Add(NotifyTypes.UpdateShowDiamondNumber);
        notifyList.Add(NotifyTypes.UpdateSkipItemNumber);
        notifyList.Add(NotifyTypes.UpdateCashExpressNumber);
        notifyList.Add(NotifyTypes.UpdateGuildNumber);
        notifyList.Add(NotifyTypes.SwitchTab);
        notifyList.Add(NotifyTypes.ClearChallengeTaskRedPoint);
        notifyList.Add(NotifyTypes.UpdateChallengeTaskRedPoint);
        return base.AddNotify();
    }

    protected override void HandleNoti(Notification notification)
    {
        int num = 0;
        switch (notification.name)
        {
            case NotifyTypes.UpdateShowDiamondNumber:
                // Each update notification carries an int that is added to its total, so repeated
                // reports accumulate.
                num = (int) notification.param[0];
                showDiamondNumber += num;
                break;
            case NotifyTypes.UpdateSkipItemNumber:
                num = (int) notification.param[0];
                skipItemNumber += num;
                break;
            case NotifyTypes.UpdateCashExpressNumber:
                num = (int) notification.param[0];
                cashExpressNumber += num;
                break;
            case NotifyTypes.UpdateGuildNumber:
                num = (int) notification.param[0];
                guildNumber += num;
                break;
            case NotifyTypes.SwitchTab:
                var tab = (ChallengeTab) notification.param[0];
                SwitchPanel(tab);
                break;
            // Both update and clear only re-query LoginRewardManager; neither sets the red point
            // directly.
            case NotifyTypes.UpdateChallengeTaskRedPoint:
            case NotifyTypes.ClearChallengeTaskRedPoint:
                RefreshLoginRewardRedPoint();
                break;
            default:
                break;
        }
    }

    private void RefreshLoginRewardRedPoint()
    {
        if (null != LoginRewardPoint)
        {
            // The red point shows only when today's reward is available and the login tab is not
            // the one showing.
            LoginRewardPoint.gameObject.SetActive(Singleton<LoginRewardManager>.Instance.IsTodayCanReceived() && curChallengeTab != ChallengeTab.DialyLogin);
        }
    }

}
