/*
 * Runs the flying free-bonus item. On open it picks one of the _PathRoots (cycling in debug,
 * random otherwise), takes that root's child positions as waypoints and moves _Item along them
 * with DOTween over nine seconds, closing when the path ends. The FreeBonusManager view model,
 * chosen by pure ad mode, decides whether a tap claims directly or opens the full free bonus
 * window, and which reward icon shows. Notification 108 with an amount drops money at the item,
 * opens the number pop-up, sends it notification 109 and closes this window.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalsarix;
using Logic.Localization;
using DG.Tweening;
using System.Collections;

public class FreeBonusAnimView : PinWindowBase
{
    [SerializeField]
    private UISprite _Item;
    [SerializeField]
    private GameObject[] _PathRoots;
    [SerializeField]
    private GameObject _AdRoot;
    [SerializeField]
    private GameObject _Gold;
    [SerializeField]
    private GameObject _Money;
    [SerializeField]
    private SequenceSprite _flySeSprite;

    /// <summary>
    /// Seconds the item takes to cover the whole path.
    /// </summary>
    const float duration = 9f;

    Vector3[] _PathPoints;

    /// <summary>
    /// Static so the debug path index keeps advancing across window instances.
    /// </summary>
    private static int testCount = 0;
    private int pathIndex;

    [SerializeField] private float _SoundDelay;

    private const string NORAML_FREE_BONUS_IMG = "FreeBonus_Img";

    private const string XMS_FREE_BONUS_IMG = "XmasFreeBonus_Img";
    
    private bool isDirect;
    private string event_tag = "money";

    protected override void InitWindow (BaseWindowContextData baseWindowContextData)
    {
        InitView();
        // Debug builds cycle through the paths; otherwise one is chosen at random.
        if (DebugManager.Instance.IsDebug)
        {
            StartPath(SelectTestPath());
        }
        else
        {
            StartPath(SelectRandomPath());
        }

        MonoSingleton<FreeBonusManager>.Instance.UpdateShowTime();
        // The appear sound plays after _SoundDelay seconds through a coroutine.
        StartCoroutine(DelayPlaySound(SoundManager.Instance.playDogAppear, _SoundDelay));
    }

    IEnumerator DelayPlaySound(System.Action playAction, float delay)
    {
        yield return new WaitForSeconds(delay);
        playAction();
    }

    private void InitView()
    {
        _flySeSprite.SpritePrefix = XmasThemeManager.GetInstance().ShouldApply ? XMS_FREE_BONUS_IMG : NORAML_FREE_BONUS_IMG;
        UIEventListener.Get(_Item.gameObject).onClick = OnClickFlyItem;
        FreeBonusViewModel viewmodel;
        // Pure ad mode reads the crazy-mode view model, otherwise the normal one.
        if (SwitchersManager.Instance.PureAdMode) {
            viewmodel = MonoSingleton<FreeBonusManager>.Instance.FreeBonusViewModel_CrazyMode;
        }
        else {
            viewmodel = MonoSingleton<FreeBonusManager>.Instance.FreeBonusViewModel_NormalMode;
        }

        isDirect = viewmodel.direct;
        // A direct bonus hides the ad root. Otherwise the name picks the gold or money icon, and a
        // name other than diamond or cash leaves both icons as they were.
        if (isDirect) {
            _AdRoot.SetActive(false);
        }
        else {
            _AdRoot.SetActive(true);
            switch (viewmodel.name)
            {
                case "diamond":
                    _Gold.SetActive(true);
                    _Money.SetActive(false);
                    event_tag = "gold";
                    break;
                case "cash":
                    _Gold.SetActive(false);
                    _Money.SetActive(true);
                    event_tag = "money";
                    break;
            }
        }
    }

    private void OnClickFlyItem(GameObject go)
    {
        // Direct mode claims on the spot; otherwise the tap opens the full free bonus window.
        if (isDirect)
        {
            EventLogger.Instance.LogEventTotal("click_dog_bonus","action","small");
            MonoSingleton<FreeBonusManager>.Instance.Cliam("fly_freebonus");
            MonoSingleton<FreeBonusManager>.Instance.UpdateHasWatch();
            NotificationManager.Instance.SendNotification(110u);

        }
        else
        {
            EventLogger.Instance.LogEventTotal("click_dog_bonus","action","big");
            SoundManager.Instance.playDogClaim();
            MonoSingleton<FreeBonusManager>.Instance.ShowFreebonusView();
            // Hands over to the full window and closes this one at once.
            CloseWindow();
        }

    }

    protected override List<uint> AddNotify ()
    {
        notifyList.Add(108);
        return base.AddNotify ();
    }

    protected override void HandleNoti (Notification notification)
    {
        base.HandleNoti (notification);
        // The window closes on notification 108 even when param[0] is not a BigNumber; only the
        // drop and pop-up need the amount.
        if (notification.name == 108 && notification.param != null && notification.param.Length>0)
        {
            var num = notification.param[0] as BigNumber;
            if (num != null)
            {
                ManyMoneyManager.Instance.ShowDropMoney(num, _Item.transform.localPosition);
                // The number window is shown before 109 is sent, so it exists to receive the
                // amount and start position.
                GameUIUtils.OnShowWindow(WindowID.WindowID_FlyMoneyNumView, null);
                NotificationManager.Instance.SendNotification(109u, num, _Item.transform.localPosition);
            }
            CloseWindow();
        }
    }

    protected override void OnDestroyWindow ()
    {
    }

    private GameObject SelectRandomPath()
    {
        int pathCount = _PathRoots.Length;
        // The int overload excludes the upper bound, so 3 roots give index 0, 1 or 2.
        pathIndex = UnityEngine.Random.Range(0, pathCount);
        return _PathRoots[pathIndex];
    }

    GameObject SelectTestPath()
    {
        int pathCount = _PathRoots.Length;
        testCount++;
        // The counter goes up before the modulo, so with 3 roots debug runs use 1, 2, 0, 1, and so
        // on.
        pathIndex = (testCount) % pathCount;
        return _PathRoots[pathIndex];
    }

    private void StartPath(GameObject pathRoot)
    {
        // The item and money icon are mirrored against the root's x scale; a root with x scale 1
        // gives -1.
        _Item.transform.localScale = new Vector3(-pathRoot.transform.localScale.x,1,1);
        _Money.transform.localScale = new Vector3(-pathRoot.transform.localScale.x,1,1);
        _Item.gameObject.SetActive(true);

        //Count
        int length = pathRoot.transform.childCount;
        _PathPoints = new Vector3[length];
        for (int i = 0; i < length; ++i)
        {
            // Children's world positions, in sibling order, become the waypoints; the first one is
            // also the start position.
            _PathPoints[i] = pathRoot.transform.GetChild(i).transform.position;
        }

        //Move
        _Item.transform.position = _PathPoints[0];
        // Linear path in TopDown2D mode with resolution 10 and a black gizmo colour; on completion
        // the manager's current ID advances and the window closes.
        _Item.transform.DOPath(_PathPoints, duration, PathType.Linear, PathMode.TopDown2D, 10, Color.black).OnComplete(OnPathAnimationCompelete);
    }

    private void OnPathAnimationCompelete()
    {
        MonoSingleton<FreeBonusManager>.Instance.UpdateCurrentID();
        CloseWindow();
    }

    private void CloseWindow()
    {
        GameUIUtils.OnCloseWindow(WindowID.WindowID_FreeBonusAnimView, true);
    }

    private void OnDrawGizmos()
    {
        if (_PathRoots != null)
            foreach (GameObject pathRoot in _PathRoots)
            {
                // Inactive roots are skipped; each child of an active root gets an icon in the
                // scene view.
                if (pathRoot.activeInHierarchy)
                    for (int i = 0, length = pathRoot.transform.childCount; i < length; ++i)
                    {
                    Transform c = pathRoot.transform.GetChild(i);
                        Gizmos.DrawIcon(c.position, "Light Gizmo.tiff", true);
                    }
            }
    }
}
