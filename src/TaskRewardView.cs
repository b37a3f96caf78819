/*
 * Shows a queue of rewards one at a time in a popup: each tap on the mask fades the current reward
 * out, loads the next after _Delay seconds, and closes the window after the last one.
 * ShowTaskRewardView is the entry point; if the popup is already open it sends notification 119u,
 * and HandleNoti appends those rewards to mRewardNumModel behind the ones still waiting. LoadData
 * shows the icon for a reward's type and, for most types, sends a notification carrying the
 * amount. Closing sends 157u from OnDestroyWindow.
 */
using Jalsarix;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using View.Feature.Equipment;

/// <summary>
/// 奖励组件
/// </summary>
public class TaskRewardView : PinWindowBase
{
    [SerializeField] private UILabel _NumberLabel;
    [SerializeField] private UISprite _PropSprite;
    [SerializeField] private UISprite _GoldSprite;
    [SerializeField] private UISprite _ExpressSprite;
    [SerializeField] private UISprite _GildSprite;
    [SerializeField] private UISprite _AchievementSprite;
    [SerializeField] private UISprite _MapStarSprite;
    [SerializeField] private SampleEquipItem _equipItem;
    [SerializeField] private TweenAlpha _DisappearAnim;
    [SerializeField] private GameObject _MaskObj;
    [SerializeField] private float _Delay = 0.5f;
    [SerializeField] private WindowTweenAnim mWindowShowTweenAnim; 
    /// <summary>
    /// The queue of rewards; index points at the one currently shown and only moves forward.
    /// </summary>
    private List<RewardModel> mRewardNumModel;

    private int index;
    public static void ShowTaskRewardView(params TaskRewardNumModel[] rewardModel)
    {
        // When the popup is already open the rewards are forwarded as a list instead of opening a
        // second window; a null array is sent as null, which HandleNoti ignores.
        if (GameUIUtils.IsShowWindow(WindowID.WindowID_TaskRewardView))
        {
            NotificationManager.Instance.SendNotification(119u, new object[] { rewardModel?.ToList() });
            Debugger.Log("add reward");
        }
        else
        {
            Debugger.Log("claim reward");
            // With the popup closed, a null or empty array opens nothing.
            if (rewardModel != null && rewardModel.Length > 0)
            {
                RewardModel[] list = new RewardModel[rewardModel.Length];
                for (int i = 0; i < rewardModel.Length; i++)
                {
                    // Copies type, number and param of each entry into a RewardModel, the form the
                    // window keeps.
                    list[i] = new RewardModel(rewardModel[i].type, rewardModel[i].number, rewardModel[i].param);
                }
                WindowContextData_RewardView contextData = new WindowContextData_RewardView(list);
                ShowWindowData data = new ShowWindowData();
                data.contextData = contextData;
                GameUIUtils.OnShowWindow(WindowID.WindowID_TaskRewardView, data);
            }
        }
    }

