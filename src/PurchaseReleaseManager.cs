/*
 * Purchase backend wrapped by PurchaseManager. Init creates a GameObject carrying the
 * UnityPurchase component and takes the IAP config from RemoteDataManager. IsInit becomes true
 * only once that config exists and InitSuccess has reported success. A successful purchase result
 * raises notification 20u and logs check events, while a click logs an event and shows the
 * unavailable view.
 */
using Jalsarix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseReleaseManager : IPurchaseManager
{
    private const string ERROR_TEXT = "NetWork Error, Please retry Later!";
    private IIAPConfig mIapConfig;
    private UnityPurchase purchase;
    private bool _showingUnavailableView;
    private bool initCompelete;

    /// <summary>
    /// Stores the result reported by the purchase setup; IsInit reads it.
    /// </summary>
    public void InitSuccess(bool success)
    {
        initCompelete = success;
        Debugger.Log("PurchaseDataManager InitSuccess " + success);
    }

    public void Init(string iapConfig)
    {

        // Each call creates another GameObject with its own UnityPurchase.
        GameObject IapManager = new GameObject("UnityPurchase");
        purchase = IapManager.AddComponent<UnityPurchase>();
        Debugger.Log("iapconfig : " + iapConfig);
        // The iapConfig argument is only logged; the config actually used comes from
        // RemoteDataManager.
        mIapConfig = Singleton<RemoteDataManager>.Instance.mIapConfig;
    }

    private List<UnityPurchase.IapUnit> getIapUnits() 
    {
        List<UnityPurchase.IapUnit> units = new List<UnityPurchase.IapUnit>();
        // Without a config the list is empty; each consumable id becomes one Consumable unit.
        if (mIapConfig != null)
        {
            foreach (var item in mIapConfig.ConsumableItems.Keys)
            {
                units.Add(new UnityPurchase.IapUnit() { ids = item, type = ProductType.Consumable });
            }
        }
        return units;
    }

    public void OnPurchaseClicked(string productId)
    {
        // Before Init nothing happens, not even the click event.
        if(purchase == null){
           
        } else {
            Singleton<EventLogger>.Instance.LogEventTotal("click_iap","action",productId,false);
            // The flag keeps a second view from opening while one is on screen; it is cleared, and
            // the view destroyed, when the view's end animation finishes.
            if (!_showingUnavailableView)
            {
                var notEnoughGoldView = GameUIUtils.ShowUnavailableView();

                notEnoughGoldView.OnEndAnima = () =>
                {
                    _showingUnavailableView = false;
                    GameObject.Destroy(notEnoughGoldView.gameObject);
                };

                notEnoughGoldView.PlayAnimation();
                _showingUnavailableView = true;
            }
        }
    }


    private void PurchaseCallBack(UnityPurchase.eIapResult result, Product product)
    {
        switch (result)
        {
            case UnityPurchase.eIapResult.ok:
                // Marks the user as a payer on the first successful purchase.
                if (!Jalsarix.Singleton<CommonDataManager>.Instance.HasUserEverPayMoney)
                {
                    Jalsarix.Singleton<CommonDataManager>.Instance.HasUserEverPayMoney = true;
                }
                // Sends the product id and the Product; PurchaseManager.HandleNoti reads the
                // Product at index 1.
                NotificationManager.Instance.SendNotification(20u,
                    product.definition.id,product);

                // Logs the check stage with the same level-based event names that
                // OnDiamondPurchaseSuccess uses for the action stage.
                Singleton<EventLogger>.Instance.LogEventTotal("buy_iap_total","check",product.definition.id,true);
                if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
                {
                    if (MonoSingleton<LevelManager>.Instance.isPersistenceMap)
                    {
                        Singleton<EventLogger>.Instance.LogEventTotal("buy_success_iap_map"+Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceEventMapId, "check", product.definition.id,true);
                    }
                    else
                    {
                        Singleton<EventLogger>.Instance.LogEventTotal("buy_success_iap_event","check",product.definition.id,true);
                    }   
                }
                else
                {
                    Singleton<EventLogger>.Instance.LogEventTotal("buy_success_iap","check",product.definition.id,true);
                }
                break;
            // Cancel, validation errors and all other results change nothing.
            case UnityPurchase.eIapResult.cancel:
                break;
            case UnityPurchase.eIapResult.validPurchaseError:
                break;
            default:
                break;
        }
    }
    public bool IsInit { get { return mIapConfig != null && initCompelete; } }

    public bool IsSubscriptionActive()
    {
        if (purchase == null){
            return false;
        }
        // Any exception from the purchase component is swallowed and reported as inactive.
        try
        {
            return purchase.IsSubscriptionActive();
        }
        catch (System.Exception)
        {
        }
        return false;
    }

    public void CheckIapSuccess<Output>(Output result)
    {
        Debug.Log("zczcIAP CheckIapSuccess : " + result);
    }

    private void CheckIapFail(Jalsarix.Network.NetworkError state)
    {
        Debug.Log("zczcIAP CheckIapFail : " + state.message);
    }

}
