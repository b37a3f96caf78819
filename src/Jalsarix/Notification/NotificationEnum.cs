namespace Jalsarix
{
    /// <summary>
    /// Task refresh notification ids, heard as 85u by TaskDailyItem and 81u by TaskView.
    /// </summary>
    public static class NotificationEnum
    {
        public const uint ON_BIGTASK_REFRESH = 85;
        public const uint ON_MAINTASK_REFRESH = 81;
    }
}
