// model dealing with shop logic
using System.Collections.Generic;
using Jalsarix.Utils;
using Jalsarix;

using LitJson;
using System;
using UnityEngine;

/// <summary>
/// Chooses where the shop's prop list comes from, and derives from it the income-boost entries, the
/// golden angel entry and the next upgrade to offer.
/// </summary>
public class ShopManager : Singleton<ShopManager>
{
    /// <summary>
    /// Filled on the first read of PropViewList and kept for the life of this instance, so later
    /// remote config does not replace it.
    /// </summary>
    private List<PropViewModel> propViewList;
    private const int PROP_BUY_CONFIG_MIN_SIZE = 4;
    private const int GOLDEN_ANGEL_MODEL_INDEX = 3;
    private const int INCOME_BOOST_NUM = 3;
    private const int NEW_INCOME_BOOST_NUM = 5;
    private const int PROP_INCOME_BOOST_TYPE = 1;
    private const int PROP_GOLD_ANGLE_TYPE = 4;
    private List<PropViewModel> incomeBoostViewList; // income明细
    private List<PropViewModel> newPropViewList;
    #region propView info
    public List<PropViewModel> PropViewList
    {
        get
        {
            if (null != propViewList)
            {
                return propViewList;
            }

            // Source order: the CSV props when a numerical category is active, else the list
            // parsed from remote config, else the saved PropConfig JSON, else the CSV props.
            if(Singleton<Logic.Group.GroupCategroyHelper>.Instance.IsNumericalCategoryActive())
            {
                propViewList = GenaratePropViewModels();
            }
            else if (null == RemoteDataManager.Instance.PropViewList)
            {
                string propConfig = CommonDataManager.Instance.PropConfig;
                if (string.IsNullOrEmpty(propConfig))
                {
                    propViewList = GenaratePropViewModels();
                }
                else
                {
                    propViewList = JsonMapper.ToObject<List<PropViewModel>>(propConfig);
                }
            }
            else
            {
                propViewList = RemoteDataManager.Instance.PropViewList;
            }
            return propViewList;
        }
    }

    public List<PropViewModel> GenaratePropViewModels()
    {
        List<PropViewModel> propViewModels = new List<PropViewModel>();
        List<PropModel> propModels = InstanceManager.Instance.CSVModelManager.PropModels;
        foreach (PropModel model in propModels)
        {
            PropViewModel viewModel = new PropViewModel();
            viewModel.SplitTime(model.time);
            viewModel.id = model.id;
            viewModel.type = model.type;
            viewModel.describe = model.describe;
            viewModel.rate = model.rate;
            viewModel.price = model.price;
            // The CSV value is divided by 100, e.g. 150 becomes 1.5.
            viewModel.angelBonus = model.angelBonus / 100.0f;
            viewModel.dollar = model.dollar;
            propViewModels.Add(viewModel);
        }
        return propViewModels;
    }

    public int IncomeBoostViewListNum
    {
        get
        {
            return GetPropNumByType(PROP_INCOME_BOOST_TYPE);
        }
    }

    /// <summary>
    /// Counts rows of the given type in the CSV props, not in PropViewList, so the count holds even
    /// when the list comes from remote config.
    /// </summary>
    private int GetPropNumByType(int type)
    {
        int count = 0;
        List<PropModel> propModels = InstanceManager.Instance.CSVModelManager.PropModels;
        for (int i = 0; i < propModels.Count; i++)
        {
            if (propModels[i] != null && propModels[i].type == type)
            {
                count ++;
            }
        }
        return count;
    }

    public PropViewModel GoldenAngelPropModel
    {
        get
        {
            // The older layout takes the fourth entry; the new one takes the last, e.g. index 5 of
            // six entries.
            if(!Singleton<Logic.Group.GroupCategroyHelper>.Instance.IsNewVersionIncomeBoost())
            {
                return PropViewList[GOLDEN_ANGEL_MODEL_INDEX];
            }
                
            return PropViewList[PropViewList.Count - 1];
        }
    }

    public float GoldenAngelBonus
    {
        get
        {
            return (float)Singleton<ShopManager>.Instance.GoldenAngelPropModel.angelBonus;
        }
    }

    public List<PropViewModel> IncomeBoostViewList
    {
        get
        {
            if (null == incomeBoostViewList)
            {
                incomeBoostViewList = new List<PropViewModel>();
                // Takes the first N entries, N being the number of type-1 CSV rows, capped at the
                // list length; e.g. 3 such rows and 5 entries give the first 3. The result is
                // cached.
                for (int i = 0; i < IncomeBoostViewListNum && i < PropViewList.Count; i++)
                    incomeBoostViewList.Add(PropViewList[i]);
            }

            return incomeBoostViewList;
        }
    }

    public PropViewModel UpgradeShopPropViewModel
    {
        get
        {
            // The older layout always offers the third entry.
            if(!Singleton<Logic.Group.GroupCategroyHelper>.Instance.IsNewVersionIncomeBoost())
            {
                return PropViewList[INCOME_BOOST_NUM- 1];
            }
            int currRate = LevelDataManager.Instance.MaxIncomeBoostBuyNum;
            // With no boost bought yet, the first entry is offered.
            if (currRate == 0)
            {
                return PropViewList[0];
            }
            int currMaxNum = IncomeBoostViewListNum;
            // Offers the first income-boost entry whose rate beats the best bought so far; e.g.
            // rates 2, 3, 5 and current 3 give the rate-5 entry, and current 5 gives the last of
            // the N entries.
            for (int i = 0; i < PropViewList.Count && i < currMaxNum; i++)
            {
                if (PropViewList[i].rate > currRate)
                {
                    return PropViewList[i];
                }
            }
            return PropViewList[currMaxNum - 1];
        }
    }

    #endregion

    public void BuyPropsProducts(PropViewModel propViewModel, Action<bool> boughtCallback)
    {
        // Diamonds are taken with reason "shop_" plus the prop id; the boost and the log happen
        // only on success, while the callback runs in both cases with the result.
        MonoSingleton<CurrencyManager>.Instance.MinusUserDiamond("shop_" + propViewModel.id, propViewModel.price, (bool succ) =>
            {
                if (succ)
                {
                    InstanceManager.Instance.BonusManager.AddPropBoost(propViewModel.id.ToString(), propViewModel.rate);
                    EventLogger.Instance.LogEventTotal(LogEvents.buy_props, LogEvents.action,
                        $"boost{propViewModel.rate.ToString()}_{propViewModel.price}");
                }

                if (null != boughtCallback)
                {
                    boughtCallback(succ);
                }
            });
    }


    public bool IsCanAfford(int price)
    {
        // Only checks the balance; nothing is deducted.
        return MonoSingleton<CurrencyManager>.Instance.HasEnoughDiamond(price);
    }

    //购买成功
    public void ShowBuySuccessfulPanel(PropViewModel propViewModel)
    {
        Jalsarix.WindowContextData_Params windowParams = new Jalsarix.WindowContextData_Params ();
        windowParams.param = propViewModel;
        Jalsarix.ShowWindowData showWindowParam = new Jalsarix.ShowWindowData ();
        showWindowParam.contextData = windowParams;
        // The bought model goes to the window as its param.
        GameUIUtils.OnShowWindow(WindowID.WindowID_IncomeBoostSuccView, showWindowParam);
	}
}
