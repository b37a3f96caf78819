/*
 * Shows the milestone list of one achievement product in a window: one row per
 * ProductAchieveBonus, marked locked or unlocked by comparing its need_number with the product's
 * target_number, plus a detail area for the selected row and an overall progress bar.
 * UnlocksItemView opens it with a WindowContextData_Params whose param is the AchieveUnlockModel.
 * InitWindow then loads the bonus list, builds the rows, selects the first milestone and counts
 * the unlocked ones. Rows are named by their list index, which is how clicks and the selection
 * frame map back to a bonus.
 */
using Jalsarix;
using UnityEngine;
using Logic.Localization;
using System;

/// <summary>
/// desc: 单个成就界面
/// </summary>
public class UnlockSingleView : PinWindowBase
{
    [SerializeField] private UITexture Background;
    [SerializeField] private UILabel UnlockName;
    [SerializeField] private UILabel UnlocTitile;
    [SerializeField] private UILabel UnlockDes;
    [SerializeField] private GameObject UnlockItem;
    [SerializeField] private GameObject CloseButton;
    [SerializeField] private GameObject UnlockFrame;
    [SerializeField] private UIGrid UnlockTable;
    [SerializeField] private UIScrollView UnlockItemsSV;
    [SerializeField] private Color Unlock_Label_Speed_Color;
    [SerializeField] private Color Lock_Lable_Speed_Color;
    [SerializeField] private UILabel UnlockProgress;
    [SerializeField] private UISprite UnlockProSprite;
    [SerializeField] private Vector3 lockedNumberPosition;
    [SerializeField] private Vector3 unlockNumberPosition;
    /// <summary>
    /// An id of "99" gets the group_11 icon and the fixed name 所有产业 instead of its own.
    /// </summary>
    private string productId;
    private System.Collections.Generic.List<ProductAchieveBonus> achiveBonusList;
    private AchieveUnlockModel achieveProduct; 
    /// <summary>
    /// 初始化
    /// </summary>
    public void InitView(AchieveUnlockModel achieve)       
    {
        productId = achieve.id;
        UnlocTitile.text = achieve.name;
        // Must run before InitGrid, UpdateItemClickView and RefreshUnlockProgress, which all read
        // achiveBonusList.
        achiveBonusList = Singleton<InstanceManager>.Instance.CSVModelManager.GetProductAchieveBonusesById(achieve.id);
    }

    protected override void InitWindow(Jalsarix.BaseWindowContextData baseWindowContextData)
    {
        if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
        {
            Background.material = Singleton<AssetBundleManager>.Instance.EventBundleModel.EventBackground;
        }
        if (baseWindowContextData is WindowContextData_Params)
        {
            // param must be an AchieveUnlockModel; otherwise achieveProduct is null and InitView
            // throws when it reads its id.
            achieveProduct = (baseWindowContextData as WindowContextData_Params).param as AchieveUnlockModel;
            this.InitView(achieveProduct);
            InitGrid();
            // Selecting index 0 requires at least one bonus entry.
            UpdateItemClickView(achiveBonusList[0]);
            RefreshUnlockProgress();

            Singleton<EventLogger>.Instance.LogEventTotal("show_quest_details", "action", "show_" + achieveProduct.id, false);
        }
        // The close handler is hooked up even when the context carries no product.
        UIEventListener.Get(CloseButton).onClick = CloseWindow;
    }

    protected override void OnEnterAnimationEnd()
    {
        base.OnEnterAnimationEnd();
        // Started after the enter animation; the scroll view is reset one frame later and the grid
        // repositioned one frame after that.
        StartCoroutine(DelayResetScrollView());
    }

    private System.Collections.IEnumerator DelayResetScrollView()
    {
        yield return null;
        if (UnlockItemsSV != null)
        {
            UnlockItemsSV.ResetPosition();
        }
        yield return null;
        UnlockTable.Reposition();
    }

    private void CloseWindow(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(_WindowID, true);
    }

    protected override void OnDestroyWindow()
    {
    }

