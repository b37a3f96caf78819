using UnityEngine;
using Jalsarix;

/// <summary>
/// The adventure window: a story panel (the maps, StorysView) and an event panel, one shown at a
/// time. Each switch is sent as 145 with the SelectState now shown.
/// </summary>
public class AdventureView : PinWindowBase
{
    public enum SelectState
    {
        Story,
        Event
    }

    private const uint NOTIFY_SELECT_STATE = 145u;

    [SerializeField]
    private GameObject _CloseBtn;
    [SerializeField]
    private GameObject _StoryTab;
    [SerializeField]
    private GameObject _EventTab;
    [SerializeField]
    private StorysView _StorysView;
    [SerializeField]
    private GameObject _EventPanel;

    /// <summary>
    /// The map the story panel centres on; -1 means the current map.
    /// </summary>
    private int centerMapId = -1;

    /// <summary>
    /// Opens the window on the story panel, centred on the given map.
    /// </summary>
    public static void OpenAdventureWithStoryPanel(int mapId)
    {
        OpenAdventure(mapId, false);
    }

    public static void OpenAdventureWithEventPanel()
    {
        OpenAdventure(-1, true);
    }

    /// <summary>
    /// The window reads its context only when it is built, so an open one is built again.
    /// </summary>
    private static void OpenAdventure(int mapId, bool isEvent)
    {
        WindowContextData_ShowMapView contextData = new WindowContextData_ShowMapView();
        contextData.mapId = mapId;
        contextData.isEvent = isEvent;
        ShowWindowData showWindowData = new ShowWindowData();
        showWindowData.contextData = contextData;
        showWindowData.forceResetWindow = true;
        GameUIUtils.OnShowWindow(WindowID.WindowID_AdventureView, showWindowData);
    }

    /// <summary>
    /// Without context data (the map button) the story panel opens on the current map.
    /// </summary>
    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        WindowContextData_ShowMapView data = baseWindowContextData as WindowContextData_ShowMapView;
        SelectState state = SelectState.Story;
        if (data != null)
        {
            centerMapId = data.mapId;
            state = data.isEvent ? SelectState.Event : SelectState.Story;
        }

        UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
        UIEventListener.Get(_StoryTab).onClick = go => OnClickTab(SelectState.Story);
        UIEventListener.Get(_EventTab).onClick = go => OnClickTab(SelectState.Event);

        _StorysView.InitPanel();
        Select(state);
    }

    protected override void OnDestroyWindow()
    {
    }

    private void OnClickTab(SelectState state)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        Select(state);
    }

    private void Select(SelectState state)
    {
        _StorysView.gameObject.SetActive(state == SelectState.Story);
        _EventPanel.SetActive(state == SelectState.Event);
        if (state == SelectState.Story)
        {
            if (centerMapId > 0)
            {
                _StorysView.CenterOnMap(centerMapId);
            }
            else
            {
                _StorysView.CenterOnCurrentMap();
            }
        }
        NotificationManager.Instance.SendNotification(NOTIFY_SELECT_STATE, state);
    }

    private void OnClickClose(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(WindowID.WindowID_AdventureView);
    }
}
