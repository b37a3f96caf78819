/*
 * Fills the manager window with one ManagerItemView per model from DirectorManager and keeps the
 * no-manager characters in step with the list. InitWindow builds the items and schedules a delayed
 * layout pass, WindowUpdate hands the model list to DirectorManager every frame, and
 * MANAGER_REMOVE notices from removed items make the window recheck whether any item remains.
 */
using UnityEngine;
using Jalsarix;
using System.Collections.Generic;
using System.Collections;

public class ManagerView : PinWindowBase
{
    #region fields
    [SerializeField]
    private GameObject _CloseBtn;
    [SerializeField]
    private GameObject _ManagerItemPrefab;

    [SerializeField]
    private UITable managerGrid;
    [SerializeField]
    private UIScrollView managerScrollView;
    [SerializeField]
    private UITexture _Background;

    [SerializeField]
    private GameObject _CharacterNoManagerRoot;// 无经理时Miller和助理角色

    private List<ManagerViewModel> manageModelList;
    #endregion
    #region methods

	protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        // Map levels swap in the background from the event bundle.
        if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
        {
            _Background.material = Singleton<AssetBundleManager>.Instance.EventBundleModel.EventBackground;
        }
        
        manageModelList = Singleton<InstanceManager>.Instance.DirectorManager.ManagerModelList;
        UIEventListener.Get(_CloseBtn).onClick = this.CloseWindows;
        foreach (ManagerViewModel viewModel in manageModelList)
        {
            GameObject obj = NGUITools.AddChild(managerGrid.gameObject, _ManagerItemPrefab);
            // Each item is named by its manager ID and tied to the shared scroll view so drags on
            // it scroll the list.
            obj.name = viewModel.ID.ToString();
            obj.GetComponent<ManagerItemView>().Init(viewModel);
            obj.GetComponent<UIDragScrollView>().scrollView = managerScrollView;
        }
        // A null or empty list shows the characters meant for having no managers.
        if (manageModelList != null && manageModelList.Count > 0)
        {
            RefreshCharacterNoManagerRootActive(false);
        }
        else
        {
            RefreshCharacterNoManagerRootActive(true);
        }
        // 需要等一帧后时候重设位置
        StartCoroutine(RepositionScroller());
    }

    private IEnumerator RepositionScroller()
    {
        // The first wait puts the layout one frame after the items are added; ResetPosition and
        // Reposition then place them, and after a second frame RestrictWithinBounds pulls the view
        // back inside its bounds.
        yield return null;
        managerScrollView.ResetPosition();
        managerGrid.Reposition();
        yield return null;
        managerScrollView.RestrictWithinBounds(false);
    }

    protected override void WindowUpdate()
    {
        // The items hold the window's own models; each affordability flip reaches its item as 224.
        Singleton<InstanceManager>.Instance.DirectorManager.SendAffordFlips(manageModelList);
    }

    protected override List<uint> AddNotify()
    {
        notifyList.Add(NotificationName.MANAGER_REMOVE);
        return base.AddNotify();
    }

    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);
        if (notification.name == NotificationName.MANAGER_REMOVE)
        {
            // Counts the table's children when the notice arrives, which ManagerItemView sends
            // right after destroying its own object.
            if (managerGrid != null && managerGrid.transform.childCount > 0)
            {
                RefreshCharacterNoManagerRootActive(false);
            }
            else
            {
                RefreshCharacterNoManagerRootActive(true);
            }
        }
    }

    protected override void OnDestroyWindow()
    {
    }

    private void CloseWindows(GameObject obj)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(WindowID.WindowID_ManagerView, true);
    }
    #endregion

    /// <summary>
    /// 刷新Miller和WP助理角色的状态
    /// </summary>
    /// <param name="active"></param>
    private void RefreshCharacterNoManagerRootActive(bool active)
    {
        // The character root is optional; when it is unassigned the toggle is skipped.
        if (_CharacterNoManagerRoot != null)
        {
            _CharacterNoManagerRoot.SetActive(active); 
        }
    }
	
}
