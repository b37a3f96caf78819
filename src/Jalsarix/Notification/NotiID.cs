namespace Jalsarix
{
    /// <summary>
    /// Notification ids of the new story popup. Its coin move is a request and answer with
    /// MainActivityFactory, so those four ids are the NotificationDefine main view activity ids.
    /// </summary>
    public static class NotiID
    {
        public const uint EVENT_TASK_OVER_2 = 261;
        public const uint EVENT_COIN_MOVE = NotificationDefine.NOTI_CHANGE_MAINVIEW_ACTIVITY_STATE;
        public const uint EVENT_COIN_MOVE_START = NotificationDefine.NOTI_CHANGED_MAINVIEW_ACTIVITY_STATE;
        public const uint EVENT_COIN_MOVE_DATA = NotificationDefine.NOTI_GET_MAINVIEW_ACTIVITY_STATE;
        public const uint EVENT_COIN_MOVE_RESET_DATA = NotificationDefine.NOTI_GOT_MAINVIEW_ACTIVITY_STATE;
    }
}
