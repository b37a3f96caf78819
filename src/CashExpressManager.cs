/*
 * Tracks how many cash rewards the player may still claim, and persists the count after each
 * change. The player buys more uses with diamonds through CurrencyManager or gets free ones in a
 * guide step. Each claim adds money computed from the model's time_hours and consumes one use. The
 * model holding price, uses per purchase and hours is resolved lazily from group settings, remote
 * data, stored JSON or defaults, then cached. Changes to the count send notifications so views can
 * refresh.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Logic.Group;
using Jalsarix;

public class CashExpressManager : Singleton<CashExpressManager>
{
    private const int CASH_EXPRESS_DIAMOND = 150;

    private int rewardCashTimes;
    private List<int> showedGuideList;
    private const int MIN_BUY_PRODUCT_ITEM = 5;
    private const int SHOW_CASH_PRODUCT_POSITION = 6; //从钻石屋第6个开始尝试展示现金福袋, 5已经放置了安全福袋

    public CashExpressManager()
    {
        Init();
    }

    void Init()
    {
        showedGuideList = new List<int>();
        // Starts from the persisted count, so uses survive a restart; Save writes the count back
        // after every change.
        rewardCashTimes = CommonDataManager.Instance.CashExpressFrequency;
    }

    private const int TEN_CASH_EXPRESS_FRE = 10;
    public const int CASH_EXPRESS_FREE_GUIDE_NUM = 2; // guide提供的免费现金福袋的次数

    private CashExpressModel _cashExpressModel;
    public CashExpressModel CashExpressModel
    {
        get
        {

            // Once any branch has set the model it is reused, so later changes to the remote
            // sources are not picked up.
            if (_cashExpressModel != null)
            {
                return _cashExpressModel;
            }

            // 如果需要显示现金福袋, 且玩家是群控数值用户, 那么用群控数值初始化配置
            if (GroupCategroyHelper.Instance.IsNumericalCategoryActive())
            {
                _cashExpressModel = new CashExpressModel();
                GroupCategroyHelper.Instance.ApplyCashExpressForGroup(this._cashExpressModel);
                return _cashExpressModel;
            }

            // After the group check, the order is: the model RemoteDataManager already holds, then
            // the stored JSON config, then a default-constructed model.
            if(RemoteDataManager.Instance.CashExpressModel != null)
            {
                _cashExpressModel = RemoteDataManager.Instance.CashExpressModel;
            }else
            {
                string remoteConfig = CommonDataManager.Instance.CashExpressRemoteConfig;
                if (!string.IsNullOrEmpty(remoteConfig))
                {
                    _cashExpressModel = LitJson.JsonMapper.ToObject<CashExpressModel>(remoteConfig);
                }else
                {
                    _cashExpressModel = new CashExpressModel();
                }
            }

            return _cashExpressModel;
        }
    }

    public int CashExpressFrequency
    {
        get { return this.rewardCashTimes; }
    }

    public bool ShouldShowExpressCashView()
    {
        // True when no uses remain, including when the count has gone negative.
        return rewardCashTimes <= 0;
    }

    public bool ShowdCashExpressGuide()
    {
            return false;


    }

    /// <summary>
    /// 玩家点击钻石屋现金福袋领取奖励
    /// </summary>
    public void AddExpressMoney()
    {
        // With no uses left, a claim is ignored: no money is added, and no notification or log
        // event is sent.
        if (rewardCashTimes > 0)
        {
            BigNumber moneyNum = new BigNumber();
            moneyNum.SetNumber(CalculateMoneyUtil.GetEarnedNumberByHours(CashExpressModel.time_hours));
            Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(moneyNum);
            NotificationManager.Instance.SendNotification(NotificationID.NOTIFY_CASH_EXPRESS_NUM_CHANGED, moneyNum);
            // Consumes one use, which also sends a notification and persists the new count.
            this.MinusFrequency();
            Singleton<EventLogger>.Instance.LogEventTotal("use_cash","action","use");
        }
    }

    public void MinusFrequency()
    {
        this.rewardCashTimes--;
        NotificationManager.Instance.SendNotification(NotificationID.NOTIFY_UPGRADE_CASH_EXPRESS_DIAMOND_TIMES_UPGRADE);
        Save();
    }

    public void AddFrequency(int times)
    {
        // Zero is accepted and still notifies and saves; only a negative value throws.
        if (times >= 0)
        {
            this.rewardCashTimes += times;
            NotificationManager.Instance.SendNotification(NotificationID.NOTIFY_UPGRADE_CASH_EXPRESS_DIAMOND_TIMES_UPGRADE);
            Save();
        }
        else
        {
            throw new Exception("value should bigger than 0");
        }
    }

    /// <summary>
    /// 玩家点击购买
    /// </summary>
    public void OnClickCashExpress(Action actionDone = null)
    {
        SoundManager.Instance.playButtonClip();

        // The balance is checked here, but MinusUserDiamond may still ask for confirmation. If the
        // player declines, the callback gets false, so no uses are added and actionDone is not
        // called.
        if (CurrencyManager.Instance.DiamondCount >= CashExpressModel.diamond)
        {
            CurrencyManager.Instance.MinusUserDiamond("cash_express", CashExpressModel.diamond, (bool succ) =>
            {
                if (succ)
                {
                    SoundManager.Instance.playShopClip();
                    this.AddFrequency(CashExpressModel.frequency);
                    Singleton<EventLogger>.Instance.LogEventTotal("buy_props", "action", string.Format("cash_express_{0}",
                         CashExpressModel.diamond));
                    NotificationManager.Instance.SendNotification(NotificationID.NOTIFY_CASH_EXPRESS_BUY_SUCCEED);
                    if (actionDone != null)
                    {
                        actionDone();
                    }
                }
            });
        }
        else
        {
            // With too few diamonds the shop opens, and actionDone runs at once without waiting
            // for a purchase.
            ShopUtil.ShowShopView();
            if (actionDone != null)
            {
                actionDone();
            }
        }
    }

    public void OnClickCashExpressInGuide()
    {
        if (CashExpressModel != null)
        {
            SoundManager.Instance.playShopClip();
            // Grants CASH_EXPRESS_FREE_GUIDE_NUM uses without spending diamonds.
            this.AddFrequency(CASH_EXPRESS_FREE_GUIDE_NUM);
        }
    }

    private void Save()
    {
        CommonDataManager.Instance.CashExpressFrequency = rewardCashTimes;
    }
}