    override protected void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        mRewardNumModel = new List<RewardModel>();
        WindowContextData_RewardView mWindowContextData = baseWindowContextData as WindowContextData_RewardView;
        if (mWindowContextData != null)
            mRewardNumModel.AddRange(mWindowContextData.RewardModels);
        index = 0;
        _PropSprite.gameObject.SetActive(false);
        _GoldSprite.gameObject.SetActive(false);
        _ExpressSprite.gameObject.SetActive(false);
        _equipItem.gameObject.SetActive(false);
        if(index < mRewardNumModel.Count)
            LoadNextView(true);
        UIEventListener.Get(_MaskObj).onClick = OnClickMask;

    }

    private void OnClickMask(GameObject go)
    {
        index++;
        // The current reward fades out first, and the next one loads after _Delay seconds so the
        // fade can finish; taps meanwhile are ignored until it has loaded.
        UIEventListener.Get(_MaskObj).onClick = null;
        AnimateDisapper();
        // The count is read at tap time, so rewards appended by 119u while the popup is open are
        // still shown, e.g. 2 queued plus 1 added gives 3 taps before the window closes.
        if (mRewardNumModel != null && index < mRewardNumModel.Count)
        {
            StartCoroutine(AnimShowNextView(_Delay));
        }
        else
        {
            StartCoroutine(delayClose(0f));
        }
    }




    private System.Collections.IEnumerator AnimShowNextView(float delay)
    {
        yield return new WaitForSeconds(delay);
        AnimateShow();
        LoadNextView();
        // Restores the tap handler removed in OnClickMask once the next reward is showing.
        UIEventListener.Get(_MaskObj).onClick = OnClickMask;
    }
    private System.Collections.IEnumerator delayClose(float delay)
    {
        yield return new WaitForSeconds(delay);
        CloseView();
    }

    private void AnimateShow(bool isInit = false)
    {
        if (isInit)
        {
            return;
        }
        else
        {
            // Reversing the fade brings the content back in while the window's show tween replays.
            _DisappearAnim.PlayReverse();
            mWindowShowTweenAnim.Play();
        }
    }

    private void AnimateDisapper()
    {
        _DisappearAnim.PlayForward();
    }

    private void LoadData(RewardModel model)
    {
        // Hides every reward icon first so only the one for this type stays visible.
        _PropSprite.gameObject.SetActive(false);
        _GoldSprite.gameObject.SetActive(false);
        _ExpressSprite.gameObject.SetActive(false);
        _equipItem.gameObject.SetActive(false);
        _GildSprite.gameObject.SetActive(false);
        _AchievementSprite.gameObject.SetActive(false);
        _MapStarSprite.gameObject.SetActive(false);

        int type = model.type;
        double number = model.number;
        switch (type)
        {
            case (int)RewardType.INCOME://收益
                _GoldSprite.gameObject.SetActive(true);
                // Concatenation prints the double as is, e.g. 1500 gives x1500 and 2.5 gives x2.5;
                // the notification payload casts to int, which truncates 2.5 to 2.
                _NumberLabel.text = "x" + number;
                NotificationManager.Instance.SendNotification(NotifyTypes.UpdateShowDiamondNumber, new object[] { (int)number });
                break;
            case (int)RewardType.EXPRESS://快递
                _ExpressSprite.gameObject.SetActive(true);
                _NumberLabel.text = "x" + number;
                NotificationManager.Instance.SendNotification(NotifyTypes.UpdateCashExpressNumber, new object[] { (int)number });
                break;
            case (int)RewardType.PROP://道具
                _PropSprite.gameObject.SetActive(true);
                // For props the number picks the icon instead of an amount: 2, 3 and 4 select the
                // three Congratulations icons, and any other value keeps the sprite left from an
                // earlier prop reward.
                _NumberLabel.text = "x1";
                int propIcon = (int)model.number;
                switch (propIcon)
                {
                    case 2:
                        _PropSprite.spriteName = "Congratulations_Icon_1";
                        break;
                    case 3:
                        _PropSprite.spriteName = "Congratulations_Icon_2";
                        break;
                    case 4:
                        _PropSprite.spriteName = "Congratulations_Icon_3";
                        break;
                    default:
                        break;
                }
                NotificationManager.Instance.SendNotification(NotifyTypes.UpdateSkipItemNumber, new object[] { (int)number });
                break;
            case (int)RewardType.GILD://金箔
                _GildSprite.gameObject.SetActive(true);
                _NumberLabel.text = "x" + number;
                NotificationManager.Instance.SendNotification(NotifyTypes.UpdateGuildNumber, new object[] { (int)number });
                break;
            // Achievement and equipment rewards only update the display and send no notification
            // here.
            case (int)RewardType.ACHIEVEMENT://成就
                _AchievementSprite.gameObject.SetActive(true);
                _NumberLabel.text = "x" + number;
                break;
            case (int)RewardType.EQUIPMENT://装备礼包
                _equipItem.gameObject.SetActive(true);
                // param must be a SuitViewModel for this type; the cast throws otherwise.
                _equipItem.SetSuitViewModel((SuitViewModel)model.param);
                _NumberLabel.text = "x" + number;
                break;
            case (int)RewardType.MAP_STAR://地图星星
                _MapStarSprite.gameObject.SetActive(true);
                _NumberLabel.text = "x" + number;
                NotificationManager.Instance.SendNotification(NotificationDefine.NOTI_MAP_LEVEL_ADDED, new object[] { (int)number });
                break;
            default:
                break;
        }
    }

    private void CloseView()
    {
        GameUIUtils.OnCloseWindow(WindowID,true);
    }

    private void LoadNextView(bool isInited = false)
    {
        // Callers load only when index < Count, so the modulo returns index unchanged, e.g. 2 % 5
        // = 2.
        LoadData(mRewardNumModel[index % mRewardNumModel.Count]);
        AnimateShow(isInited);
    }

    protected override void OnDestroyWindow()
    {
        NotificationManager.Instance.SendNotification(157u, new object[] { });
    }

    protected override List<uint> AddNotify()
    {
        notifyList.Add(119u);
        // notifyList gets 119u before the base call, whose result is returned.
        return base.AddNotify();
    }
    protected override void HandleNoti(Notification notification)
    {
        // Base handling runs first; 119u then appends each entry as a RewardModel, and a param
        // that is not a List<TaskRewardNumModel> is ignored.
        base.HandleNoti(notification);

        if (notification.name == 119u)
        {
            List<TaskRewardNumModel> models = notification.param[0] as List<TaskRewardNumModel>;
            if(models != null)
            {
                for (int i = 0; i < models.Count; i++)
                {
                    mRewardNumModel.Add(new RewardModel(models[i].type, models[i].number, models[i].param));
                }
            }
        }
    }


}
