/*
 * Runs the story map list inside a scroll view. InitPanel binds each child StoryItemView to the
 * story view model at the same index, computes screen-adjusted scroll positions for the first
 * three items, and may start a guided scroll toward a map that can be unlocked. Notifications
 * drive unlocking (a colour particle plus readying the next item), entering a map (exit and enter
 * animations in a coroutine) and leaving for the event tab. The guided scroll is split between a
 * coroutine and Update, which share guideMapIndex, beginGuideMoveTween, guideMoveTweenFinished and
 * moveTime: the coroutine starts the tween, Update moves the scroll view, and the coroutine then
 * resets the state and sends the follow-up notification.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalsarix;
using Jalsarix.Event;

public class StorysView : PinItemViewBase
{
    [SerializeField]
    private UIScrollView storyScrollView;
    [SerializeField]
    private GameObject unlockMapEffect;
    private List<StoryItemView> storyItems;
    /// <summary>
    /// 中上下三个storyitem的中心点
    /// </summary>
    private Vector3[] storyItemsCenterPos = new Vector3[3] {
        new Vector3(0, 430, 0),
        new Vector3(0, -180, 0),
        new Vector3(0, -430, 0)
    };
    /// <summary>
    /// Start and end points for the guided scroll, derived from the center positions in
    /// InitStoryItemsCenterPos.
    /// </summary>
    private Vector3[] storyItemsGuidePos;
    private bool guideMoveTweenFinished = false;
    private bool beginGuideMoveTween = false;
    private float moveTime = 0;
    /// <summary>
    /// Clones created by EnableColourParticle, kept so that DestroyTempColourPar can remove them.
    /// </summary>
    private List<GameObject> tempColourParticle;

    private bool canTryEnterMap = true;
    /// <summary>
    /// Index of the guide target; it is -1 when no guided scroll is running.
    /// </summary>
    private int guideMapIndex = -1;
    private float moveDuration = 1f;
    protected override void OnItemDestroy()
    {
        DestroyTempColourPar();
    }

    protected override void OnItemStart()
    {
    }

    private void InitStoryItemsCenterPos()
    {
        // The configured screen shape is compared with the device's, within a layout 1920 units
        // tall.
        ScreenModel screen = Resources.Load<ScreenModel>("Config/AndroidScreenConfig");
        float configScreenRate = (float)screen.ScreenHeight / (float)screen.ScreenWidth;
        float currentScreenRate = (float)Screen.height / (float)Screen.width;
        // Example: a 1920x1080 config (ratio 1.778) on a 2340x1080 device (ratio 2.167) gives
        // activeHeight 1920 * 1.219 = 2340, so every position is shifted by (1920 - 2340) / 2 =
        // -210.
        float activeHeight = 1920 * (currentScreenRate / configScreenRate);

        storyItemsGuidePos = new Vector3[3];
        for (int i = 0; i < storyItemsCenterPos.Length; i++)
        {
            storyItemsCenterPos[i] += new Vector3(0, ((float)1920 - activeHeight) / 2f, 0);
            if (i == storyItemsCenterPos.Length - 1)
            {
                // The last position is then mirrored from the first: with the -210 shift, 430
                // becomes 220, and the third position becomes -220 instead of -640.
                storyItemsCenterPos[i] = -storyItemsCenterPos[0];
            }
        }

        for (int i = 0; i < storyItemsCenterPos.Length; i++)
        {
            if (i != storyItemsCenterPos.Length - 1)
            {
                // Guide points sit above the centers, 300 units for the first two and 100 for the
                // last; with the shift above they are 520, -90 and -120.
                storyItemsGuidePos[i] = storyItemsCenterPos[i] + new Vector3(0, 300, 0);
            }
            else
            {
                storyItemsGuidePos[i] = storyItemsCenterPos[i] + new Vector3(0, 100, 0);
            }
        }
    }

    public void InitPanel()
    {
        if (storyItems == null)
        {
            storyItems = new List<StoryItemView>();
        }
        storyItems.Clear();
        // Collected including inactive children, in hierarchy order; item i is paired with view
        // model i, and items beyond the model count are left unbound.
        base.gameObject.GetComponentsInChildren<StoryItemView>(true, storyItems);
        List<StoryItemViewModel> allStoryViewModel = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.GetAllStorysViewModel();
        if (storyItems != null && storyItems.Count > 0 && allStoryViewModel != null)
        {
            for (int i = 0; i < storyItems.Count; i++)
            {
                if (i >= 0 && i < allStoryViewModel.Count)
                {
                    storyItems[i].InitMapItem(allStoryViewModel[i], true);
                }
            }
        }
        GameUIUtils.AdjustItemPanelSortOder(gameObject);

        // Positions are computed after binding and before any guided scroll, which reads
        // storyItemsGuidePos.
        InitStoryItemsCenterPos();

        int guideMapId = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.IsAnyMapCanGuideUnlock();
        // A result of -1 from the manager means there is no map to guide toward.
        if (guideMapId != -1)
        {
            GuideCenterOnCanUnlockMap(guideMapId);
        }
    }

    protected override List<uint> AddNotify()
    {
        notifyList.Add(143u);
        notifyList.Add(144u);
        notifyList.Add(145u);
        return base.AddNotify();
    }

    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);
        switch (notification.name)
        {
            case 143:
                if (notification.param != null && notification.param.Length > 0)
                {
                    // A particle clone is spawned for every unlock notification, even when the map
                    // id matches no item.
                    EnableColourParticle();
                    int unlockingMapId = (int)notification.param[0];
                    int unlockingMapIndex = -1;
                    if (storyItems != null && storyItems.Count > 0)
                    {
                        for (int i = 0; i < storyItems.Count; i++)
                        {
                            if (storyItems[i] != null)
                            {
                                if (storyItems[i].IsMap(unlockingMapId))
                                {
                                    unlockingMapIndex = i;
                                    break;
                                }
                            }
                        }
                    }
                    // The first item holding the unlocked map is found, and the item after it is
                    // told it can now unlock; nothing happens when that map is on the last item or
                    // is not found.
                    if (unlockingMapIndex != -1 && unlockingMapIndex >= 0 && unlockingMapIndex < storyItems.Count - 1)
                    {
                        storyItems[unlockingMapIndex + 1].CanUnlockOnLastMapUnlock();
                    }
                }
                break;

            case 144:
                // canTryEnterMap blocks re-entry while the enter coroutine runs; it turns false only
                // as the coroutine starts, so a request with no enterable item blocks nothing.
                if (notification.param != null && notification.param.Length > 0 && canTryEnterMap)
                {
                    int canEnterMapId = (int)notification.param[0];
                    StoryItemView curStoryItem = null;
                    StoryItemView enterStoryItem = null;
                    if (storyItems != null && storyItems.Count > 0)
                    {
                        // The scan has no break, so when several items match, the last one wins
                        // for both the target and the current map.
                        for (int i = 0; i < storyItems.Count; i++)
                        {
                            if (storyItems[i] != null)
                            {
                                if (storyItems[i].IsMap(canEnterMapId))
                                {
                                    enterStoryItem = storyItems[i];
                                }
                                if (storyItems[i].IsCurrentMap())
                                {
                                    curStoryItem = storyItems[i];
                                }
                            }
                        }
                    }
                    if (enterStoryItem != null && enterStoryItem.CanEnter())
                    {
                        canTryEnterMap = false;
                        StartCoroutine(OnTryEnterMap(curStoryItem, enterStoryItem));
                    }
                }
                break;
            case 145:
                if (notification.param != null && notification.param.Length > 0)
                {
                    AdventureView.SelectState newState = (AdventureView.SelectState)notification.param[0];
                    if (newState == AdventureView.SelectState.Event)
                    {
                        DisableAllStoryItemAnim();
                        DestroyTempColourPar();
                    }
                }
                break;
        }
    }

    IEnumerator OnTryEnterMap(StoryItemView currentItem, StoryItemView enterMap)
    {
        // The current map's exit animation plays for 0.5 s, then the target's enter animation
        // plays with both map tags refreshed, and after another 0.5 s the map is entered.
        if (currentItem != null)
        {
            currentItem.PlayExitMapAnim();
            yield return new WaitForSeconds(0.5f);
        }

        if (enterMap != null)
        {
            enterMap.PlayEnterMapAnim();
            if (currentItem != null)
            {
                currentItem.RefreshMapTag(false, true);
            }
            enterMap.RefreshMapTag(true, true);
            yield return new WaitForSeconds(0.5f);
            enterMap.EnterMap();
        }
        // Released when the sequence ends, which allows the next enter request.
        canTryEnterMap = true;
    }

    public void CenterOnMap(int mapid)
    {
        if (storyScrollView == null)
        {
            return;
        }
        StoryItemView currentItem = null;
        int currentItemIndex = -1;
        if (storyItems != null && storyItems.Count > 0)
        {
            // There is no break here either, so the last matching item is the one centered.
            for (int i = 0; i < storyItems.Count; i++)
            {
                if (storyItems[i] != null && storyItems[i].IsMap(mapid))
                {
                    currentItem = storyItems[i];
                    currentItemIndex = i;
                }
            }
        }

        if (currentItem != null && currentItemIndex != -1)
        {
            StartCoroutine(DelayCenterScrollView(currentItemIndex));
        }
    }

    private int GetMapIndexByMapId(int mapId)
    {
        int mapIndex = -1;
        if (storyItems != null && storyItems.Count > 0)
        {
            for (int i = 0; i < storyItems.Count; i++)
            {
                if (storyItems[i] != null && storyItems[i].IsMap(mapId))
                {
                    mapIndex = i;
                    break;
                }
            }
        }
        return mapIndex;
    }

    public void GuideCenterOnCanUnlockMap(int mapId)
    {
        StartCoroutine(DelayPalyGuideCenterOnCanUnlockMapAnim(mapId));
    }

    IEnumerator DelayPalyGuideCenterOnCanUnlockMapAnim(int unlockMapId)
    {
        // Polls each frame until the panel's own object is active.
        while(!gameObject.activeSelf)
        {
            yield return null;
        }
        guideMapIndex = GetMapIndexByMapId(unlockMapId);
        // Only indices 1 and 2 get a tween: index 0 is already the start point, and indices past
        // the three stored positions have none. In every case the state is reset and the unlock
        // guide notification is sent.
        if (guideMapIndex > 0 && guideMapIndex < storyItemsCenterPos.Length)
        {
            beginGuideMoveTween = true;
            while(!guideMoveTweenFinished)
            {
                yield return null;
            }
        }
        guideMoveTweenFinished = false;
        guideMapIndex = -1;
        moveTime = 0;

        TriggerMapUnlockGuide(unlockMapId);
    }

    void TriggerMapUnlockGuide(int unlockMapId)
    {
        NotificationManager.Instance.SendNotification(156u, unlockMapId);
    }

    void Update()
    {
        if (beginGuideMoveTween)
        {
            // Scrolls linearly from guide point 0 to the target's guide point over moveDuration (1
            // s); the clip offset is set to the negated position so the panel's visible area moves
            // with its transform.
            moveTime += Time.deltaTime;
            if (moveTime <= moveDuration)
            {
                Vector3 lerpPos = Vector3.Lerp(storyItemsGuidePos[0], storyItemsGuidePos[guideMapIndex], moveTime / moveDuration);
                storyScrollView.transform.localPosition = lerpPos;
                storyScrollView.panel.clipOffset = -lerpPos;
            }
            else
            {
                // Once the elapsed time passes the duration, the coroutine waiting on
                // guideMoveTweenFinished is released.
                beginGuideMoveTween = false;
                guideMoveTweenFinished = true;
            }
        }
    }

    public void DisableAllStoryItemAnim()
    {
        if (storyItems != null && storyItems.Count > 0)
        {
            for (int i = 0; i < storyItems.Count; i++)
            {
                if (storyItems[i] != null)
                {
                    storyItems[i].DisableAnim();
                }
            }
        }
    }

    public void CenterOnCurrentMap()
    {
        if (storyScrollView == null)
        {
            return;
        }
        StoryItemView currentItem = null;
        // Starts at 0 and stops at the first item that holds the current map.
        int currentItemIndex = 0;
        if (storyItems != null && storyItems.Count > 0)
        {
            for (int i = 0; i < storyItems.Count; i++)
            {
                if (storyItems[i] != null && storyItems[i].IsCurrentMap())
                {
                    currentItem = storyItems[i];
                    currentItemIndex = i;
                    break;
                }
            }
        }

        if (currentItem != null && currentItemIndex != -1)
        {
            StartCoroutine(DelayCenterScrollView(currentItemIndex));
        }
    }

    IEnumerator DelayCenterScrollView(int index)
    {
        yield return null;
        // Only the first three item indices have stored positions; any other index leaves the
        // scroll view where it is.
        if (storyScrollView != null && storyItems != null && index >= 0 && index < storyItemsCenterPos.Length)
        {
            storyScrollView.transform.localPosition = storyItemsCenterPos[index];
            storyScrollView.panel.clipOffset = storyItemsCenterPos[index] * -1;
        }
    }

    void EnableColourParticle()
    {
        if (unlockMapEffect != null)
        {
            // Clones the effect template at its own position and rotation and under its own
            // parent, then activates the clone.
            GameObject colorfulParticle = Object.Instantiate(unlockMapEffect.gameObject, unlockMapEffect.transform.position, unlockMapEffect.transform.rotation, unlockMapEffect.transform.parent);
            colorfulParticle.SetActive(true);
            if (tempColourParticle == null)
            {
                tempColourParticle = new List<GameObject>();
            }
            tempColourParticle.Add(colorfulParticle);
        }
    }

    void DestroyTempColourPar()
    {
        if (tempColourParticle != null && tempColourParticle.Count > 0)
        {
            // Destroyed entries stay in the list; Unity's null check skips them on later calls.
            for (int i = 0; i < tempColourParticle.Count; i++)
            {
                if (tempColourParticle[i] != null)
                {
                    Object.DestroyImmediate(tempColourParticle[i]);
                }
            }
        }
    }
}
