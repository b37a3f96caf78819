namespace Jalsarix
{
    /// <summary>
    /// Notification ids for diamonds, cash express, the lottery wheel and remote config. A value
    /// below 200 is the message's own number, which code elsewhere may also write as a literal.
    /// </summary>
    public static class NotificationID
    {
        public const uint NOTIFY_DIAMOND_CHANGE = 14;
        public const uint NOTIFY_CHECK_CASH_PAY_LABEL = 241;
        public const uint NOTIFY_USER_USE_DIAMOND = 73;
        public const uint CASHBOT_GET_FREQUENCU = 242;
        public const uint BOTTOM_PROP_GET = 243;
        public const uint NOTIFY_CASH_EXPRESS_NUM_CHANGED = 244;
        public const uint NOTIFY_UPGRADE_CASH_EXPRESS_DIAMOND_TIMES_UPGRADE = 245;
        public const uint NOTIFY_CASH_EXPRESS_BUY_SUCCEED = 246;
        public const uint UPDATE_IAP_UI = 32;
        public const uint FIREBASE_INITED = 247;
    }
}
