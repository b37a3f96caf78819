/*
 * Assigns numeric IDs to windows, and WindowID_Invaild is zero, the default. Several members alias
 * the value just before them, and three explicit values leave gaps. Inserting or removing a member
 * that is not an alias shifts every later implicit ID, so any stored numbers would then map to
 * other windows.
 */
namespace Jalsarix
{
    public enum WindowID
    {
        WindowID_Invaild = 0,
        WindowID_MainView,
        WindowID_OfflineView,
        WindowID_MainViewMenu,
        /// <summary>
        /// This is an alias of MainViewMenu, so both names equal 3. Because aliases share a value,
        /// converting such a value to a name is not guaranteed to give a particular one of the
        /// names.
        /// </summary>
        WindowID_BottomMenuView = WindowID_MainViewMenu,
        /// <summary>
        /// Implicit values count on from the previous member even when it is an alias, so this
        /// member is 4.
        /// </summary>
        WindowID_ManagerView,
        WindowID_AngelView,
        WindowID_UnlockView,
        WindowID_UnlocksView = WindowID_UnlockView,
        WindowID_UnlockSingleView,
        WindowID_UnlocksSingleView = WindowID_UnlockSingleView,
        WindowID_ProductUpgradeView,
        WindowID_DoubleCash,
        WindowID_OptionsView,
        WindowID_OptionView = WindowID_OptionsView,
        WindowID_IncomeBoost,
        WindowID_IncomeBoostView = WindowID_IncomeBoost,
        WindowID_DiamondShop,
        WindowID_ShopView = WindowID_DiamondShop,
        WindowID_SlotView,
        WindowID_CashExpress,
        WindowID_CashExpressView = WindowID_CashExpress,
        WindowID_CashPartical,
        WindowID_CashParticalView = WindowID_CashPartical,
        WindowID_SpeedUpView,
        WindowID_ManyMoneyView,
        /// <summary>
        /// The explicit 19 leaves 18 unused, because ManyMoneyView is 17. Later members count on
        /// from 19.
        /// </summary>
        WindowID_FreeBonus = 19,
        WindowID_FreeBonusView = WindowID_FreeBonus,
        WindowID_SpecialDealView,
        WindowID_AdLoadingView,
        WindowID_MapView,
        WindowID_RateUs,
        /// <summary>
        /// The explicit 25 leaves 24 unused, because RateUs is 23.
        /// </summary>
        WindowID_AngelClaim = 25,
        WindowID_AngelClaimDialog = WindowID_AngelClaim,
        WindowID_ClaimAd,
        WindowID_AdClaimDialog = WindowID_ClaimAd,
        /// <summary>
        /// The explicit 28 leaves 27 unused, because ClaimAd is 26.
        /// </summary>
        WindowID_AngelCostRemind = 28,
        WindowID_AngelCostRemindDialog = WindowID_AngelCostRemind,
        WindowID_IncomeBoostSuccView,
        WindowID_GuideView,
        WindowID_AngelResetAnim,
        WindowID_AngelResetAnimView = WindowID_AngelResetAnim,
        WindowID_ChallengeView,
        WindowID_LeaderboardView,
        WindowID_TierRewardsView,
        WindowID_TiersRewardsView = WindowID_TierRewardsView,
        WindowID_TierRewardPreview,
        WindowID_RenameView,
        WindowID_ReNameView = WindowID_RenameView,
        WindowID_CareerView,
        WindowID_NewStoryView,
        WindowID_FreeBonusAnimView,
        WindowID_FlyMoneyNumView,
        WindowID_NumberFlyView = WindowID_FlyMoneyNumView,
        WindowID_TaskRewardView,
        WindowID_GildExchangeView,
        WindowID_EventGildView,
        WindowID_EventGildDialog = WindowID_EventGildView,
        WindowID_DebugView,
        WindowID_GiftBoxRewardView,
        WindowID_StatView,
        WindowID_BuyEquipmentView,
        WindowID_EquipmentDetailView,
        WindowID_BuySuitSeriesView,
        WindowID_AdventureView,
        WindowID_MailsView,
        WindowID_SpecialDealViewOld,
        WindowID_SpecialDealView_Old = WindowID_SpecialDealViewOld,
        WindowID_GoldCostRemind,
        WindowID_GoldCostRemindDialog = WindowID_GoldCostRemind,
        WindowID_XMAS_SPEACIAL,
        WindowID_XmasOfferView = WindowID_XMAS_SPEACIAL,
        WindowID_SuitSeriesPreView,
        WindowID_FeedbackView,
        WindowID_AngelNotEnoughtView,
        WindowID_ExplorerView,
        WindowID_ExplorerGame,
        /// <summary>
        /// Its value is 60, one more than ExplorerGame at 59.
        /// </summary>
        WindowID_MAX
    }
}
