namespace Jalsarix
{
    /// <summary>
    /// Task refresh notification ids; TaskDailyItem hears the big task one as 85u.
    /// </summary>
    public static class NotificationEnum
    {
        public const uint ON_BIGTASK_REFRESH = 85;
        public const uint ON_MAINTASK_REFRESH = 81;
    }
}
