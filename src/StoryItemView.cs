using UnityEngine;
using Jalsarix;
using Jalsarix.Event;

/// <summary>
/// One map of the story list: its name, whether it is the map being played and, while locked, the
/// button that buys it. A tap on an unlocked map asks the list to enter it (144 with the map id);
/// buying a map tells the list (143 with the map id), which lets the next map be bought.
/// </summary>
public class StoryItemView : PinItemViewBase
{
	[SerializeField]
	private UILabel _MapNameLabel;

	[SerializeField]
	private GameObject _LockRoot;

	[SerializeField]
	private GameObject _CurrentMapTag;

	[SerializeField]
	private GameObject _UnlockBtn;

	[SerializeField]
	private UISprite _UnlockBtnSprite;

	[SerializeField]
	private UILabel _UnlockCostLabel;

	[SerializeField]
	private Animator _MapAnimator;

	private const string ENTER_MAP_ANIM = "EnterMap";

	private const string EXIT_MAP_ANIM = "ExitMap";

	private StoryItemViewModel viewModel;

	private StoryItemViewState state;

	protected override void OnItemStart()
	{
		UIEventListener.Get(gameObject).onClick = OnClickMap;
		UIEventListener.Get(_UnlockBtn).onClick = OnClickUnlock;
	}

	protected override void OnItemDestroy()
	{
	}

	/// <summary>
	/// With refreshTag the current-map tag is set from the model too; without, it is left as it
	/// is.
	/// </summary>
	public void InitMapItem(StoryItemViewModel model, bool refreshTag)
	{
		viewModel = model;
		_MapNameLabel.text = model.mapName;
		if (refreshTag)
		{
			RefreshMapTag(model.isCurrentMap, false);
		}
		RefreshUnlockState();
	}

	public bool IsMap(int mapId)
	{
		return viewModel != null && viewModel.mapId == mapId;
	}

	public bool IsCurrentMap()
	{
		return viewModel != null && viewModel.isCurrentMap;
	}

	public bool CanEnter()
	{
		return viewModel != null && viewModel.unlocked && !viewModel.isCurrentMap;
	}

	/// <summary>
	/// The map before this one was just bought, so this one may be bought now.
	/// </summary>
	public void CanUnlockOnLastMapUnlock()
	{
		viewModel.canUnlock = true;
		RefreshUnlockState();
	}

	/// <summary>
	/// Marks the map as the one played (or not); with playAnim the tag plays its enter animation.
	/// </summary>
	public void RefreshMapTag(bool isCurrentMap, bool playAnim)
	{
		viewModel.isCurrentMap = isCurrentMap;
		_CurrentMapTag.SetActive(isCurrentMap);
		if (playAnim && isCurrentMap)
		{
			TweenScale tagTween = _CurrentMapTag.GetComponent<TweenScale>();
			if (tagTween != null)
			{
				tagTween.ResetToBeginning();
				tagTween.PlayForward();
			}
		}
	}

	public void EnterMap()
	{
		MonoSingleton<EventManager>.Instance.SelectPersistenceMap(viewModel.mapId);
	}

	public void PlayEnterMapAnim()
	{
		_MapAnimator.enabled = true;
		_MapAnimator.Play(ENTER_MAP_ANIM);
	}

	public void PlayExitMapAnim()
	{
		_MapAnimator.enabled = true;
		_MapAnimator.Play(EXIT_MAP_ANIM);
	}

	public void DisableAnim()
	{
		_MapAnimator.enabled = false;
	}

	/// <summary>
	/// Gray while the map cannot be bought (the map before it is locked, or too little money),
	/// orange when it can; an unlocked map has no button.
	/// </summary>
	private void RefreshUnlockState()
	{
		if (viewModel.unlocked)
		{
			state = StoryItemViewState.HasUnlocked;
		}
		else
		{
			state = viewModel.canUnlock && CanAfford() ? StoryItemViewState.MoneyEnough : StoryItemViewState.MoneyNotEnough;
			_UnlockCostLabel.text = viewModel.unlockMapCostOption.currency_type == 0 ? viewModel.unlockMapCost.Get3LengthNum() : viewModel.unlockMapCostOption.unlock_cost_num.ToString();
			_UnlockBtnSprite.spriteName = state == StoryItemViewState.MoneyEnough ? StoryConst.MAP_BTN_ORANGE : StoryConst.MAP_BTN_GRAY;
		}
		_LockRoot.SetActive(!viewModel.unlocked);
		_UnlockBtn.SetActive(!viewModel.unlocked);
	}

	/// <summary>
	/// Currency 0 is the main map's money, 1 the gild.
	/// </summary>
	private bool CanAfford()
	{
		if (viewModel.unlockMapCostOption.currency_type == 0)
		{
			return Singleton<InstanceManager>.Instance.MoneyManager.currentMainUserMoney >= viewModel.unlockMapCost;
		}
		return Singleton<InstanceManager>.Instance.GildManager.IsEnoughGildNumber((int)viewModel.unlockMapCostOption.unlock_cost_num);
	}

	private void OnClickMap(GameObject go)
	{
		if (CanEnter())
		{
			Singleton<SoundManager>.Instance.playButtonClip();
			NotificationManager.Instance.SendNotification(144u, viewModel.mapId);
		}
	}

	private void OnClickUnlock(GameObject go)
	{
		RefreshUnlockState();
		if (state != StoryItemViewState.MoneyEnough)
		{
			return;
		}
		Singleton<SoundManager>.Instance.playButtonClip();
		if (viewModel.unlockMapCostOption.currency_type == 0)
		{
			Singleton<InstanceManager>.Instance.MoneyManager.MinusMainUserMoney(viewModel.unlockMapCost);
		}
		else
		{
			Singleton<InstanceManager>.Instance.GildManager.MinusGildNumber((int)viewModel.unlockMapCostOption.unlock_cost_num);
		}
		MonoSingleton<EventManager>.Instance.UnlockPersistenceMap(viewModel.mapId);
		viewModel.unlocked = true;
		viewModel.canUnlock = false;
		RefreshUnlockState();
		NotificationManager.Instance.SendNotification(143u, viewModel.mapId);
	}
}
