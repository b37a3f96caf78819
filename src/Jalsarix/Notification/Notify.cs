namespace Jalsarix
{
    /// <summary>
    /// Notification ids heard by the gild counter and the gift box progress icon. OnCoinReward and
    /// OnCoinConsume are the many-money messages of NotificationName. Any other value below
    /// 200 is the number that the other end of the same message uses as a literal.
    /// </summary>
    public static class Notify
    {
        public const uint UpdateGild = 259;
        public const uint OnCoinReward = NotificationName.MANYMONEY_ADDMONEY_FINISH;
        public const uint OnCoinConsume = NotificationName.MANYMONEY_ADD_TOTALMONEY;
        public const uint HandleGildGuide = 66;
        public const uint NotifyEnableTableSwitch = 56;
        public const uint BoxProfressIconScale = 128;
    }
}
