/*
 * Base singleton that connects game notifications to the purchase backend. On Awake it listens for
 * notifications 32u and 20u. A 32u config string initialises the wrapped PurchaseReleaseManager,
 * and a 20u completed Product goes to the subclass's HandleIAPSuccess. Subclasses can call
 * OnDiamondPurchaseSuccess to verify a purchase with the server and, on success, log analytics and
 * attribution events. Listeners are removed in OnDestroy, so overrides of Awake and OnDestroy must
 * call the base methods.
 */
using System.Collections.Generic;
using Analystic.EventLogger;
using LitJson;
using Jalsarix;
using Jalsarix.Network;
using UnityEngine;
using UnityEngine.Purchasing;

public abstract class PurchaseManager : MonoSingleton<PurchaseManager>
{
    protected abstract void HandleIAPSuccess(Product product);
    private IPurchaseManager purchaseManager;

    /// <summary>
    /// Filled by AddNotify during Awake and walked again in OnDestroy, so registering and removing
    /// use the same ids.
    /// </summary>
    protected List<uint> notifyList = new List<uint>();

    public PurchaseManager()
    {
        purchaseManager = new PurchaseReleaseManager();
    }

    private void Init(string str)
    {
        purchaseManager.Init(str);
    }

    public bool CanPurchase { get { return purchaseManager.IsInit; } }

    public void OnPurchaseClicked(string productId)
    {
        purchaseManager.OnPurchaseClicked(productId);
    }

    protected virtual void Awake()
    {
        RegisterNotify();
    }

    protected virtual void OnDestroy()
    {
        RemoveNotify();
    }

    protected List<uint> AddNotify()
    {
        // Each call appends again; a second call would register each listener twice.
        notifyList.Add(32u);
        notifyList.Add(20u);
        return notifyList;
    }

    private void RegisterNotify()
    {
        AddNotify();
        foreach (var notify in notifyList)
        {
            NotificationManager.Instance.RegisterListener(notify, HandleNoti);
        }
    }

    private void RemoveNotify()
    {
        foreach (var notify in notifyList)
        {
            NotificationManager.Instance.RemoveListener(notify, HandleNoti);
        }
    }



    protected void HandleNoti(Notification notification)
    {
        if (notification.name == 32u)
        {
            // Only a string config triggers Init; any other payload is ignored.
            var iapConfig = notification.param[0] as string;

            if (iapConfig != null)
            {
                Init(iapConfig);
            }
        }
        else if (notification.name == 20u)
        {
            // PurchaseReleaseManager sends 20u with the product id and then the Product, so the
            // Product sits at index 1; a payload that is not a Product yields null here.
            var product = notification.param[1] as Product;

            HandleIAPSuccess(product);
        }
    }

    protected virtual void OnDiamondPurchaseSuccess(Product product,int diamondCount)
    {
        Singleton<EventLogger>.Instance.LogEventTotal("iap_check","request",product.definition.id,true);

        //CheckIAP
        var postData = new PurchasePostData();
        postData.package_name = Application.identifier;
        postData.product_id = product.definition.id;
        var receipt = JsonMapper.ToObject<IAPReceipt>(product.receipt);
        postData.purchase_udid = product.definition.id;
        postData.purchase_token = receipt.GetPurchaseToken();
        postData.price = product.metadata.localizedPriceString;
        postData.purchase_data = product.receipt;
        var isDebug = Singleton<DebugManager>.Instance.IsDebug;
        postData.is_sandbox = isDebug;
        var isSandboxStr = isDebug ? "true" : "false";
        // The hash covers the receipt, the udid (set to the product id above) and the sandbox flag
        // as the text true or false, in that order. Changing the order or the text format changes
        // sec.
        var md5Str = "ServerSec" + postData.purchase_data + postData.purchase_udid + isSandboxStr;
        postData.sec = NetworkExtensions.CalculateMD5Hash(md5Str);
        Jalsarix.Network.Client.SyncDiamond(Jalsarix.Singleton<CommonDataManager>.Instance.UserID, postData, (output) => {
            //iap相关事件
            Singleton<EventLogger>.Instance.LogEventTotal("iap_check","succ",product.definition.id,true);
            
            Singleton<EventLogger>.Instance.LogEventTotal("buy_iap_total","action",product.definition.id,true);
            // The event name depends on where the player is. A persistence map appends the current
            // event map id, any other map level uses the event name, and everywhere else uses the
            // plain name.
            if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
            {
                if (MonoSingleton<LevelManager>.Instance.isPersistenceMap)
                {
                    Singleton<EventLogger>.Instance.LogEventTotal("buy_success_iap_map"+Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceEventMapId, "action", product.definition.id,true);
                }
                else
                {
                    Singleton<EventLogger>.Instance.LogEventTotal("buy_success_iap_event","action",product.definition.id,true);
                }   
            }
            else
            {
                Singleton<EventLogger>.Instance.LogEventTotal("buy_success_iap","action",product.definition.id,true);
                
            }

            AdReportUtil.ReportIap(decimal.ToDouble(product.metadata.localizedPrice), product.metadata.localizedTitle, product.metadata.isoCurrencyCode, product.definition.id);

            //埋点
            var consumableItem = Singleton<RemoteDataManager>.Instance.mIapConfig.ConsumableItems[product.definition.id];
            // Drops the first character and parses the rest; for example, a value "x100" gives
            // "100" and an amount of 100.
            var str = consumableItem.Substring(1, consumableItem.Length - 1);
            var amount = ConvertUtil.Str2Double(str);
            EventLogger.Instance.buyDiamond(product.definition.id, amount,diamondCount);
            // The persistent flag makes LogIapUser fire once per user, while LogIap runs on every
            // verified purchase.
            if (!Jalsarix.Singleton<CommonDataManager>.Instance.HasLoggedIapUser)
            {
                AfEventLogger.LogIapUser();
                Jalsarix.Singleton<CommonDataManager>.Instance.HasLoggedIapUser = true;
            }
            AfEventLogger.LogIap(str);
        }, (NetworkError state) =>
        {
            // On a network failure only the failure event is logged; no retry is made here.
            Singleton<EventLogger>.Instance.LogEventTotal("iap_check","failed",product.definition.id,true);
        });
    
    }

}
