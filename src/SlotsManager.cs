//slots manager for main lottery wheel manager
using UnityEngine;
using System.Collections.Generic;
using Jalsarix;
using System;
using Spine.Unity;
using DataBase.DataManager.EventSystem;
using Jalsarix.Data;
using Jalsarix.Utils;
using LitJson;

/// <summary>
/// Builds the free and gold turntable lists once, in the constructor, from the remote config if it
/// has been parsed and from the CSV lists otherwise, and pays out wheel rewards.
/// </summary>
public class SlotsManager : Singleton<SlotsManager>
{
    /// <summary>
    /// Fallback show-day count when no money_turntable_days config is stored.
    /// </summary>
    private int FOUR_DAYS = 4;
    private int moneyTurntableShowDays = 0;

    private MoneyTurnTableRemoteConfig moneyTurnTableRemoteConfig;

    public class MoneyTurnTableRemoteConfig
    {
        public int show_days;
    }

    public SlotsManager()
    {
        // RemoteDataManager must have parsed its payload before this runs for the remote lists to
        // be used.
        InitFreeSlotsList();
        InitMoneySlotsList();
        InitMoneyTurntableShowDays();
    }

    #region turntable data

    private void InitFreeSlotsList()
    {
        SlotsModel[] models = RemoteDataManager.Instance.mFreeTurnTable;
        if (models != null)
        {
            // The remote array is copied into a new list.
            freeSlotsList = new List<SlotsModel>(models);
        }
        else
        {
            freeSlotsList = InstanceManager.Instance.CSVModelManager.FreeSlotsList;
        }
    }

    private void InitMoneySlotsList()
    {
        SlotsModel[] models = RemoteDataManager.Instance.mMoneyTurnTable;
        if (models != null)
        {
            goldSlotsList = new List<SlotsModel>(models);
        }
        else
        {
            // This is the CSV manager's own list, so the sort below reorders it in place.
            goldSlotsList = InstanceManager.Instance.CSVModelManager.GoldSlotsList;
        }
        goldSlotsList.Sort((SlotsModel a, SlotsModel b) =>
        {
            // Sorts by num descending, e.g. 5, 20, 10 becomes 20, 10, 5.
            return b.num - a.num;
        });
    }

    private void InitMoneyTurntableShowDays()
    {
        string moneyDaysStr = CommonDataManager.Instance.MoneyTurnDaysRemoteConfig;
        if (!string.IsNullOrEmpty(moneyDaysStr))
        {
            // show_days comes from the JSON RemoteDataManager stored from money_turntable_days;
            // without it, the default is 4.
            moneyTurnTableRemoteConfig = JsonMapper.ToObject<MoneyTurnTableRemoteConfig>(moneyDaysStr);
            moneyTurntableShowDays = moneyTurnTableRemoteConfig.show_days;
        }
        else
        {
            moneyTurntableShowDays = FOUR_DAYS;
        }
    }

    private List<SlotsModel> freeSlotsList;
    public List<SlotsModel> FreeSlotsList
    {
        get
        {
            return freeSlotsList;
        }
    }

    private List<SlotsModel> goldSlotsList;
    public List<SlotsModel> GoldSlotsList
    {
        get
        {
            return goldSlotsList;
        }
    }
    #endregion

    public void OnSuccClosedSlotView(SlotView.SlotsType slotsType, int num, int awardType, string spinProductId)
    {
        // The diamond reason follows the wheel type.
        string location = SlotView.SlotsType.FreeType == slotsType ? GameConst.DiamondReason_FREE_SLOT : GameConst.DiamondReason_GOLD_SLOT;
        // awardType 1 gives diamonds, 2 cash express frequency, 3 bottom props and 4 gild; any
        // other value does nothing. num is the amount for each.
        switch (awardType)
        {
            case 1:
                CurrencyManager.Instance.AddUserDiamond(location, num);
                ManyMoneyManager.Instance.ShowDiamondWithParticleNum(num, num);
                // Only gold-wheel diamonds are reported as an IAP reward for spinProductId.
                if (slotsType == SlotView.SlotsType.GoldType)
                {
                    JsonData jsonData = new JsonData();
                    jsonData["gold"] = num;
                    EventLogger.Instance.TrackIapReward(spinProductId, jsonData);
                }
                break;
            case 2:
                CashExpressManager.Instance.AddFrequency(num);
                NotificationManager.Instance.SendNotification(NotificationID.CASHBOT_GET_FREQUENCU, num);
                break;
            case 3:
                InstanceManager.Instance.BottomPropsManager
                    .AddBottomProp(num, BottomPropsManager.FROM_LOTTERY_WHEEL_REWARD);
                NotificationManager.Instance.SendNotification(NotificationID.BOTTOM_PROP_GET, num);
                break;
            case 4:
                InstanceManager.Instance.GildManager.AddGildNumber(num);
                // The profit animation is skipped on the event level; the gild is added either
                // way.
                if (LevelManager.Instance.CurrentLevelId != LevelId.level_event)
                {
                    ManyMoneyManager.Instance.ShowProfit(num, ManyMoneyMoveType.MoveToExchangeView, false);
                }
                break;
        }
    }

    public bool IsNewSlotsState()
    {
        // True while today's free spin is unused.
        return !InstanceManager.Instance.UserDataManager.SlotsState.isFreeUsed;
    }

    public void ResetDailyData()
    {
        // The model is changed and assigned back through UserDataManager; this runs after a
        // successful daily check-in in RemoteDataManager.
        SlotsStateModel model = InstanceManager.Instance.UserDataManager.SlotsState;
        model.isFreeUsed = false;
        model.isGoldUsed = false;
        InstanceManager.Instance.UserDataManager.SlotsState = model;
    }
}
