namespace Jalsarix
{
    /// <summary>
    /// Holds the bonus and prop notification ids sent by BonusManager and BottomPropsManager.
    /// </summary>
    public static class UINotifyCenter
    {
        /// <summary>
        /// A value below 200 is the message's own number, which listeners may also write as a literal.
        /// </summary>
        public static class UIMessageIdConstants
        {
            public const uint BONUS_CHANGED = 5;
            public const uint SPEED_BONUS_CHANGED = 3;
            public const uint PROP_AD_COST = 62;
            public const uint PROP_AD_COST_FINISH = 63;
            public const uint TEMPORARY_BONUS_TIME_CHANGED = 33;
            public const uint DOUBLE_TIME_CHANGED = 41;
            public const uint PROPCOUNT_CHANGED = 18;
            public const uint BOTTOM_PROPS_COUNT = 262;
        }
    }
}
