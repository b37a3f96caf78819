/*
 * Shows the unlocks window, a scrollable table with one item per product plus one summary item at
 * the top. For each product it counts how many of that product's achieve bonuses its total_number
 * has reached. The summary row does the same using the lowest total across all products. All of
 * these counts add up to the progress label and fill sprite. After the enter animation, the table
 * is re-laid out and the scroll is reset over several frames.
 */
using System.Collections;
using System.Collections.Generic;
using Jalsarix;
using UnityEngine;

public class UnlocksView : PinWindowBase
{
    [SerializeField]
    private UITexture Background;
    [SerializeField]
    private GameObject UnlockItem;
    [SerializeField]
    private UITable UnlockTable;
    [SerializeField]
    private UIScrollView UnlockScrollView;
    [SerializeField]
    private GameObject CloseButton;

    [SerializeField]
    private UILabel UnlockProgress;
    [SerializeField]
    private UISprite UnlockSprite;
    [SerializeField]
    private UILabel DescLabel;

    /// <summary>
    /// Running totals that UpdateUnlockItemData fills in through ref while InitView builds the
    /// items.
    /// </summary>
    private int totalAchieveNum;
    private int currentAchieveNum;
    
    private ProductManager productManager {
        get {
            return Singleton<InstanceManager>.Instance.ProductManager;
        }
    }

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        // English text gets a tighter line spacing of -14; every other language uses 0.
        DescLabel.spacingY = MonoSingleton<Logic.Localization.LocalizationManager>.Instance.CurLanguage == Logic.Localization.LanguageEnum.EN ? -14 : 0;
        if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
        {
            Background.material = Singleton<AssetBundleManager>.Instance.EventBundleModel.EventBackground;
        }
        InitView();
        UIEventListener.Get(CloseButton).onClick = OnClickClose;
        UnlockTable.Reposition();
        Singleton<EventLogger>.Instance.LogEventTotal ("show_quest", "action", "show");
    }

    protected override void OnEnterAnimationEnd ()
    {
        base.OnEnterAnimationEnd ();
        StartCoroutine(DelayResetScrollView());
    }
    
    /// <summary>
    /// Alternates scroll reset and table reposition one frame apart, so the scroll bounds reflect
    /// the final layout after the enter animation.
    /// </summary>
    private IEnumerator DelayResetScrollView()
    {
        yield return null;
        
        if (UnlockScrollView != null)
        {
            UnlockScrollView.ResetPosition();
        }
        
        yield return null;
        
        UnlockTable.Reposition();
        
        yield return null;
        
        if (UnlockScrollView != null)
        {
            UnlockScrollView.ResetPosition();
        }
    }

    protected override void OnDestroyWindow()
    {
    }

    private void OnClickClose(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip ();
        GameUIUtils.OnCloseWindow(_WindowID);
    }

    void InitView()
    {
        // Starts at int.MaxValue so the first product always lowers it. With no products it stays
        // there, and the summary item then counts all of its bonuses as reached.
        int shortestTotalNum = int.MaxValue;
        int UnlockNum = 0;

        List<RuntimeProductData> datas = productManager.ProductDatas;
        // Created before the loop so the summary item is the table's first child. Its data is
        // filled in only after the minimum total is known.
        GameObject totalBuff = NGUITools.AddChild(UnlockTable.gameObject, UnlockItem);

        for (int i = 0; i < datas.Count; i++)
        {
            AchieveUnlockModel achieve = new AchieveUnlockModel()
            {
                id = datas[i].SaveData.id,
                name = MonoSingleton<Logic.Localization.LocalizationManager>.Instance.GetLocalizationValue(datas[i].DataConfig.localizationKey),
                target_number = datas[i].SaveData.total_number
            };

            GameObject clone = NGUITools.AddChild(UnlockTable.gameObject, UnlockItem);
            
            UpdateUnlockItemData(achieve, ref currentAchieveNum, ref totalAchieveNum, clone);
            
            if (shortestTotalNum > datas[i].SaveData.total_number)
            {
                shortestTotalNum = datas[i].SaveData.total_number;
            }
        }
        
        // Summary entry under id "99". Its target is the smallest product total, so it counts only
        // bonuses that every product has reached.
        var avgAchieve = new AchieveUnlockModel()
        {
            id = "99",
            name = MonoSingleton<Logic.Localization.LocalizationManager>.Instance.GetLocalizationValue("equip:1055"),
            target_number = shortestTotalNum                                     
        };
        
        UpdateUnlockItemData(avgAchieve, ref currentAchieveNum, ref totalAchieveNum, totalBuff);
        
        UnlockProgress.text = currentAchieveNum + "/" + totalAchieveNum;

        UnlockSprite.fillAmount = (float)currentAchieveNum / (float)totalAchieveNum;                                                      
    }

    /// <summary>
    /// Names the item after the achieve id, hands it the model, and adds that id's bonus count to
    /// the total. The reached count is the index of the first bonus whose need_number exceeds the
    /// target, so bonuses are assumed ordered by need_number. For example, needs 25, 50 and 100
    /// with target 60 give index 2, adding 2 reached out of 3.
    /// </summary>
    void UpdateUnlockItemData(AchieveUnlockModel achieve, ref int currentNum, ref int totalNum, GameObject clone)
    {
        clone.name = achieve.id.ToString();
        UnlocksItemView unlocksItemView = clone.GetComponent<UnlocksItemView>();

        List<ProductAchieveBonus> bonuses =
            Singleton<InstanceManager>.Instance.CSVModelManager.GetProductAchieveBonusesById(achieve.id);

        unlocksItemView.UpdateItem(achieve);
            
        totalNum += bonuses.Count;

        int index = bonuses.FindIndex(a => a.need_number > achieve.target_number);

        // No bonus needs more than the target, so every bonus counts as reached.
        if (index == -1)
        {
            currentNum += bonuses.Count;
        }
        else
        {
            currentNum += index;
        }
    }
    
}
