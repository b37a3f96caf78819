namespace Jalsarix
{
    /// <summary>
    /// Notification ids of the many-money window. ManyMoneyManager sends the show id as 120u.
    /// </summary>
    public static class NotifyID
    {
        public const uint NotifyID_ShowManyMoneyView = 120;
        public const uint NotifyID_AfterManyMoneyViewStop = 260;
    }
}
