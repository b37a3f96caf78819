using System;
using System.Collections.Generic;
using Jalsarix;

/// <summary>
/// The gild currency and the gild levels of the businesses. Businesses are gilded tier by tier: one
/// may rise to the next level only while no unlocked business is below it, so the current gild
/// level is the lowest level among the unlocked businesses. The currency is shared by every map
/// (CommonDataManager.GildNumber); the levels are in each map's product saves. On event maps a level
/// is bought with gold (diamonds) instead.
/// </summary>
public class GildManager
{
    // 一张镀金券的现金价格：当前所有产品一小时的收益
    private const double EXCHANGE_HOURS_PER_GILD = 1d;

    private const uint NOTIFY_PRODUCT_GILDED = 117u;

    /// <summary>
    /// Whether the business rows show their gild (buy profit) entry instead of their buy button.
    /// </summary>
    public bool isGildStateOn;

    private List<GildModel> GildModels
    {
        get { return Singleton<InstanceManager>.Instance.CSVModelManager.GildModels; }
    }

    public int CurrentGildNumber
    {
        get { return Singleton<CommonDataManager>.Instance.GildNumber; }
        private set { Singleton<CommonDataManager>.Instance.GildNumber = value; }
    }

    public int MaxGildLevel
    {
        get { return GildModels.Count; }
    }

    public int CurrentGildLevel
    {
        get
        {
            int level = MaxGildLevel;
            foreach (RuntimeProductData data in Singleton<InstanceManager>.Instance.ProductManager.ProductDatas)
            {
                if (!data.SaveData.locked && data.SaveData.gildLevel < level)
                {
                    level = data.SaveData.gildLevel;
                }
            }
            return level;
        }
    }

    /// <summary>
    /// The table row of the level, or null past the last level.
    /// </summary>
    public GildModel GildConfigAtLevel(int level)
    {
        return GildModels.Find(model => model.level == level);
    }

    public int GildLevelOfProduct(string productId)
    {
        return Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID(productId).SaveData.gildLevel;
    }

    /// <summary>
    /// The profit multiplier of the business's gild level, 0 before its first gilding.
    /// </summary>
    public double GetProductProfit(string productId)
    {
        GildModel gild = GildConfigAtLevel(GildLevelOfProduct(productId));
        return gild != null ? gild.profit : 0;
    }

    public bool IsEnoughGildNumber(int number)
    {
        return CurrentGildNumber >= number;
    }

    /// <summary>
    /// Sends Notify.UpdateGild so the gild counters show the new amount.
    /// </summary>
    public void AddGildNumber(int number)
    {
        CurrentGildNumber += number;
        NotificationManager.Instance.SendNotification(Notify.UpdateGild);
    }

    public void MinusGildNumber(int number)
    {
        CurrentGildNumber -= number;
        NotificationManager.Instance.SendNotification(Notify.UpdateGild);
    }

    /// <summary>
    /// Raises the business one gild level and makes it gold, paying in gild currency. Returns
    /// false, and changes nothing, when there is no next level or too little currency.
    /// </summary>
    public bool BuyProductGildWithGildCurrency(string productId)
    {
        RuntimeProductData data = Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID(productId);
        GildModel gild = GildConfigAtLevel(data.SaveData.gildLevel + 1);
        if (gild == null || CurrentGildNumber < gild.cost)
        {
            return false;
        }
        MinusGildNumber(gild.cost);
        RaiseGildLevel(data, gild);
        return true;
    }

    /// <summary>
    /// The same on event maps, paid with gold (diamonds). The callback gets false when there is no
    /// next level, the gold is short or the player turns down the spend.
    /// </summary>
    public void BuyProductGildWithGold(string productId, Action<bool> callback)
    {
        RuntimeProductData data = Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID(productId);
        GildModel gild = GildConfigAtLevel(data.SaveData.gildLevel + 1);
        if (gild == null || !CurrencyManager.Instance.HasEnoughDiamond(gild.cost))
        {
            callback(false);
            return;
        }
        CurrencyManager.Instance.MinusUserDiamond("event_gild", gild.cost, (succ) =>
        {
            if (succ)
            {
                RaiseGildLevel(data, gild);
            }
            callback(succ);
        });
    }

    /// <summary>
    /// The cash that count gild tickets cost: one hour of what the businesses earn now, each.
    /// </summary>
    public BigNumber ExchangeMoneyCost(int count)
    {
        return CalculateMoneyUtil.GetEarnedNumberByHours(EXCHANGE_HOURS_PER_GILD * count);
    }

    /// <summary>
    /// Buys count gild tickets with cash when userMoney is above their cost.
    /// </summary>
    public bool ExchangeWithMoney(BigNumber userMoney, int count)
    {
        BigNumber cost = ExchangeMoneyCost(count);
        if (!userMoney.IsBiggerThan(cost))
        {
            return false;
        }
        Singleton<InstanceManager>.Instance.MoneyManager.MinusUserMoney(cost);
        AddGildNumber(count);
        return true;
    }

    /// <summary>
    /// Switches the rows between their buy buttons and their gild entries (notification 114).
    /// </summary>
    public void ToggleProductGildMode()
    {
        isGildStateOn = !isGildStateOn;
        NotificationManager.Instance.SendNotification(114u);
    }

    /// <summary>
    /// Sends 117 (the business's gild changed) so its row redraws its skin and profit.
    /// </summary>
    private static void RaiseGildLevel(RuntimeProductData data, GildModel gild)
    {
        data.SaveData.gildLevel = gild.level;
        data.SaveData.isGold = true;
        data.UpdateState();
        NotificationManager.Instance.SendNotification(NOTIFY_PRODUCT_GILDED, data.SaveData.id);
    }
}
