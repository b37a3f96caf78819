/*
 * Caches the ads reward receipt and slots state as objects, converting them to and from JSON
 * strings kept by LevelDataManager and CommonDataManager. The receipt is built once, re-dated to
 * today and written back; the slots state is re-parsed on every read.
 */
using LitJson;
using Jalsarix;
using System;

public class UserDataManager
{
    private AdsRewardReceipt adsRewardReceipt;
    private SlotsStateModel slotsStateModel;

    public UserDataManager()
    {
    }

    public AdsRewardReceipt AdsRewardReceipt
    {
        get
        {
            if (adsRewardReceipt == null)
            {
                InitWatchAdsReceipt();
            }
            return adsRewardReceipt;
        }
    }

    private void InitWatchAdsReceipt()
    {
        string adsRewardReceiptStr = Singleton<LevelDataManager>.Instance.AdsRewardReceipt;
        if (adsRewardReceiptStr == string.Empty)
        {
            adsRewardReceipt = new AdsRewardReceipt();
        }
        else 
        {
            adsRewardReceipt = JsonMapper.ToObject<AdsRewardReceipt>(adsRewardReceiptStr);
            if (adsRewardReceipt == null)
            {
                adsRewardReceipt = new AdsRewardReceipt();
            }    
            // Only the date is reset here; other stored fields are kept.
            if (adsRewardReceipt.date != DateTime.Now.Date)
            {
                adsRewardReceipt.date = DateTime.Now.Date;
            }
        }
        // Runs on both branches, so a new or re-dated receipt is stored immediately.
        Singleton<LevelDataManager>.Instance.AdsRewardReceipt = JsonMapper.ToJson(adsRewardReceipt);
    }

    public SlotsStateModel SlotsState
    {
        get
        {
            if (slotsStateModel == null)
            {
                slotsStateModel = new SlotsStateModel();
            }
            // Each read replaces the cached object, so edits to a returned instance are lost
            // unless assigned back.
            string slotStateStr = Singleton<CommonDataManager>.Instance.SlotsState;
            if (!slotStateStr.Equals(string.Empty))
            {
                slotsStateModel = JsonMapper.ToObject<SlotsStateModel>(slotStateStr);
            }
            return slotsStateModel;
        }
        set{
            // Null is ignored, leaving cache and stored string unchanged.
            if (value != null)
            {
                slotsStateModel = value;
                Singleton<CommonDataManager>.Instance.SlotsState = JsonMapper.ToJson(value);
            }
        }
    }

    public void AddFreeBonusSuccessTimes()
    {
        Singleton<LevelDataManager>.Instance.FreeBonusSuccessTimes++;
    }
}
