using System;
using Jalsarix;
using LitJson;

/// <summary>
/// The angels of the current map. Claiming gives the angels earned by the map's lifetime money
/// (150 × √(money / 10^15), less those earned before; MoneyDataManager.CheckAndResetTotalMoney is
/// the inverse). The angels held are those earned less those spent, and each adds angel_markup to
/// revenue through BonusManager's AngelRevenueGlobalBonus. Both totals are kept in the map's saved
/// data (LevelDataManager.TotalAngel, SacrificedAngel) as they change.
/// </summary>
public class AngelManager
{
    private const double ANGEL_SCALE = 150d;
    private const double ANGEL_MONEY_LOG = 15d;
    private const uint NOTIFY_ANGEL_CLAIMED = 12u;

    private BigNumber totalAngel;
    private BigNumber sacrificedAngel;

    public AngelManager()
    {
        totalAngel = SavedBigNumber(Singleton<LevelDataManager>.Instance.TotalAngel);
        sacrificedAngel = SavedBigNumber(Singleton<LevelDataManager>.Instance.SacrificedAngel);
        Singleton<InstanceManager>.Instance.BonusManager.UpdateAngelBonus(TotalClaimedAngel);
    }

    /// <summary>
    /// The angels held: earned less spent.
    /// </summary>
    public BigNumber TotalClaimedAngel
    {
        get { return ((BigNumber)totalAngel.Clone()).Minus(sacrificedAngel); }
    }

    /// <summary>
    /// The angels a claim would give now (whole angels, 0 when the lifetime money earns no more).
    /// </summary>
    public BigNumber CurrentAngel
    {
        get
        {
            BigNumber money = Singleton<InstanceManager>.Instance.MoneyManager.totalUserMoney;
            if (money.isZero())
            {
                return new BigNumber();
            }
            // log10 of 150 × √(money / 10^15), worked out in logs so that no double overflows
            double log = Math.Log10(ANGEL_SCALE) + (Math.Log10(money.number) + 3 * money.units - ANGEL_MONEY_LOG) / 2;
            int units = Math.Max(0, (int)Math.Floor(log / 3));
            double number = Math.Pow(10, log - units * 3);
            BigNumber earned = new BigNumber().SetNumber(units == 0 ? Math.Floor(number) : number, units);
            return earned > totalAngel ? earned.Minus(totalAngel) : new BigNumber();
        }
    }

    public bool HasGoldBonus()
    {
        return Singleton<LevelDataManager>.Instance.HasGoldAngel;
    }

    /// <summary>
    /// Takes the claim: the first claim outside map levels gives 500 more (ClaimTimes already counts
    /// this claim), an ad or gold bonus 20% more. The lifetime money is set back to what the earned
    /// angels stand for, so nothing is claimable until more is earned. A free claim (not paid with
    /// diamonds) resets the map: cash, businesses, managers and upgrades start over, gilding stays.
    /// Sends 12 (a claim) and 36 (a claim, counted by the main task).
    /// </summary>
    public void AddClaimedAngelNumber(BigNumber number, bool withDiamond, bool watchVideo)
    {
        InstanceManager instanceManager = Singleton<InstanceManager>.Instance;
        BigNumber claimed = (BigNumber)number.Clone();
        if (Singleton<LevelDataManager>.Instance.ClaimTimes == 1 && !LevelManager.Instance.IsMapLevel)
        {
            claimed.Add(GameConst.firstClaimRewardsAngel);
        }
        if (watchVideo)
        {
            claimed.Times(1 + GameConst.Watch_Video_Add_Claim);
        }
        totalAngel.Add(claimed);
        Save();
        instanceManager.MoneyManager.CheckAndResetTotalMoney(totalAngel);

        if (!withDiamond)
        {
            instanceManager.MoneyManager.Reset();
            foreach (RuntimeProductData data in instanceManager.ProductManager.ProductDatas)
            {
                data.SaveData.total_number = data.DataConfig.init_number;
                data.SaveData.locked = data.DataConfig.init_number <= 0;
                data.SaveData.isAuto = false;
                data.SaveData.isRun = false;
                data.SaveData.runTime = 0;
            }
            instanceManager.BonusManager.Reset();
            instanceManager.DirectorManager.Reset();
            instanceManager.ProductUpgradeManager.Reset();
            instanceManager.BonusManager.UpdateAngelBonus(TotalClaimedAngel);
            instanceManager.SuitManager.ApplyBonus();
            foreach (RuntimeProductData data in instanceManager.ProductManager.ProductDatas)
            {
                data.UpdateState();
            }
        }
        else
        {
            instanceManager.BonusManager.UpdateAngelBonus(TotalClaimedAngel);
        }
        NotificationManager.Instance.SendNotification(NOTIFY_ANGEL_CLAIMED);
        // 转生次数（主线任务）
        NotificationManager.Instance.SendNotification(36u);
    }

    /// <summary>
    /// Spends angels on a manager or an upgrade; the angel bonus falls with them.
    /// </summary>
    public void MinusClaimedAngel(BigNumber angel)
    {
        sacrificedAngel.Add(angel);
        Save();
        Singleton<InstanceManager>.Instance.BonusManager.UpdateAngelBonus(TotalClaimedAngel);
    }

    private void Save()
    {
        Singleton<LevelDataManager>.Instance.TotalAngel = JsonMapper.ToJson(totalAngel);
        Singleton<LevelDataManager>.Instance.SacrificedAngel = JsonMapper.ToJson(sacrificedAngel);
    }

    private static BigNumber SavedBigNumber(string json)
    {
        return string.IsNullOrEmpty(json) ? new BigNumber() : JsonMapper.ToObject<BigNumber>(json);
    }
}
