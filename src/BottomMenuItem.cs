/*
 * Drives one button of the bottom menu. The owner passes a BottomMenuType through UpdateItem, and
 * when the item starts, InitView reads that type to choose the red-dot state, icon sprite and
 * localized caption before the click handler is attached. A click plays the button sound, opens
 * the window matching the type and then closes the main menu window. The stored type is the only
 * state the two phases share, so it must be set before OnItemStart runs; otherwise the enum's
 * default value drives both the look and the click.
 */
using UnityEngine;
using Jalsarix;
using Logic.Localization;

public class BottomMenuItem : PinItemViewBase
{
    [SerializeField]
    private UILabel ButtonLabel;
    [SerializeField]
    private UISprite ButtonSprite;
    [SerializeField]
    private GameObject _RedDot;

    /// <summary>
    /// Set only by UpdateItem; both InitView and OnClickItem switch on it.
    /// </summary>
    private BottomMenuType bottomMenuState;
    private RedDotController redDotController;

    protected override void OnItemDestroy()
    {

    }

    protected override void OnItemStart()
    {
        InitView();
        UIEventListener.Get(this.gameObject).onClick = new UIEventListener.VoidDelegate(OnClickItem);
    }

    private void InitView()
    {
        // A new controller is made each time the view is built and is used only for the red-dot
        // queries below.
        redDotController = new RedDotController();
        // Placeholder caption from the enum name; each of the eight cases in the switch below
        // overwrites it with a localized string.
        ButtonLabel.text = bottomMenuState.ToString();

        // Only Managers, Upgrades, Mails and Feedback set the red dot; for every other type it
        // keeps whatever state the prefab had.
        if (bottomMenuState == BottomMenuType.Managers)
        {
            bool isManagerHadNew = redDotController.IsManagerHadNew();
            _RedDot.SetActive(isManagerHadNew);
        }
        else if (bottomMenuState == BottomMenuType.Upgrades)
        {
            // Upgrades shows the dot when either the normal or the angel upgrade check reports
            // something new.
            bool isQuantityOrMultiplierEnoughBuy = redDotController.IsUpgradeHadNew() || redDotController.IsUpgradeAngelHadNew();
            _RedDot.SetActive(isQuantityOrMultiplierEnoughBuy);
        }
        else if (bottomMenuState == BottomMenuType.Mails)
        {
            // Mails always shows the dot, with its alpha tween turned off and its child label
            // holding the number of bonus mails, so 3 pending items show "3".
            _RedDot.SetActive(true);
            _RedDot.GetComponent<TweenAlpha>().enabled = false;
            Transform childLabel = _RedDot.transform.Find("unreadMsgCountLabel");
            childLabel.gameObject.SetActive(true);
            childLabel.GetComponent<UILabel>().text = DataBase.DataManager.RewardMailManager.Instance.BonusFeedItems.Count.ToString();
        }
        else if (bottomMenuState == BottomMenuType.Feedback)
        {
            _RedDot.SetActive(redDotController.IsFeedbackMailHadNew());
        }

        switch (bottomMenuState)
        {
            case BottomMenuType.Mails:
                ButtonSprite.spriteName = "Mails_Icon";
                LocalizationUtil.ApplyLocalization(ButtonLabel, "BottomMenu:991");
                break;
            case BottomMenuType.Managers:
                ButtonSprite.spriteName = "Managers_Icon";
                LocalizationUtil.ApplyLocalization(ButtonLabel, "BottomMenu:992");
                break;
            case BottomMenuType.Upgrades:
                ButtonSprite.spriteName = "Upgrades_Icon";
                LocalizationUtil.ApplyLocalization(ButtonLabel, "BottomMenu:993");
                break;
            case BottomMenuType.Angels:
                ButtonSprite.spriteName = "Angels_Icon";
                LocalizationUtil.ApplyLocalization(ButtonLabel, "BottomMenu:994");
                break;
            case BottomMenuType.Quest:
                ButtonSprite.spriteName = "Unlocks_Icon";
                LocalizationUtil.ApplyLocalization(ButtonLabel, "BottomMenu:995");
                break;
            case BottomMenuType.Explore:
                ButtonSprite.spriteName = "Explore_Icon";
                LocalizationUtil.ApplyLocalization(ButtonLabel, "BottomMenu:996");
                break;
            case BottomMenuType.Options:
                ButtonSprite.spriteName = "Pptions_Icon";
                LocalizationUtil.ApplyLocalization(ButtonLabel, "BottomMenu:997");
                break;
            case BottomMenuType.Feedback:
                ButtonSprite.spriteName = "FeedBack_Icon";
                LocalizationUtil.ApplyLocalization(ButtonLabel, "BottomMenu:998");
                break;
        }
    }

    private void OnClickItem(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        switch (bottomMenuState)
        {
            case BottomMenuType.Mails:
                // The Mails window is given the first pending bonus item; with none, nothing
                // opens, but the menu below still closes.
                if (DataBase.DataManager.RewardMailManager.Instance.BonusFeedItems.Count > 0)
                {
                    WindowContextData_MailsBonus mailsBonusContextData = new WindowContextData_MailsBonus();
                    mailsBonusContextData.BonusFeedItem = DataBase.DataManager.RewardMailManager.Instance.BonusFeedItems[0];
                    ShowWindowData mailsDataForWindow = new ShowWindowData();
                    mailsDataForWindow.contextData = mailsBonusContextData;
                    GameUIUtils.OnShowWindow(WindowID.WindowID_MailsView, mailsDataForWindow);
                }
                break;
            case BottomMenuType.Managers:
                GameUIUtils.OnShowWindow(WindowID.WindowID_ManagerView);
                break;
            case BottomMenuType.Upgrades:
                GameUIUtils.OnShowWindow(WindowID.WindowID_ProductUpgradeView);
                break;
            case BottomMenuType.Angels:
                GameUIUtils.OnShowWindow(WindowID.WindowID_AngelView);
                break;
            case BottomMenuType.Quest:
                GameUIUtils.OnShowWindow(WindowID.WindowID_UnlockView);
                break;
            case BottomMenuType.Options:
                GameUIUtils.OnShowWindow(WindowID.WindowID_OptionsView);
                break;
            case BottomMenuType.Feedback:
                GameUIUtils.OnShowWindow(WindowID.WindowID_FeedbackView);
                break;
            case BottomMenuType.Explore:
                GameUIUtils.OnShowWindow(WindowID.WindowID_ExplorerView);
                // Explore is the only type that also logs an event when its window opens.
                EventLogger.Instance.LogEventTotal("open_explore", "action", "open");
                break;
        }
        // Runs after every case, so choosing any item closes the menu that holds it.
        GameUIUtils.OnCloseWindow(WindowID.WindowID_MainViewMenu, true);
    }

    /// <summary>
    /// Must be called before the item starts, because InitView reads the stored type only once.
    /// </summary>
    public void UpdateItem(BottomMenuType t)
    {
        bottomMenuState = t;
    }
}
