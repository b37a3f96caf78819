namespace Jalsarix
{
    /// <summary>
    /// Notification ids sent by EventManager. The number inside each name is not its value: 0, 64
    /// and 65 already belong to other messages.
    /// </summary>
    public static class NotificationId
    {
        public const uint NotifId_0_StoryFrontPage_NewStory = 248;
        public const uint NotifId_64_MyRankUpdate = 249;
        public const uint NotifId_65_BeginEvent = 250;
    }
}
