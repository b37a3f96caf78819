using Jalsarix;
using Jalsarix.Event;

public static class NewStoryUtil
{
    /// <summary>
    /// Opens the new story window on the main map when the running event has not been entered yet.
    /// </summary>
    public static void TryShowNewStoryView()
    {
        if (Jalsarix.MonoSingleton<EventManager>.Instance.HadNewEvent
            && !global::MonoSingleton<LevelManager>.Instance.IsMapLevel
            && !GameUIUtils.IsShowWindow(WindowID.WindowID_NewStoryView))
        {
            GameUIUtils.OnShowWindow(WindowID.WindowID_NewStoryView, null);
        }
    }
}