    private void InitGrid()
    {
        for (int i = 0; i < achiveBonusList.Count; i++)
        {
            Transform numAchiebox = NGUITools.AddChild(UnlockTable.gameObject, UnlockItem).transform;
            // The index as name lets OnClickItem and UpdateItemClickView map a row back to its
            // bonus.
            numAchiebox.name = i.ToString();
            UISprite icon = numAchiebox.Find("ItemIcon").GetComponent<UISprite>();
            if(productId == "99")
            {
                icon.spriteName = "group_11";
            }
            else
            {
                icon.spriteName = "group_" + productId;
            }
            //Item Number
            UILabel itemNumber = numAchiebox.Find("ItemNum").GetComponent<UILabel>();
            itemNumber.text = achiveBonusList[i].need_number.ToString();
            //是否解锁
            bool isLocked = achiveBonusList[i].need_number > achieveProduct.target_number;
            numAchiebox.Find("UnlockItemBG").gameObject.SetActive(!isLocked);
            numAchiebox.Find("LockItemBG").gameObject.SetActive(isLocked);
            numAchiebox.Find("HookIcon").gameObject.SetActive(!isLocked);
            numAchiebox.Find("LockIcon").gameObject.SetActive(isLocked);
            //Item 加速倍数
            UILabel speedLabel = numAchiebox.Find("SpeedNum").GetComponent<UILabel>();
            speedLabel.color = isLocked ? Lock_Lable_Speed_Color : Unlock_Label_Speed_Color;
            itemNumber.gameObject.transform.localPosition = isLocked ? lockedNumberPosition : unlockNumberPosition;
            // When both speed and profit differ from 1, the profit text below overwrites the speed
            // text; when both are 1 the label keeps the prefab's text.
            if (achiveBonusList[i].speed != 1)
            {
                speedLabel.text = string.Format("{0} x{1}", MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue("milestone:999"), achiveBonusList[i].speed);
            }
            //Item 收益倍数
            if (achiveBonusList[i].profit != 1)
            {
                speedLabel.text = string.Format("{0} x{1}", MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue("milestone:1000"), achiveBonusList[i].profit);
            }

            UISprite speedIcon = numAchiebox.Find("SpeedIcon").GetComponent<UISprite>();
            string bussinesID = achiveBonusList[i].effectBussinessId;
            if ("99" == bussinesID)
            {
                speedIcon.spriteName = "group_11"; //全部产业 图标名仍为“全部产业
            }
            else
            {
                speedIcon.spriteName = "group_" + bussinesID;
            }
            numAchiebox.gameObject.SetActive(true);
            UIEventListener.Get(numAchiebox.gameObject).onClick = OnClickItem;
        }
    }

    private void OnClickItem(GameObject go)
    {
        int index;
        // A name that does not parse leaves index 0, which selects the first milestone.
        int.TryParse(go.transform.name, out index);
        if (index < achiveBonusList.Count && index >= 0)
        {
            UpdateItemClickView(achiveBonusList[index]);
        }
        Singleton<SoundManager>.Instance.playButtonClip();
    }

    private void UpdateItemClickView(ProductAchieveBonus achieve)
    {
        string productName;
        if(productId == "99")
        {
            productName = "所有产业";
        }
        else
        {
            productName = achieveProduct.name;
        }
        
        UnlockName.text = string.Format("{0} {1}", achieve.need_number, productName);
        UnlockDes.text = ProductDescribe(achieve);

        // Finds the row by the bonus's list index, matching the names given in InitGrid, then
        // moves the frame under it and resets its local scale and position.
        int index = achiveBonusList.IndexOf(achieve);
        UnlockFrame.transform.parent = UnlockTable.transform.Find(index.ToString());
        UnlockFrame.transform.localScale = Vector3.one;
        UnlockFrame.transform.localPosition = new Vector2(0, -46);
    }

    string ProductDescribe(ProductAchieveBonus bonus)
    {
        string bussinesID = bonus.effectBussinessId;
        string productName;
        if ("99" == bussinesID)
        {
            productName = "所有产业";//全部产业 图标名仍为“全部产业"
        }
        else
        {
            productName = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID(bussinesID).DataConfig.localizationKey);
        }
        // Same priority as the row label: profit replaces speed when both differ from 1, and with
        // both at 1 an empty string is returned. Example: speed 2 with profit 1 gives "{0}的速度 x2"
        // with the product name filled in.
        string describe = string.Empty;
        if (bonus.speed != 1)
        {
            describe = "{0}的速度 x" + bonus.speed;
        }
        if (bonus.profit != 1)
        {
            describe = "{0}的收益 x" + bonus.profit;
        }
        if (string.IsNullOrEmpty(describe))
        {
            return describe;
        }

        return string.Format(describe, productName);
    }

    private void RefreshUnlockProgress()
    {
        int unlockCount = 0;
        for (int i = 0; i < achiveBonusList.Count; i++)
        {
            bool isLocked = achiveBonusList[i].need_number > achieveProduct.target_number;
            if (!isLocked)
            {
                unlockCount++;
            }
        }
        UnlockProgress.text = unlockCount + "/" + achiveBonusList.Count;
        // The float cast avoids integer division, e.g. 3 of 5 unlocked gives "3/5" and a fill of
        // 0.6.
        UnlockProSprite.fillAmount = (float)unlockCount / achiveBonusList.Count;
    }


}
