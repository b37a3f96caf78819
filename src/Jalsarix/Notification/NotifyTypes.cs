namespace Jalsarix
{
    /// <summary>
    /// Notification ids for the angel cost dialog, ad rewards and the challenge window. A value
    /// below 200 is the number that the other end of the same message uses as a literal.
    /// </summary>
    public static class NotifyTypes
    {
        public const uint OnAngelUpgradeConfirm = 252;
        public const uint OnAngelUpgradeConfirmAfter = 253;
        public const uint OnShipUpgradeConfirm = NotificationName.MANAGERITEM_BUY_ANGEL;
        public const uint UpdateTutorialLayersArrivedNextStep = 254;
        public const uint VideoLoaded = 27;
        public const uint ShowScoreNumberEffect = 255;
        public const uint HideGiftBoxNewTipLabel = 256;
        public const uint ShowGiftBoxNewTipLabel = 257;
        public const uint UpdateShowDiamondNumber = 84;
        public const uint UpdateSkipItemNumber = 87;
        public const uint UpdateCashExpressNumber = 88;
        public const uint UpdateGuildNumber = 116;
        public const uint SwitchTab = 258;
        public const uint ClearChallengeTaskRedPoint = 132;
        public const uint UpdateChallengeTaskRedPoint = 131;
    }
}
