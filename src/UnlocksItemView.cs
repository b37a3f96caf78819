/*
 * Shows one achievement product in the unlocks list: its icon and name, its current count, and
 * either the next milestone with its bonus or a cleared state. UpdateItem must supply the
 * AchieveUnlockModel before OnItemStart runs, because InitView and LoadExpandContent read it. The
 * view button opens UnlockSingleView and passes the same model in a WindowContextData_Params, the
 * context that window's InitWindow expects.
 */
using Jalsarix;
using UnityEngine;
using Logic.Localization;

/// <summary>
/// 解锁single
/// </summary>
public class UnlocksItemView : PinItemViewBase
{

    private const string ICONNAMESTRING = "group_";
    [SerializeField] private UISprite ItemIconSprite;
    [SerializeField] private UILabel ItemName;
    [SerializeField] private GameObject ViewBtn;
    [SerializeField] private Vector3 UnlockedAllLocation;
    [SerializeField] private Vector3 NormalLocation;
    [SerializeField] private GameObject ExpendClear;
    [Header("Expand")]
    [SerializeField] private UILabel NeedNumberLabel;
    [SerializeField] private UILabel CurNumberLabel;
    [Header("Bonus")]
    [SerializeField] private UILabel ItemProfit;
    [SerializeField] private UISprite BonusIcon;
    private AchieveUnlockModel data;

    public void UpdateItem(AchieveUnlockModel proData)
    {
        data = proData;
    }

    protected override void OnItemDestroy()
    {
    }

    protected override void OnItemStart()
    {
        InitView();

        if (ViewBtn != null)
        {

            UIEventListener.Get(ViewBtn).onClick = OnClickItem;
        }

    }

    private void OnClickItem(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        
        WindowContextData_Params windowContextData_Params = new WindowContextData_Params();
        windowContextData_Params.param = data;
        ShowWindowData showWindowData = new ShowWindowData();
        showWindowData.contextData = windowContextData_Params;
        GameUIUtils.OnShowWindow(WindowID.WindowID_UnlockSingleView, showWindowData);
    }

    private void InitView()
    {
        // "99" uses the group_11 icon for both the item and the bonus; other ids build "group_"
        // plus the id.
        if ("99" == data.id)
        {
            ItemIconSprite.spriteName = "group_11"; //全部产业 图标名仍为“全部产业  
            if (BonusIcon != null)
            {
                BonusIcon.spriteName = "group_11";//全部产业 图标名仍为“全部产业 
            }
        }
        else
        {
            ItemIconSprite.spriteName = ICONNAMESTRING + data.id;
        }
        ItemName.text = data.name;

        LoadExpandContent();
    }

    private void LoadExpandContent()
    {
        if (CurNumberLabel != null)
        {
            CurNumberLabel.text = data.target_number.ToString();
        }
        ProductAchieveBonus bonus = Singleton<InstanceManager>.Instance.CSVModelManager.GetAchieveBonus(data.id, data.target_number, true);
        NeedNumberLabel.text = bonus.need_number.ToString();

        // Below the bonus's need_number the next-milestone panel and its bonus are shown; at or
        // above it the cleared panel replaces them and the name moves to UnlockedAllLocation, e.g.
        // target 40 with need 50 shows the milestone, target 50 with need 50 the cleared panel.
        if (data.target_number < bonus.need_number)
        {
            ItemProfit.gameObject.transform.parent.gameObject.SetActive(true);
            NeedNumberLabel.gameObject.transform.parent.gameObject.SetActive(true);
            ExpendClear.SetActive(false);
            ItemName.transform.localPosition = NormalLocation;

            // Speed takes priority when it is not 1; a fractional profit shows in full, e.g. x1.5.
            double multiple = bonus.speed != 1 ? bonus.speed : bonus.profit;
            // The label key follows the same test as the multiple, so speed and profit text are
            // never mixed.
            string typeStr = bonus.speed != 1 ? MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue("milestone:999") : MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue("milestone:1000");
            ItemProfit.text = string.Format("{0} x{1}", typeStr, multiple);
            string bussinesID = bonus.effectBussinessId;
            // BonusIcon may be unassigned, hence the null check; in the cleared state it keeps
            // whatever InitView set.
            if (BonusIcon != null)
            {
                if (bussinesID == "99")
                {
                    BonusIcon.spriteName = "group_11"; //全部产业 图标名仍为“全部产业 
                }
                else
                {
                    BonusIcon.spriteName = ICONNAMESTRING + bonus.effectBussinessId;
                }
            }
        }
        else
        {
            ItemProfit.gameObject.transform.parent.gameObject.SetActive(false);
            NeedNumberLabel.gameObject.transform.parent.gameObject.SetActive(false);
            ExpendClear.SetActive(true);
            ItemName.transform.localPosition = UnlockedAllLocation;
        }
    }
}
