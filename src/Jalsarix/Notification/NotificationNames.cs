namespace Jalsarix
{
    /// <summary>
    /// Notification ids for the slot window and special deals. priceRequestSucceed and
    /// purchaseSuccess are both the purchase-success broadcast (20u), and CloseWaitADView is the
    /// rewarded-ad broadcast (27u).
    /// </summary>
    public static class NotificationNames
    {
        public const uint SlotViewDestroyEvent = 235;
        public const uint priceRequestSucceed = 20;
        public const uint CloseWaitADView = 27;
        public const uint SlotAnimalFullScreenEvent = 236;
        public const uint SlotAnimalChangeEvent = 237;
        public const uint SlotSpinTriggerShowEvent = 238;
        public const uint ReviseProductPrice = 239;
        public const uint RefreshProductPrice = 240;
        public const uint purchaseSuccess = 20;
    }
}
