using Jalsarix;

/// <summary>
/// The free bonus entry: from its position on, it appears once the player can afford enough
/// businesses (GameConst.buyItemForFreeBonusUnder_10 before the tenth business is unlocked,
/// GameConst.canBuyItemNumForFreeBonus after), and stays until the free bonus window closes.
/// </summary>
public class FreeBonusChecker : IActivityChecker
{
    public bool ShouldShow(bool isShowing)
    {
        if (isShowing)
        {
            return true;
        }
        int need = FeaturePosition.Reached(GameConst.SHOW_ANGEL_POSITION) ? GameConst.canBuyItemNumForFreeBonus : GameConst.buyItemForFreeBonusUnder_10;
        BigNumber money = Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney;
        int canBuy = 0;
        foreach (RuntimeProductData data in Singleton<InstanceManager>.Instance.ProductManager.ProductDatas)
        {
            data.UpdateState();
            if (data.currentCost <= money)
            {
                canBuy++;
            }
        }
        return canBuy >= need;
    }

    public bool Unlocked
    {
        get { return FeaturePosition.Reached(GameConst.SHOW_FREE_BONUS_POSITION); }
    }

    public ActivityType ActivityType
    {
        get { return ActivityType.FreeBonus; }
    }
}
