/*
 * Base view for a gift box item. On start it finds its child widgets by fixed paths, lets the
 * subclass load data, sets the state to Idle, lets the subclass adjust it, draws the matching
 * layout and hooks the background as the open button. _CurState selects one of three layouts: idle
 * with progress, open-ready with the open label and animator running, or the empty label at the
 * limit. A click opens only in Achieve with a view model present: the subclass claims, then the
 * state is recomputed and the layout redrawn.
 */
using UnityEngine;
using Jalsarix;

public abstract class BaseGiftBox : PinItemViewBase
{
    public enum GiftBoxState
    {
        [System.ComponentModel.DescriptionAttribute("默认")]
        Idle,
        [System.ComponentModel.DescriptionAttribute("可打开")]
        Achieve,
        [System.ComponentModel.DescriptionAttribute("打开中")]
        Opening,
        [System.ComponentModel.DescriptionAttribute("打开后")]
        Opened,
        [System.ComponentModel.DescriptionAttribute("达到上限")]
        ReachLimit,
    }

    /// <summary>
    /// Background sprite for the idle and limit layouts; SPRITE_OPEN is used for the open-ready
    /// layout.
    /// </summary>
    const string SPRITE_NORMAL = "Task_Tycoon_BG";
    const string SPRITE_OPEN = "Task_Tycoon_Btn";

    protected UILabel _BoxEmptyLabel;
    protected UILabel _BoxOpenLabel;
    protected UISprite _BoxBackground;
    protected UISprite _BoxSprite;
    protected GameObject _BoxNormalStateRoot;
    protected GameObject _BoxBtn;
    private Animator _BoxAnimtor;

    /// <summary>
    /// Current state; subclasses change it through UpdateViewState by reference, and
    /// LoadViewWithState draws from it.
    /// </summary>
    protected GiftBoxState _CurState;

    /// <summary>
    /// Local position the animator's object is put back to whenever the animation is switched off.
    /// </summary>
    public Vector3 GiftBoxIconPos;

    protected GiftBoxManager mGiftBoxManager
    {
        get
        {
            // Looked up from the instance manager on every access rather than cached.
            return InstanceManager.Instance.GiftBoxManager;
        }
    }

    protected override void OnItemStart ()
    {
        // Components must exist before InitData and the first LoadViewWithState, which touch the
        // labels and sprites; if a child path is missing, Find returns null and GetComponent
        // throws.
        InitComponents();
        InitData();
        // Start from Idle so a subclass that only promotes Idle to Achieve can act on the first
        // pass.
        _CurState = GiftBoxState.Idle;
        UpdateViewState(ref _CurState);
        LoadViewWithState();
        UIEventListener.Get(_BoxBtn).onClick = OnClickOpen;

        // Subclass hook runs last, after the first layout is drawn and the click handler is set.
        OnGiftBoxItemStart();
    }

    protected override void OnItemDestroy()
    {

    }

    void InitComponents()
    {
        _BoxEmptyLabel = transform.Find("empty_label").GetComponent<UILabel>();
        _BoxOpenLabel = transform.Find("box_open_label").GetComponent<UILabel>();
        _BoxBackground = transform.Find("box_background").GetComponent<UISprite>();
        _BoxSprite = transform.Find("box_sprite_root/box_sprite").GetComponent<UISprite>();
        _BoxAnimtor = transform.Find("box_sprite_root").GetComponent<Animator>();
        // The background object doubles as the click target.
        _BoxBtn = transform.Find("box_background").gameObject;
        _BoxNormalStateRoot = transform.Find("satte_progress").gameObject;
    }

    protected virtual void InitData()
    {

    }

    void OnClickOpen(GameObject go)
    {
        // Clicks in any other state, or without a view model, do nothing.
        if (GetViewModel() != null && _CurState == GiftBoxState.Achieve)
        {
            SoundManager.Instance.playAchieveClip();
            OpenGiftBox();
        }
    }

    void OpenGiftBox()
    {
        // Claim first so the state update sees post-claim data.
        ClaimGiftBox();
        UpdateViewState(ref _CurState);
        LoadViewWithState();
    }

    protected void LoadViewWithState()
    {
        // Achieve, Opening and Opened share the open layout; a value outside the enum draws
        // nothing.
        switch (_CurState)
        {
            case GiftBoxState.Idle:
                LoadIdleView();
                break;
            case GiftBoxState.Achieve:
                LoadChestOpenView();
                break;
            case GiftBoxState.Opening:
                LoadChestOpenView();
                break;
            case GiftBoxState.Opened:
                LoadChestOpenView();
                break;
            case GiftBoxState.ReachLimit:
                LoadReachLimitView();
                break;
        }
    }

    protected abstract GiftBoxViewModel GetViewModel();

    /// <summary>
    /// Gets the current state by reference and may replace it; OnItemStart always passes Idle.
    /// </summary>
    protected abstract void UpdateViewState(ref GiftBoxState state);

    protected abstract void OnGiftBoxItemStart();

    protected abstract string EmptyDescription();

    protected abstract string GiftBoxSpriteName();

    protected abstract void ClaimGiftBox();

    // 礼包箱子默认状态
    protected virtual void LoadIdleView()
    {
        // Hides both labels and shows the box sprite and progress root; the animator is stopped
        // and the icon reset.
        _BoxEmptyLabel.gameObject.SetActive(false);
        _BoxOpenLabel.gameObject.SetActive(false);
        _BoxSprite.gameObject.SetActive(true);
        _BoxNormalStateRoot.gameObject.SetActive(true);
        _BoxBackground.spriteName = SPRITE_NORMAL;
        _BoxSprite.spriteName = GiftBoxSpriteName();
        RefreshChestBoxAnim(false);
    }

    // 礼包箱子达到上线状态
    void LoadReachLimitView()
    {
        // Only the empty label stays visible, with the subclass's text; box sprite and progress
        // are hidden.
        _BoxEmptyLabel.gameObject.SetActive(true);
        _BoxOpenLabel.gameObject.SetActive(false);
        _BoxSprite.gameObject.SetActive(false);
        _BoxNormalStateRoot.gameObject.SetActive(false);
        _BoxBackground.spriteName = SPRITE_NORMAL;
        _BoxEmptyLabel.text = EmptyDescription();
        RefreshChestBoxAnim(false);
    }

    // 礼包箱子 Open 达成可开打状态
    void LoadChestOpenView()
    {
        // Shows the open label with the animator running and hides the progress root.
        _BoxEmptyLabel.gameObject.SetActive(false);
        _BoxOpenLabel.gameObject.SetActive(true);
        _BoxSprite.gameObject.SetActive(true);
        _BoxNormalStateRoot.gameObject.SetActive(false);
        _BoxBackground.spriteName = SPRITE_OPEN;
        _BoxSprite.spriteName = GiftBoxSpriteName();
        RefreshChestBoxAnim(true);
    }

    void RefreshChestBoxAnim(bool active)
    {
        // A disabled animator leaves the sprite where its last frame put it, so rotation and
        // position are restored here.
        _BoxAnimtor.enabled = active;
        if (!active)
        {
            _BoxSprite.transform.rotation = Quaternion.identity;
            _BoxAnimtor.transform.localPosition = GiftBoxIconPos;
        }
    }
}
