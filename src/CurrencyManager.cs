/*
 * Applies every diamond add or deduction to the persisted count in CommonDataManager. Each change
 * also appends a record with the reason and the before and after values to a log saved as JSON,
 * and sends change notifications. Deductions of 20 or more go through a confirmation window first.
 * Once UploadDiamond starts the timer, the log is sent to the server every 30 seconds, with
 * syncingDiamond keeping one request in flight. Entries leave the log only after the server
 * confirms them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Jalsarix;
using Jalsarix.Network;
using Jalsarix.Event;

using UnityEngine;

public class CurrencyManager : MonoSingleton<CurrencyManager>
{
    /// <summary>
    /// Seconds between upload attempts; one WaitForSeconds is built from this value and reused on
    /// every pass of the loop.
    /// </summary>
    private const float UploadDiamondRecordInterval = 30;

    WaitForSeconds UploadInterval = new WaitForSeconds(UploadDiamondRecordInterval);
    DiamondChangeActionList diamondChangeActionsCache;
    List<DiamondChangeAction> uploadDiamondCacheList;
    Coroutine uploadCoroutine;
    bool inited;
    bool syncingDiamond = false;

    void Start()
    {
        Init();
    }

    void Init()
    {
        uploadDiamondCacheList = new List<DiamondChangeAction>();

        string cacheStr = CommonDataManager.Instance.DiamondChangeCache;
        Debugger.Log("cacheStr : " + cacheStr);
        if (string.IsNullOrEmpty(cacheStr))
        {
            diamondChangeActionsCache = new DiamondChangeActionList();
        }
        else
        {
            // A stored log that fails to parse is replaced by an empty one, so its unsent records
            // are dropped instead of stopping startup.
            try
            {
                diamondChangeActionsCache = LitJson.JsonMapper.ToObject<DiamondChangeActionList>(cacheStr);
            }
            catch(Exception e)
            {
                diamondChangeActionsCache = new DiamondChangeActionList();
                Debug.LogException(e);
            }
        }
        // The upload timer waits on this flag, so it never reads the log before the log exists.
        inited = true;
    }

    /// <summary>
    /// 判断当前用户钻石是否足够
    /// </summary>
    /// <param name="number">钻石数量</param>
    public bool HasEnoughDiamond(int number)
    {
        // Example: with 50 diamonds, asking for 50 returns true and asking for 51 returns false.
        return DiamondCount >= number;
    }

    public int DiamondCount
    {
        get { return CommonDataManager.Instance.DiamondCurrentCount; }
    }

    void ChangeUserDiamond(string reason, int change)
    {
        // Example: 100 diamonds with a change of -30 stores 70 and logs origin 100, change -30 and
        // result 70.
        int originDiamond = CommonDataManager.Instance.DiamondCurrentCount;
        int resultDiamond = originDiamond + change;

        CommonDataManager.Instance.DiamondCurrentCount = resultDiamond;
        AddDiamondChangeRecordToCache(reason, change, originDiamond, resultDiamond);

        NotificationManager.Instance.SendNotification(NotificationID.NOTIFY_DIAMOND_CHANGE, change);
        NotificationManager.Instance.SendNotification(NotificationID.NOTIFY_CHECK_CASH_PAY_LABEL);
    }

    void AddDiamondChangeRecordToCache(string reason, int change, int originDiamond, int resultDiamond)
    {
        DiamondChangeAction changeAction = new DiamondChangeAction();
        changeAction.timestamp = TimeUtils.GetCurrentUTCMilliSeconds();
        changeAction.reason = reason;
        changeAction.diamond_count_change = change;
        changeAction.app_origin_diamond = originDiamond;
        changeAction.app_result_diamond = resultDiamond;
        diamondChangeActionsCache.change_list.Add(changeAction);
        // The log is saved on every change, so records survive a restart until they are uploaded.
        SaveDiamondCache();
    }

    void SaveDiamondCache()
    {
        CommonDataManager.Instance.DiamondChangeCache = LitJson.JsonMapper.ToJson(diamondChangeActionsCache);
    }

    IEnumerator UploadDiamondRecordTimer()
    {
        while (!inited)
        {
            yield return null;
        }
        while (true)
        {
            // Skips this pass while no user ID is known or a request is still pending, then waits
            // for the next interval.
            if (!string.IsNullOrEmpty(CommonDataManager.Instance.UserID) && !syncingDiamond)
            {
                if (diamondChangeActionsCache != null && diamondChangeActionsCache.change_list != null && diamondChangeActionsCache.change_list.Count > 0)
                {
                    uploadDiamondCacheList.AddRange(diamondChangeActionsCache.change_list);
                    // The entries stay in the persisted log until the server takes them, so a batch
                    // cut off by a closed app is sent again after the next start.
                    syncingDiamond = true;

                    Client.DiamondUpdate(CommonDataManager.Instance.UserID, uploadDiamondCacheList,
                        OnSuccess, UpdateDiamondFail);
                }
            }
            yield return UploadInterval;
        }
    }

    public void UploadDiamond()
    {
        // Calling this again restarts the timer, so only one upload loop runs at a time.
        if (uploadCoroutine != null)
        {
            StopCoroutine(uploadCoroutine);
        }

        uploadCoroutine = StartCoroutine(UploadDiamondRecordTimer());
    }

    void UpdateDiamondFail(NetworkError error)
    {
        syncingDiamond = false;
        // Failed entries never left the log, so the next tick sends them again.
        uploadDiamondCacheList.Clear();
    }

    void OnSuccess(DiamondUpdateOutput output)
    {
        syncingDiamond = false;
        // Removes only the entries that were in the sent batch, so records added while the request
        // was running stay in the log for a later pass.
        diamondChangeActionsCache.change_list.RemoveAll(uploadDiamondCacheList.Contains);
        SaveDiamondCache();
        uploadDiamondCacheList.Clear();
    }

    /// <summary>
    ///  给玩家增加钻石
    /// </summary>
    public void AddUserDiamond(string reason, int diamond)
    {
        ChangeUserDiamond(reason, diamond);
        // A negative amount still changes the balance, but it is not added to the gain and total
        // counters.
        if (diamond > 0)
        {
            CommonDataManager.Instance.DiamondTempGainCount += diamond;
            CommonDataManager.Instance.DiamondTotalCount += diamond;
        }
    }

    /// <summary>
    /// 给玩家扣除钻石
    /// </summary>
    public void MinusUserDiamond(string reason, int diamond, Action<bool> confirmCostCallback)
    {
        // Example: 25 opens the confirm window and deducts only if the player confirms; 10 deducts
        // at once and reports true.
        if(diamond >= 20)// 购买的钻石数量大于等于20时, 弹出确认框提醒
        {
            WindowContextData_GoldCost confirmCostContextData = new WindowContextData_GoldCost
            {
                amount = diamond,
                confirmCallback = confirmed =>
                {
                    if(confirmed)
                    {
                        ActionMinusUserDiamond(reason, diamond);
                    }
                    // The callback receives the player's choice either way, so callers see false
                    // when the player declines.
                    if(confirmCostCallback != null)
                    {
                        confirmCostCallback(confirmed);
                    }
                }
            };
            GameUIUtils.OnShowWindow(WindowID.WindowID_GoldCostRemind, new ShowWindowData() { contextData = confirmCostContextData });
        }
        else
        {
            ActionMinusUserDiamond(reason, diamond);
            if(confirmCostCallback != null)
            {
                confirmCostCallback(true);
            }
        }
    }

    private void ActionMinusUserDiamond(string reason, int diamond)
    {
        // Adds the amount to the total-used counter, then applies it to the balance as a negative
        // change.
        CommonDataManager.Instance.DiamondTotalUsedCount += diamond;
        ChangeUserDiamond(reason, -diamond);
        NotificationManager.Instance.SendNotification(NotificationID.NOTIFY_USER_USE_DIAMOND, diamond);
    }
}
