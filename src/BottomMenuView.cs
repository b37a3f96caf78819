/*
 * Builds the bottom menu window. On init it tints the menu label from the active map's decoration,
 * adds one BottomMenuItem to the grid for each enabled BottomMenuType, and makes both the close
 * button and the background close the window. Each item receives its type right after it is
 * instantiated and then handles its own clicks.
 */
using UnityEngine;
using Jalsarix;
using Jalsarix.Event;

/// <summary>
/// 底部主菜单
/// </summary>
public class BottomMenuView : PinWindowBase
{
    [SerializeField]
    private GameObject MenuButtonItem;

    [SerializeField]
    private GameObject CloseButton;
    [SerializeField]
    private GameObject Background;
    [SerializeField]
    private UILabel MenuLabel;
    [SerializeField]
    private UIGrid Grid;

    private BottomMenuType menuItemState;

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        ApplyThemeColor();
        InitView();
        UIEventListener.Get(CloseButton).onClick = new UIEventListener.VoidDelegate(OnClickClose);
        UIEventListener.Get(Background).onClick = new UIEventListener.VoidDelegate(OnClickClose);
    }

    private void InitView()
    {
        // Iterates the 8 BottomMenuType values by their integer value. Mails shows only if there
        // are bonus mails, Explore is always skipped, and Angels needs ClaimUnlocked.
        for (int i = 0; i < 8; i++)
        {
            if (i == (int)BottomMenuType.Mails && DataBase.DataManager.RewardMailManager.Instance.BonusFeedItems.Count <= 0)
            {
                continue;
            }

            if (i == (int)BottomMenuType.Explore)
            {
                continue;
            }
            if (i == (int)BottomMenuType.Angels && !CommonDataManager.Instance.ClaimUnlocked)
            {
                continue;
            }
            // The child is named after the type's integer value, and UpdateItem is called right
            // after creation so the item knows its type before it starts.
            GameObject menuButtonItem = NGUITools.AddChild(Grid.gameObject, MenuButtonItem);
            menuButtonItem.name = i.ToString();
            BottomMenuItem mBottomMenuItem = menuButtonItem.GetComponent<BottomMenuItem>();
            mBottomMenuItem.UpdateItem((BottomMenuType)i);
        }
        // Laid out once after all children are added, so skipped types leave no gaps.
        Grid.Reposition();
    }

    protected override void OnDestroyWindow()
    {

    }

    private void OnClickClose(GameObject go)
    {
        GameUIUtils.OnCloseWindow(WindowID.WindowID_MainViewMenu, true);
    }

    private void ApplyThemeColor()
    {
        // Event maps take priority over persistence maps; on any other map, or when there is no
        // decoration model, the label keeps its existing color.
        if (MonoSingleton<LevelManager>.Instance.isEventMap)
        {
            DecorationModel eventMapDecoratonModel = EventManager.Instance.CurrentEventDecorationModel;
            if (eventMapDecoratonModel != null)
            {
                MenuLabel.color = eventMapDecoratonModel.bottom_menu_textcolor;
            }
        }
        else if (MonoSingleton<LevelManager>.Instance.isPersistenceMap)
        {
            DecorationModel persistenceMapDecoratonModel = EventManager.Instance.CurrentPersistenceDecorationModel;
            if (persistenceMapDecoratonModel != null)
            {
                MenuLabel.color = persistenceMapDecoratonModel.bottom_menu_textcolor;
            }
        }
    }
}
