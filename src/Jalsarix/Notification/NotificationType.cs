namespace Jalsarix
{
    /// <summary>
    /// Notification ids for money and AppsFlyer. ON_PLAYER_REACH_GOAL is the message that the map
    /// stars hear as NOTI_MAP_LEVEL_CHANGED.
    /// </summary>
    public static class NotificationType
    {
        public const uint Appflyer = 251;
        public const uint ON_PLAYER_REACH_GOAL = NotificationDefine.NOTI_MAP_LEVEL_CHANGED;
        public const uint ON_MONEY_CHANGE = 0;
    }
}
