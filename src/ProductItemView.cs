/*
 * Drives one product row in a list of production lines. It shows either a locked purchase card or
 * the unlocked card with buy cost, revenue, owned count, countdown, progress bars and a moving
 * conveyor, and it can swap between a normal and a gold skin. OnItemStart caches effect colours,
 * default atlases and the icon animation, wires the buttons and calls InitView, which draws
 * everything from the RuntimeProductData held in data. Afterwards Update advances the progress bar
 * and conveyor every frame, redraws cost and revenue every 0.3 seconds and rewrites the countdown
 * about once a second. HandleNoti reacts to game notifications by redrawing the affected parts,
 * while the button handlers spend money or gild currency through the manager singletons.
 */
using UnityEngine;
using Jalsarix;
using Logic.Localization;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Overrides the OnItemStart, OnItemDestroy, AddNotify and HandleNoti hooks of PinItemViewBase; the
/// notifyList filled in AddNotify is inherited from that base.
/// </summary>
public class ProductItemView : PinItemViewBase
{
	/// <summary>
	/// Sprite name prefixes that are joined with DataConfig.id, so a product with id "3" uses
	/// "group_3" for its lock icon and "BG_3" for its group background.
	/// </summary>
	private const string ITEM_ICON_SPRITE = "group_";
	private const string ITEM_GROUP_SPRITE = "group2_";
	private const string ITEM_BACKGROUND_SPRITE = "BG_";
	private const string EXPAND_CONST_STRING = "花费x";
	private const string HAS_MANAGER_SPRITE = "Home_Manager_Button2";
	private const string NO_MANAGER_SPRITE = "Home_Manager_Button1";
	/// <summary>
	/// Format string used by RefreshProductItemBuyProfitEnter, with gild.profit placed into {0}.
	/// </summary>
	private string ProfitStrFormat = "获得收益x{0}";
	/// <summary>
	/// HTML colour strings that OnItemStart parses into GildEnoughColor and GildNoEnoughColor.
	/// </summary>
	private string GildEnoughColorStr = "#392900";
	private string GildNoEnoughColorStr = "#AB2626";
	/// <summary>
	/// Countdown text colours: the first is used while the product is gold, and the second on maps
	/// without an event or persistence theme.
	/// </summary>
	[SerializeField] private Color ProductTimeGildColor = Color.white; 
	[SerializeField] private Color ProductTimeNoGildColor = Color.white;
	private Color GildEnoughColor = Color.white;
	private Color GildNoEnoughColor = Color.white;

	[SerializeField]
	private RuntimeProductData data;

	[SerializeField]
	private IProductRefreshController refreshController;

	[SerializeField]
	private UISprite ItemBackground;

	[SerializeField]
	private UISprite progressBar;

	//cost
	[SerializeField]
	private UILabel _ItemCount;

	[SerializeField]
	private UILabel _ItemCost;

	[SerializeField]
	private UISprite _DollarSprite;

	[SerializeField]
	private UILabel _ItemRevenue;

	[SerializeField]
	private UILabel _LeftTime;

	[SerializeField]
	private UILabel _ExpandNum;

	[SerializeField]
	private UISprite _ItemIcon;

	[SerializeField]
	private UISprite _BreakProgressSprite;

	[SerializeField]
	private UISprite _BuyCostBtnSprite;
	
	[SerializeField]
	private GameObject _BuyCostBtn;

	[SerializeField]
	private GameObject _BuyOneBtn;

	[SerializeField]
	private GameObject _UnlockParent;

	[SerializeField]
	private GameObject _LockParent;

	[SerializeField]
	private GameObject _ProgressFull;

	[SerializeField]
	private GameObject _ProductClickState;

	[SerializeField]
	private UISprite _GroupBackGround;

	[SerializeField]
	private UISprite _ManagerIcon;

	[SerializeField] 
	private UISprite _UpgradeIcon;

	[SerializeField]
	private UISprite _DollarIcon;

	[SerializeField]
	private UITexture _FullProgressTexture;

	[SerializeField]
	private Material _DoubleMaterial;

	[SerializeField]
	private Material _NormalMaterial;



	//Lock Item
	[Header("Lock Item")]
	[SerializeField]
	private UISprite _LockIconSprite;

	[SerializeField]
	private UISprite _LockBtnBackGround;

	[SerializeField]
	private UILabel _LockProductName;

	[SerializeField]
	private UILabel _LockProductCost;

	[SerializeField]
	private UISprite _LockProductCostDollar;

	[SerializeField]
	private GameObject _LockBtn;

	//Effect
	[Header("Effect")]
	[SerializeField]
	private ParticleSystem _BuyProductEffect;

	[SerializeField]
	private ParticleSystem _UnlockEffect;

	[SerializeField]
	private TweenAlpha _UnlockTextureAlpha;

	[SerializeField]
	private TweenAlpha _GoldOutlineAlpha;

	[SerializeField]
	private TextureFlowController _ConveyorFlowController;

	[SerializeField]
	private Animation _ProductIconMoveAnim;

	[SerializeField]
	private UISprite _ProductAnimItemSprite;

	[SerializeField]
	private GameObject _CreateEffect;

	[SerializeField]
	private GameObject _BlueUnlockEffect;

	[SerializeField]
	private GameObject _GildUnlockEffect;

	[SerializeField]
	private GameObject _CreateGoldEffect;

	[SerializeField]
	private GameObject _productLevelUpEffectNoGild;

	//Animation
	private Color[] originColor;
	private ParticleSystem[] productLevelUpEffectPss;

	//Color
	[Header("Color")]
	[SerializeField]
	private Color BuyButtonStrColor;
	[SerializeField]
	private Color UnbuyButtonStrColor;
	[SerializeField]
	private Color CostOffButtonStrColor;

	//皮肤需要变化的精灵列表
	[Header("Skin Sprites")]
	[SerializeField]
	private UISprite[] SkinSprites;
	[SerializeField]
	private UIAtlas GildUIAtlas;

	//Gild
	[Header(("BuyProfit"))]
	[SerializeField]
	private GameObject BuyProfitRoot;
	[SerializeField]
	private GameObject BuyProfitButton;
	[SerializeField]
	private UILabel BuyProfitCostNumLabel;
	[SerializeField]
	private UILabel ProfitLabel;

	//Event Gild:最佳收益(活动购买收益的功能入口，一些活动中才会有，该入口上会显示本产品当前收益)
	[SerializeField]
	private GameObject EventBuyProfitButton;
	[SerializeField]
	private GameObject EventBuyProfitButtonClickArea;
	[SerializeField]
	private UILabel ProfitNumLabel;

	//Managers
	[Header("Managers")]
	[SerializeField]
	private ProductItemManagers productItemMgrs;

	/// <summary>
	/// Original atlas of each skin sprite, recorded by InitDefaultSkinSpriteData so that SwitchSkin
	/// can restore the normal skin.
	/// </summary>
	private Dictionary<UISprite, UIAtlas> DefaultSkinSpriteData;
	private Color eventTextColor;

	/// <summary>
	/// These three properties go through InstanceManager on every access rather than caching the
	/// manager.
	/// </summary>
	private BonusManager bonusManager
	{
		get { return InstanceManager.Instance.BonusManager; }
	}

	private MoneyDataManager moneyDataManager
	{
		get { return InstanceManager.Instance.MoneyManager; }
	}

	private ProductManager productManager
	{
		get { return InstanceManager.Instance.ProductManager; }
	}

	/// <summary>
	/// Seconds that the unlock and gild-success effects play before the row is redrawn.
	/// </summary>
	private float waitTime = 3.5f;
	/// <summary>
	/// Starts at 1 so that the first Update already exceeds the 1 second threshold and writes the
	/// countdown straight away.
	/// </summary>
	private float cutDownUpdateTime = 1f;
	/// <summary>
	/// Accumulates frame time until it passes 0.3 seconds, which triggers a cost and revenue
	/// redraw.
	/// </summary>
	private float lastUpdateTime;
	private bool onClickOneProduct;
	/// <summary>
	/// True from a PROP_AD_COST notification until PROP_AD_COST_FINISH. While it is set, the
	/// affordable buy button uses the cost-off look.
	/// </summary>
	private bool isCostoff = false;
	/// <summary>
	/// Last drawn affordability, paired with lastCostNumber so that UpdateCostAndReven can skip
	/// redraws when nothing changed.
	/// </summary>
	private bool lastHasEnoughState;
	/// <summary>
	/// Reused buffer for the current cost, so the 0.3 second poll does not allocate a new BigNumber
	/// each time.
	/// </summary>
	private BigNumber tempCostNumber;
	private BigNumber lastCostNumber;
	private SequenceSprite productIconSp;
	/// <summary>
	/// Atlases captured at start so that the buttons can return to them after the gold atlas has
	/// been applied.
	/// </summary>
	private UIAtlas BuyCostBtnDefalutUIAtlas;
	private UIAtlas LockBtnBackGroundDefaultUIAtlas;

	//已解锁后的原料车间有传送带素材转动
	private AnimationClip ProductIconAnimClip;

	/// <summary>
	/// Whether the lock card was last drawn as affordable. Notification 58 is sent only when this
	/// flips from false to true, not on every redraw.
	/// </summary>
	private bool canBugState;

	/// <summary>
	/// Material that OnRenderImage blits the rendered image through.
	/// </summary>
	public Material EffectMaterial;

	protected override void OnItemDestroy()
	{
	}

	/// <summary>
	/// The order matters here: the particle colours must be captured before any fade alters them,
	/// the default atlases before UpdateLockState or UpdateCostAndReven swap them, and the theme
	/// colour before InitView draws the buy button.
	/// </summary>
	protected override void OnItemStart()
	{
		//动画材料
		productLevelUpEffectPss = _productLevelUpEffectNoGild.GetComponentsInChildren<ParticleSystem>(true);
		originColor = new Color[productLevelUpEffectPss.Length];
		for (int i = 0; i < productLevelUpEffectPss.Length; i++)
		{
			var m = productLevelUpEffectPss[i].main;
			originColor[i] = (m.startColor).color;
		}

		//加载动画资源
        ProductIconAnimClip = Resources.Load<AnimationClip>("Animation/ProductAnimations/ProductIconMoveAnim");
		if (null != ProductIconAnimClip)
		{
			// A copy of the loaded clip is assigned so that changes to the clip or its speed stay
			// off the shared asset. Naming it lets the string indexer and Play find it by name.
			_ProductIconMoveAnim.clip = UnityEngine.Object.Instantiate<AnimationClip>(ProductIconAnimClip);
			_ProductIconMoveAnim.clip.name = "ProductIconMoveAnim";
			// Speed is 0 so the clip is playing but frozen; UpdateProductProcess sets the real
			// speed only while the product runs.
			_ProductIconMoveAnim["ProductIconMoveAnim"].speed = 0;
			_ProductIconMoveAnim.Play("ProductIconMoveAnim");
		}

		ColorUtility.TryParseHtmlString(GildEnoughColorStr, out GildEnoughColor);
		ColorUtility.TryParseHtmlString(GildNoEnoughColorStr, out GildNoEnoughColor);
		if (null != _BuyCostBtnSprite)
		{
			BuyCostBtnDefalutUIAtlas = _BuyCostBtnSprite.atlas;
		}

		if (null != _LockBtnBackGround)
		{
			LockBtnBackGroundDefaultUIAtlas = _LockBtnBackGround.atlas;
		}

		ApplyEventThemeColor();

		// Both buffers must exist before InitView, because UpdateCostAndReven calls SetNumber on
		// them.
		lastCostNumber = new BigNumber();
		tempCostNumber = new BigNumber();
		if (null != productItemMgrs)
		{
			productItemMgrs.InitProductItemManagers(this.data.DataConfig.id);
		}

		InitView();

		//监听事件
		UIEventListener.Get(_BuyCostBtn).onClick = OnClickBuyButton;
		UIEventListener.Get(_LockBtn).onClick = OnClickLockButton;
		UIEventListener.Get(_BuyOneBtn).onClick = OnClickOneProduct;
		UIEventListener.Get(this.BuyProfitButton).onClick = OnBuyProfitBtnClicked;
		UIEventListener.Get(this.EventBuyProfitButtonClickArea).onClick = OnEventBuyProfitBtnClicked;

		if (null != this._ItemIcon)
		{
			// Scales the icon uniformly in x and y from the product's view config, keeping z at 1.
			this._ItemIcon.transform.localScale = new Vector3(this.data.ViewConfig.icon_scale, this.data.ViewConfig.icon_scale, 1f);
			this.productIconSp = this._ItemIcon.GetComponent<SequenceSprite>();
			if (null != productIconSp)
			{
                // The loop-end callback gives the sequence sprite a random pause before it plays
                // again.
                productIconSp.OnLoopEnd.AddListener(OnProductIconSpLoopEnd);
				productIconSp.SpritePrefix = this.data.ViewConfig.icon_sequencesprite;
				productIconSp.SpriteCount = this.data.ViewConfig.sprite_num;
			}
		}

		//原料部临时产品解锁特殊通知
		if(this.data.DataConfig.id == GameConst.POULTRY_FARMING)
		{
			NotificationManager.Instance.SendNotification(NotificationDefine.POULTRY_FARMING_LOCK_STATE_CHANGED, this.data.SaveData.locked);
		}

		// Runs last so that UpdateProductProcess in Update uses the speed range chosen for the
		// current map type.
		this.InitProductProcessSpeed();
    }

	/// <summary>
	/// Tries to buy a gild level with gild currency. On failure it opens the exchange window and
	/// sends notification 121; on success it plays the success effect. Either way, if the product
	/// is now gold the skin switches and the cost is forced to redraw, because the cost itself is
	/// unchanged but the atlas must change. It then toggles gild mode and sends 115, which this
	/// view handles by hiding BuyProfitRoot.
	/// </summary>
	private void OnBuyProfitBtnClicked(GameObject go)
	{
		GildManager gildManager = InstanceManager.Instance.GildManager;
		bool success = gildManager.BuyProductGildWithGildCurrency(data.DataConfig.id);
		if (!success)
		{
            //打开升级购买页
			Singleton<SoundManager>.Instance.playButtonClip();
			GameUIUtils.OnShowWindow(WindowID.WindowID_GildExchangeView, null);
			NotificationManager.Instance.SendNotification(121u);
		}
		else
		{
			//购买成功加tips
			Singleton<SoundManager>.Instance.playShopClip();
			this.PlayGildSuccEffect();
		}

		if (IsGold())
		{
			SwitchSkin(ProductItemSkinType.Gild);
			UpdateCostAndReven(true);
		}
			
		//切换商品卡片的购买收益入口显示
		InstanceManager.Instance.GildManager.ToggleProductGildMode();
		NotificationManager.Instance.SendNotification(115u);
	}

	private void OnEventBuyProfitBtnClicked(GameObject go)
	{
		//非活动地图不允许打开购买收益页面，这里留一层点击容错
		if (!MonoSingleton<LevelManager>.Instance.isEventMap)
		{
			return;
		}

		// These guards match the conditions in RefreshEventBuyProfitEnter, so a stale click area
		// cannot open the dialog for a locked or fully gilded product.
		if (null == data || null == data.SaveData || data.SaveData.locked)
		{
			return;
		}

		int gildLevel = data.SaveData.gildLevel;
		int maxGildLevel = InstanceManager.Instance.GildManager.MaxGildLevel;

		//达到最大收益等级
		if(gildLevel >= maxGildLevel)
		{
			return;
		}

		//打开活动收益面板
		EventGildDialog.ShowEventGildDialog(this.data.DataConfig.id);
	}

	//在金色产品下计时文字颜色，普通更改不让美术tg特化代码
	private void RefreshLeftTimeColor()
	{
		// Precedence is gold first, then the event map theme, then the persistence map theme, and
		// finally the inspector default.
		if (IsGold())
		{
			this._LeftTime.color = this.ProductTimeGildColor;
		}
		else if(MonoSingleton<LevelManager>.Instance.CurrentLevelId == LevelId.level_event && 
			    Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentEventDecorationModel != null) 
		{   
			//活动地图下读活动文字颜色
			this._LeftTime.color = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentEventDecorationModel.main_count_down_color;
		}
		else if(MonoSingleton<LevelManager>.Instance.CurrentLevelId == LevelId.level_persistence && 
			    Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceDecorationModel != null)
		{
			//永久任务特殊地图下计时文字颜色
			this._LeftTime.color = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceDecorationModel.main_count_down_color;	
		}
		else 
		{
			//其他地图根据编辑器设置的默认值
			this._LeftTime.color = this.ProductTimeNoGildColor;
		}
	}

	/// <summary>
	/// 主题活动前缀根据主题模型设置配色，其余地图对应指定前缀编辑器设置的默认颜色
	/// </summary>
	private void ApplyEventThemeColor()
	{
		// Color.clear acts as "no theme". If a theme's main_text_color is exactly clear,
		// BuyButtonStrColor keeps its inspector value.
		Color eventThemeColor = Color.clear;

		//地图上前缀颜色读活动预制编辑器配置健值
		this.RefreshLeftTimeColor();

		//购买按钮文字颜色：活动前缀活动地图下读前缀颜色，非活动地图（包括已经解锁了的）不让美术tg特化代码，默认编辑器设置
		if (MonoSingleton<LevelManager>.Instance.CurrentLevelId == LevelId.level_event && 
			Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentEventDecorationModel != null)
		{
			eventThemeColor = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentEventDecorationModel.main_text_color;
		}
		else if (MonoSingleton<LevelManager>.Instance.CurrentLevelId == LevelId.level_persistence &&
				 Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceDecorationModel != null)
		{
			//永久任务特殊地图模型
			eventThemeColor = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceDecorationModel.main_text_color;
		}

		if (eventThemeColor != Color.clear)
		{
			eventTextColor = eventThemeColor;
			BuyButtonStrColor = eventThemeColor;
		}
	}

	private void InitView()
	{
		// UpdateCostAndReven runs first and already draws the lock card through UpdateLockState
		// when the product is locked.
		UpdateCostAndReven();
		UpdateUnlockState();
		if (data.SaveData.locked)
		{
			// Only a locked product needs its name and icon on the lock card.
			UpdataLock();
		}
		UpdateProductBreakViewState();
		UpdateClickState();
		_GroupBackGround.spriteName = ITEM_BACKGROUND_SPRITE + data.DataConfig.id;
		// The full-progress overlay is hidden again here; UpdateProgressFillAmount turns it back
		// on once an automated cycle is shorter than 0.3 seconds.
		_ProgressFull.SetActive(false);
		_LockBtn.SetActive(true);
		UpdateProductTexture();
		UpdateDoubleState();
		// Default atlases are recorded before a gold SwitchSkin runs, so the stored defaults come
		// from the sprites as they are at this point.
		InitDefaultSkinSpriteData();
		if (data != null && data.SaveData != null && data.SaveData.isGold)
		{
			SwitchSkin(ProductItemSkinType.Gild);
		}
		RefreshEventBuyProfitEnter();
		RefreshProductItemCurProfit();
		RefreshLeftTimeColor();
		//更新拥有的所有经理
		if(null != this.productItemMgrs){
			this.productItemMgrs.RefreshOwnedManagersIcon();
		}
	}

	private void UpdateProductTexture()
	{
		// Builds the name of the moving-item sprite as "ProductIconMove_" plus the id and sizes it
		// to its pixels.
		this._ProductAnimItemSprite.spriteName = "ProductIconMove_" + data.DataConfig.id;
		this._ProductAnimItemSprite.MakePixelPerfect();
	}

	/// <summary>
	/// A manual run starts only when the product is unlocked, not automated and not already
	/// running. Notification 4 for this id clears isRun again.
	/// </summary>
	private void OnClickOneProduct(GameObject go)
	{
		if (!data.SaveData.locked && !data.SaveData.isAuto && !data.SaveData.isRun)
		{
			Singleton<SoundManager>.Instance.playButtonClip();
			data.SaveData.isRun = true;
			UpdateClickState();
			UpdateTime();
		}
	}

	/// <summary>
	/// The tap prompt is visible only while the product is idle. While it runs, exactly one of the
	/// normal or gold creation effects is active, depending on IsGold.
	/// </summary>
	private void UpdateClickState()
	{
		bool isClicked = false;

		bool isGold = IsGold();

		if (null != data && null != data.SaveData)
		{
			isClicked = data.SaveData.isAuto || data.SaveData.isRun;
		}

		if (isClicked)
		{
			_ProductClickState.SetActive(false);
			_CreateEffect.SetActive(!isGold);
			_CreateGoldEffect.SetActive(isGold);
		}
		else
		{
			_ProductClickState.SetActive(true);
			_CreateEffect.SetActive(false);
			_CreateGoldEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Switches between the lock and unlock groups. Notification 60 with the product id is sent
	/// only when the product is unlocked.
	/// </summary>
	private void UpdateUnlockState()
	{
		this._LockParent.SetActive(data.SaveData.locked);
		this._UnlockParent.SetActive(!data.SaveData.locked);

		//未解锁的已经处在图片调整时机上，此时已经到位，发送通知调整未解锁主题皮肤
		if(!data.SaveData.locked)
		{
			NotificationManager.Instance.SendNotification(60u, this.data.DataConfig.id);	
		}
	}

	private void UpdataLock()
	{
		LocalizationUtil.ApplyLocalization(_LockProductName, data.DataConfig.localizationKey);
		_LockIconSprite.spriteName = ITEM_ICON_SPRITE + data.DataConfig.id;
		_LockIconSprite.MakePixelPerfect();
		UpdateLockState();
	}

	/// <summary>
	/// The product counts as affordable when currentCost &lt;= currentUserMoney. Only an affordable
	/// gold product gets the gold atlas; otherwise the default atlas comes back. The label
	/// positions are reset on every call.
	/// </summary>
	private void UpdateLockState()
	{
		if (data.currentCost <= moneyDataManager.currentUserMoney)
		{
			if(IsGold()){
				_LockBtnBackGround.atlas = GildUIAtlas;
			}else{
				_LockBtnBackGround.atlas = LockBtnBackGroundDefaultUIAtlas;
			}
			_LockBtnBackGround.spriteName = "Home_Unlock_Button1";
				_LockProductCostDollar.color = BuyButtonStrColor;

			//发送可购买的通知
			if(!this.canBugState)
			{
				NotificationManager.Instance.SendNotification(58u, this.data.DataConfig.id);
			}

			this.canBugState = true;
			_LockProductCost.color = BuyButtonStrColor;
			_LockProductCost.text = data.currentCost.Get3DecimalsNum(isShowInnorMessage: false);
		}
		else
		{
			if (_LockBtnBackGround.atlas != LockBtnBackGroundDefaultUIAtlas)
			{
				_LockBtnBackGround.atlas = LockBtnBackGroundDefaultUIAtlas;
			}
			_LockBtnBackGround.spriteName = "Home_Unlock_Button2";
			_LockProductCostDollar.color = UnbuyButtonStrColor;
			_LockProductCost.color = UnbuyButtonStrColor;
			_LockProductCost.text = data.currentCost.Get3DecimalsNum(isShowInnorMessage: false);

			this.canBugState = false;
		}
		_LockProductName.transform.localPosition = new Vector2(52f, 34f);
		_LockProductCost.transform.localPosition = new Vector2(52f, 10f);
	}

	/// <summary>
	/// Spends the cost and asks the product manager to buy at the current buy rate. This method
	/// does not redraw anything itself; the unlock animation runs from case 2 of HandleNoti.
	/// </summary>
	private void OnClickLockButton(GameObject go)
	{
		if (moneyDataManager.currentUserMoney >= data.currentCost)
		{
			moneyDataManager.MinusUserMoney(data.currentCost);
			productManager.BuyProduct(data.DataConfig.id, data.currentBuyRate);
		}
	}

	/// <summary>
	/// Registers every notification id that HandleNoti handles before the base adds its own.
	/// </summary>
	protected override List<uint> AddNotify()
	{
		notifyList.Add(2u);
		notifyList.Add(UINotifyCenter.UIMessageIdConstants.SPEED_BONUS_CHANGED);
		notifyList.Add(4u);
		notifyList.Add(UINotifyCenter.UIMessageIdConstants.BONUS_CHANGED);
		notifyList.Add(11u);
		notifyList.Add(NotificationName.MANAGER_BUSINESS_DIRECTOR);
		notifyList.Add(12u);
		notifyList.Add(17u);
		notifyList.Add(UINotifyCenter.UIMessageIdConstants.DOUBLE_TIME_CHANGED);
		notifyList.Add(UINotifyCenter.UIMessageIdConstants.PROP_AD_COST);
		notifyList.Add(UINotifyCenter.UIMessageIdConstants.PROP_AD_COST_FINISH);
		notifyList.Add(NotificationDefine.kSpecialGuideSendClickMsg);
		notifyList.Add(114u);
		notifyList.Add(115u);
		notifyList.Add(117u);
		notifyList.Add(111u);
		return base.AddNotify();
	}

	private void ShowBuyProductEffect()
	{
		_BuyProductEffect.Play();
	}

	/// <summary>
	/// Plays the blue or gold unlock burst, hides the lock button and fades the unlock texture in.
	/// After waitTime, WaitForEffectFinish redraws the whole row.
	/// </summary>
	private void UpdateUnlockEffect()
	{
		bool isGold = this.IsGold();
		_BlueUnlockEffect.SetActive(!isGold);
		_GildUnlockEffect.SetActive(isGold);

		this._UnlockEffect.gameObject.SetActive(true);
		this._UnlockEffect.Play();
		this._LockBtn.SetActive(false);
		this._UnlockTextureAlpha.enabled = true;
		this._UnlockTextureAlpha.ResetToBeginning();
		this._UnlockTextureAlpha.PlayForward();
		StartCoroutine(WaitForEffectFinish());
	}

	//立即购买成功
	private void PlayGildSuccEffect()
	{
		// The lock group is shown for the length of the effect; WaitForGildSuccEffectFinish later
		// restores both groups from the saved locked state.
		this._LockParent.SetActive(true);
		this._UnlockParent.SetActive(false);

		bool isGold = this.IsGold();
		_BlueUnlockEffect.SetActive(!isGold);
		_GildUnlockEffect.SetActive(isGold);

		this._UnlockEffect.gameObject.SetActive(true);
		this._UnlockEffect.Play();
		this._LockBtn.SetActive(false);
		if(isGold)
		{
			this._GoldOutlineAlpha.enabled = true;
			this._GoldOutlineAlpha.ResetToBeginning();
			this._GoldOutlineAlpha.PlayForward();
		}

		StartCoroutine(WaitForGildSuccEffectFinish());
	}

	private IEnumerator WaitForGildSuccEffectFinish()
	{
		yield return new WaitForSeconds(waitTime);
			
		this._LockParent.SetActive(data.SaveData.locked);
		this._UnlockParent.SetActive(!data.SaveData.locked);
	}
		
	/// <summary>
	/// After 3.5 seconds it redraws every unlocked element and resumes the icon animation if it
	/// stopped. One second later it sends 65 with the product id.
	/// </summary>
	private IEnumerator WaitForEffectFinish()
	{
		yield return new WaitForSeconds(waitTime);
		UpdateUnlockState();
		UpdateRefreshController();
		UpdateCostAndReven();
		UpdateClickState();
		RefreshEventBuyProfitEnter();
		RefreshProductItemCurProfit();
		RefreshLeftTimeColor();

		//恢复动画播放
		if (null != _ProductIconMoveAnim && !_ProductIconMoveAnim.isPlaying)
		{
			_ProductIconMoveAnim.Play("ProductIconMoveAnim");
		}

		yield return new WaitForSeconds(1f);
		//发送解锁通知到view层
		NotificationManager.Instance.SendNotification(65u, this.data.DataConfig.id);
    }

	//update cost beadge to cost button . 已购足可以降价
	private void UpdateCostOffStart()
	{
		if (_BuyCostBtnSprite.atlas != BuyCostBtnDefalutUIAtlas)
		{
			_BuyCostBtnSprite.atlas = BuyCostBtnDefalutUIAtlas;
		}
		_BuyCostBtnSprite.spriteName = "Home_Buy_Button_1";
		_DollarSprite.color = CostOffButtonStrColor;
		_ItemCost.color = CostOffButtonStrColor;
		_ItemCost.text = data.currentCost.Get3DecimalsNum(isShowInnorMessage: false);
	}

	/// <summary>
	/// Most cases act only when param[0] matches this product's saved id. Case 2 plays the unlock;
	/// case 4 ends a manual run; case 11 refreshes the milestone bar; case 12 rebuilds the row; and
	/// 114 and 111 refresh the gild purchase entry.
	/// </summary>
	protected override void HandleNoti(Notification notification)
	{
		switch(notification.name)
		{
			case 2:
				string id = notification.param[0] as string;
				if(id != null && data != null && data.SaveData.id == id)
				{
					UpdateUnlockEffect();
					Singleton<SoundManager>.Instance.playUnlock();

					//原料车间解锁情况下给曲奇车间发通知通知调整skin类型
					if(this.data.DataConfig.id == GameConst.POULTRY_FARMING)
					{
						NotificationManager.Instance.SendNotification(NotificationDefine.POULTRY_FARMING_LOCK_STATE_CHANGED, this.data.SaveData.locked);
					}
				}
				break;
			case UINotifyCenter.UIMessageIdConstants.SPEED_BONUS_CHANGED:
				id = notification.param[0] as string;
				// A speed change applies both when it targets this product and when it targets
				// every industry.
				bool isTargetProduct = id != null && data != null && data.SaveData.id == id;
				//"99" means all products
				bool isAllProduct = id != null && id == GameConst.ALL_INDUSTRIES;
				if (isTargetProduct || isAllProduct)
				{
					UpdateRefreshController();
				}
				break;
			case 4:
				id = notification.param[0] as string;
				if(id != null && data != null && data.SaveData.id == id)
				{
					data.SaveData.isRun = false;
                    UpdateClickState();
                }
				break;
			case UINotifyCenter.UIMessageIdConstants.BONUS_CHANGED:
				UpdateCostAndReven();
				break;
			case UINotifyCenter.UIMessageIdConstants.PROP_AD_COST_FINISH:
                isCostoff = false;
                UpdateCostAndReven(true);
				break;
			case UINotifyCenter.UIMessageIdConstants.PROP_AD_COST:
				isCostoff = true;
				UpdateCostOffStart();
				break;
			case 11:
				id = notification.param[0] as string;
				// The cast runs before the id check, so every notification 11 has to carry a bool
				// at index 2 whether or not it targets this row.
				bool isNewUnloack =(bool) notification.param[2];
				if(id != null && id == data.SaveData.id)
				{
					//前台造造成功处理
					UpdateProductBreakViewState();
					Singleton<SoundManager>.Instance.playMoneyClip();
					// A newly unlocked product already gets the unlock effect, so the buy burst
					// plays only for a purchase of an existing product.
					if (!isNewUnloack)
					{
						ShowBuyProductEffect();
					}
				}
				break;
			case NotificationName.MANAGER_BUSINESS_DIRECTOR:
				id = notification.param[0] as string;
				if(id != null && id == data.SaveData.id)
				{
					InstanceManager.Instance.ProductManager.UpdateProductAutoState(id);
					UpdateRefreshController();
					UpdateClickState();
					//更新管理器状态显示
					if(null != this.productItemMgrs){
						this.productItemMgrs.RefreshOwnedManagersIcon();
					}
				}
				break;
			case 17:
				id = notification.param[0] as string;
				if(id != null && id == data.SaveData.id)
				{
					UpdateCostAndReven();
				}
				break;
			case 12:
				// Rebuilds this row from the product manager's current data for the same id.
				Reset();
				break;
			case UINotifyCenter.UIMessageIdConstants.DOUBLE_TIME_CHANGED:
				UpdateDoubleState();
				break;
			case NotificationDefine.kSpecialGuideSendClickMsg:
				int guideStepId = (int)notification.param[0];
				// Only the manager guide step triggers kSendItemViewTweenTarget, which passes along
				// this row's manager icon transform.
				if (guideStepId == GameConst.GUIDE_MANAGER)
				{
					NotificationManager.Instance.SendNotification(NotificationDefine.kSendItemViewTweenTarget, this._ManagerIcon.transform, this.data.DataConfig.id);
				}
				break;
			case 114:
				RefreshProductItemBuyProfitEnter();
				break;
			case 115:
				//立即购买入口是否售卖：售卖状态打开开关后需要重置状态按钮，未开启切回购产品时置为false
				this.RefreshBuyProfitActive(false);
				break;
			case 117:
				id = notification.param[0] as string;
				if (id != null && id == data.SaveData.id)
				{
					//最佳收益颜色
					RefreshLeftTimeColor();
					//某产品立即购买成功播放特效
					if (IsGold())
					{
						SwitchSkin(ProductItemSkinType.Gild);
						UpdateCostAndReven(true);
					}

					//当前级别收益
					RefreshProductItemCurProfit();

					//最佳收益入口
					RefreshEventBuyProfitEnter();

					UpdateClickState();

					//更新管理器状态显示
					if(null != this.productItemMgrs){
						this.productItemMgrs.RefreshOwnedManagersIcon();
					}
				}
				break;
			case 111:
				RefreshProductItemBuyProfitEnter();
				break;
		}
		// The base handler runs after every case, including ids this switch does not handle.
		base.HandleNoti(notification);
	}

    /// <summary>
	/// 更新最佳收益入口
    /// </summary>
	private void RefreshEventBuyProfitEnter()
	{
		// Outside event maps, or without save data, the method returns before touching the
		// buttons, so they keep whatever state they had. With gildLevel 2 and MaxGildLevel 3 on an
		// unlocked product the entry shows; at level 3 it hides.
		bool active = false;
		if (null == data || null == data.SaveData)
		{
			return;
		}

		if(!MonoSingleton<LevelManager>.Instance.isEventMap)
		{
			return;
		}

		int gildLevel = data.SaveData.gildLevel;
        int maxGildLevel = InstanceManager.Instance.GildManager.MaxGildLevel;

		//只有在活动地图内才显示最佳收益
		if (MonoSingleton<LevelManager>.Instance.isEventMap  && null != data && null != data.SaveData  && !data.SaveData.locked && gildLevel < maxGildLevel)
		{
			active = true;
		}

		this.EventBuyProfitButton.SetActive(active);
		this.EventBuyProfitButtonClickArea.SetActive(active);
	}

    private void UpdateDoubleState()
	{
        // Any remaining double-cash time switches both the full-progress material and the bar
        // sprite to their double versions.
        if (Singleton<InstanceManager>.Instance.BonusManager.Double_Cash_TimeLength > 0)
		{
			_FullProgressTexture.material = _DoubleMaterial;
			progressBar.spriteName = "Double_Progress";
		}
		else
		{
			_FullProgressTexture.material = _NormalMaterial;
			progressBar.spriteName = "Home_ProgressBar2";
		}
	}

	private void UpdateProductBreakViewState()
	{
        int currentCost = (int)Singleton<InstanceManager>.Instance.CSVModelManager.GetAchieveBonus(data.SaveData.id, data.SaveData.total_number, false).need_number;
		int needCost = (int)Singleton<InstanceManager>.Instance.CSVModelManager.GetAchieveBonus (data.SaveData.id, data.SaveData.total_number, true).need_number;
		// Fills the milestone bar by how far total_number has moved from one threshold to the
		// next. For example, thresholds of 25 and 50 with 30 owned give (30-25)/(50-25) = 0.2.
		// Past the last milestone both thresholds are the last one, and the bar stays full.
		_BreakProgressSprite.fillAmount = needCost == currentCost ? 1f : (float)(data.SaveData.total_number - currentCost) / (float)(needCost - currentCost);
	}

	/// <summary>
	/// Uses the same affordability check as the lock button. It redraws at once rather than waiting
	/// for the 0.3 second poll, then plays the level-up effect.
	/// </summary>
	private void OnClickBuyButton(GameObject go)
	{
		if (moneyDataManager.currentUserMoney >= data.currentCost)
		{
			moneyDataManager.MinusUserMoney(data.currentCost);
			productManager.BuyProduct(data.DataConfig.id, data.currentBuyRate);
			UpdateCostAndReven();
            PlayProductLevelUpEffect();
        }
	}

	private void Reset()
	{
		// Looks the product up again by its saved id, then Init builds a new refresh controller
		// and InitView redraws the row.
		string id = data.SaveData.id;
		data = null;
		data = productManager.GetRuntimeProductDataByID(id);
		Init(data);
		InitView();
	}

	/// <summary>
	/// Public entry point that sets data and builds the refresh controller. OnItemStart and
	/// InitView dereference data, so Init has to run before them.
	/// </summary>
	public void Init(RuntimeProductData productData)
	{
		data = productData;
		UpdateRefreshController();
		refreshController = new MixedProductRefreshController(data);
	}

	private void UpdateRefreshController()
	{
		// Despite the method name, all it does is ask the runtime data to recompute its state.
		data.UpdateState();
	}

	void OnRenderImage(RenderTexture src, RenderTexture dest)
	{
		// Copies the rendered image to the destination through EffectMaterial with Graphics.Blit.
		Graphics.Blit(src, dest, EffectMaterial);
	}
	
    /// <summary>
    /// At 60 frames per second, lastUpdateTime exceeds 0.3 on about the 19th frame, so cost and
    /// revenue redraw a little over three times a second. cutDownUpdateTime is reset only inside
    /// UpdateTime, so the countdown rewrites roughly once a second.
    /// </summary>
    void Update()
    {
        if(refreshController != null)
        {
            refreshController.RefreshProgerss(Time.deltaTime, this);
        }

        UpdateProgressFillAmount();
        UpdateProductProcess();

		lastUpdateTime += Time.deltaTime;
		cutDownUpdateTime += Time.deltaTime;

		if (lastUpdateTime > 0.3f)
		{
			lastUpdateTime = 0;
			UpdateCostAndReven();
		}

		//文字更新时间更新间隔
		if(cutDownUpdateTime > 1f)
		{
			UpdateTime();
		}
    }

    /// <summary>
    /// Public hook that rewrites the countdown immediately and restarts its one-second timer.
    /// </summary>
    public void AutoPerFinished()
    {
		UpdateTime();
    }

    private void UpdateTime()
    {
		cutDownUpdateTime = 0;
        // An automated product whose cycle is under 0.3 seconds shows zeros instead of a
        // countdown. Otherwise the remaining time is NeedTime minus runTime, so 10 and 3.2 give
        // 6.8 seconds, formatted by GameUtility.GetTimeStr.
        if (data.SaveData.isAuto && data.NeedTime < 0.3f)
        {
            _LeftTime.text = "00:00:00";
        }
        else
        {
            _LeftTime.text = GameUtility.GetTimeStr(data.NeedTime - data.SaveData.runTime);
        }
    }

    /// <summary>
    /// update progress bar
    /// </summary>
    public void UpdateProgressFillAmount()
    {
        // A locked product leaves the bar untouched. With runTime 1.5 and NeedTime 6 the bar fills
        // to 0.25, and an idle unlocked product shows an empty bar.
        if (!data.SaveData.locked)
        {
            if (data.SaveData.isAuto)
            {
                if( data.NeedTime < 0.3f)
                {
                    progressBar.fillAmount = 1;
                    if (!_ProgressFull.activeSelf)
                    {
                        _ProgressFull.SetActive(true);
                    }
                }
                else
                {
                    progressBar.fillAmount = (float)(data.SaveData.runTime / data.NeedTime);
                }
            }
            else if (data.SaveData.isRun)
            {
                progressBar.fillAmount = (float)(data.SaveData.runTime / data.NeedTime);
            }
            else
            {
                progressBar.fillAmount = 0f;
            }
        }
    }

	/// <summary>
	/// These ranges default to the standard constants. InitProductProcessSpeed replaces the maxima
	/// with event values on map levels, while the minima are the same either way.
	/// </summary>
	private float _MaxSpeedWithAd = GameConst._MaxSpeedWithAd;
    private float _MinSpeedWithAd = GameConst._MinSpeedWithAd;
    private float _MaxSpeedWithoutAd = GameConst._MaxSpeedWithoutAd;
    private float _MinSpeedWithoutAd = GameConst._MinSpeedWithoutAd;

	private void InitProductProcessSpeed()
	{
		if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
		{
			_MaxSpeedWithAd = GameConst._EventMaxSpeedWithAd;
    		_MinSpeedWithAd = GameConst._MinSpeedWithAd;
    		_MaxSpeedWithoutAd = GameConst._EventMaxSpeedWithoutAd;
    		_MinSpeedWithoutAd = GameConst._MinSpeedWithoutAd;
		}
		else
		{
			_MaxSpeedWithAd = GameConst._MaxSpeedWithAd;
    		_MinSpeedWithAd = GameConst._MinSpeedWithAd;
    		_MaxSpeedWithoutAd = GameConst._MaxSpeedWithoutAd;
    		_MinSpeedWithoutAd = GameConst._MinSpeedWithoutAd;
		}
	}

	/// <summary>
	/// Last computed conveyor speed, which also drives the icon animation. positon is the conveyor
	/// phase and wraps back below 1.
	/// </summary>
	public float speed;
	private float positon;

    /// <summary>
    /// 更新生产过程的流动
    /// </summary>
    private void UpdateProductProcess()
    {
		// An idle product freezes the icon animation and leaves the conveyor where it stopped.
		if(!data.SaveData.isRun && !data.SaveData.isAuto)
		{
            _ProductIconMoveAnim["ProductIconMoveAnim"].speed = 0;
			return;
		}

		//根据车间速度等级计算当前自动运转的传送带速度
		float speedLevel = (float)this.data.SpeedLevel;
		// InverseLerp clamps its result to 0..1, so any speed level at or above speed_level gives
		// the maximum speed. For example, level 5 of 10 gives 0.5, which with a range of 0.2 to
		// 1.0 yields a speed of 0.6.
		double progress = Mathf.InverseLerp(0, this.data.ViewConfig.speed_level, speedLevel);
		
		// The ad range applies while speed-up time remains; otherwise the range without the ad is
		// used.
		float tMinSpeed = (bonusManager.SpeedUpLeftTimeLength <= 0) ? _MinSpeedWithoutAd : _MinSpeedWithAd;
        float tMaxSpeed = (bonusManager.SpeedUpLeftTimeLength <= 0) ? _MaxSpeedWithoutAd : _MaxSpeedWithAd;

		this.speed = Mathf.Lerp(tMinSpeed, tMaxSpeed, (float)progress);
		this.positon += this.speed * Time.deltaTime;

		if (positon > 1)
		{
			positon -= 1;
		}

		// The phase is negated before it is handed to the flow controller.
		this._ConveyorFlowController.position = -positon;
        this._ProductIconMoveAnim["ProductIconMoveAnim"].speed = this.speed;
	}

	/// <summary>
	/// Refreshes the runtime state first. A locked product draws only its lock card. An unlocked
	/// one gets revenue, count and buy rate text every call, but the cost button redraws only when
	/// the cost or its affordability changed, or when force is set.
	/// </summary>
	private void UpdateCostAndReven(bool force = false)
	{
		if(null == data)
		{
			return;
		}
		data.UpdateState();
		if (data.SaveData.locked)
		{
			UpdateLockState();
			return;
		}

        if (data.SaveData.showSec)
        {
            // With showSec the revenue is per second; otherwise it is the per-cycle revenue
            // multiplied by the global revenue bonus.
            _ItemRevenue.text = string.Format("{0}/Sec", data.RevenuePerSec.Get3DecimalsNum(isShowInnorMessage: false));
        }
        else
        {
            var tTotalRevenue = data.currentRevenue * bonusManager.GlobalRevenueBonus;
          _ItemRevenue.text = tTotalRevenue.Get3DecimalsNum(isShowInnorMessage: false);
        }
        _ItemCount.text = data.SaveData.total_number.ToString();
		// The localized format string receives the current buy rate.
		_ExpandNum.text = string.Format(LocalizationManager.Instance.GetLocalizationValue("Switch:1062"), data.currentBuyRate.ToString());

		tempCostNumber.SetNumber(this.data.currentCost);
		
		bool tHasEnoughMoney = this.tempCostNumber <= this.moneyDataManager.currentUserMoney;
		if (!force)
		{
			// Skips the redraw when neither the cost nor the can-afford state changed since the
			// last call; this is what keeps the 0.3 second poll in Update cheap. Passing force
			// bypasses it, which a skin change or the end of a cost-off needs because the look has
			// to switch even though cost and money are the same.
			if (this.lastCostNumber == null || (this.tempCostNumber.ExactEquals(this.lastCostNumber) && tHasEnoughMoney == this.lastHasEnoughState))
			{
				return;
			}
		}
		
		// This is the negation of the <= test above, so the locked-button branch and
		// lastHasEnoughState always agree.
		if (tempCostNumber > moneyDataManager.currentUserMoney)
		{
			if (_BuyCostBtnSprite.atlas != BuyCostBtnDefalutUIAtlas)
			{
				_BuyCostBtnSprite.atlas = BuyCostBtnDefalutUIAtlas;
			}
			_BuyCostBtnSprite.spriteName = "Home_Buy_Button_Lock";
			_ItemCost.color = UnbuyButtonStrColor;
			_ItemCost.text = tempCostNumber.Get3DecimalsNum(isShowInnorMessage: false);
			_DollarSprite.color = UnbuyButtonStrColor;
			lastHasEnoughState = false;
		}
		else
		{	
			lastHasEnoughState = true;
			// While a cost-off notification (62) is active, the affordable look is replaced by the
			// cost-off look; notification 63 clears the flag again and redraws.
			if (!isCostoff)
			{
				//金色产品的购买按钮的金色纹理设置
				if(IsGold())
				{
					if (_BuyCostBtnSprite.atlas != GildUIAtlas)
					{
						_BuyCostBtnSprite.atlas = GildUIAtlas;
					}
				}
				else 
				{
					if (_BuyCostBtnSprite.atlas != BuyCostBtnDefalutUIAtlas)
					{
						_BuyCostBtnSprite.atlas = BuyCostBtnDefalutUIAtlas;
					}
				}
				_BuyCostBtnSprite.spriteName = "Home_Buy_Button";
				_DollarSprite.color = BuyButtonStrColor;
				_ItemCost.color = BuyButtonStrColor;
				_ItemCost.text = tempCostNumber.Get3DecimalsNum(isShowInnorMessage: false);
				// Notification 59 goes out only when the affordable look is actually redrawn, not
				// on every poll.
				NotificationManager.Instance.SendNotification(59u, this.data.DataConfig.id);
			}
			else
			{
				UpdateCostOffStart();
			}
		}

		_ItemCost.transform.localPosition = new Vector2(0f, -7.8f);
		// Stores the drawn cost as the baseline for the next change check.
		this.lastCostNumber.SetNumber(this.tempCostNumber);

	}

	/// <summary>
    /// 随机一段时间后等待产品motion循环播放之后播放原图片替换motion循环，避免动画分层带来的时间损耗
    /// </summary>
	private void OnProductIconSpLoopEnd()
	{
		if (null != this.productIconSp)
		{
			// The int overload of Random.Range excludes its maximum, so the pause is 2, 3 or 4.
			productIconSp.LoopIntervalTime = UnityEngine.Random.Range(2, 5);
			productIconSp.Reset();
		}
	}

	private ProductItemSkinType _currentSkinType;

	//切换产品item皮肤
	private void SwitchSkin(ProductItemSkinType skinType)
	{
		if (_currentSkinType == ProductItemSkinType.None || _currentSkinType != skinType)
		{
			switch (skinType)
			{
			case ProductItemSkinType.Normal:
				for (int i = 0; i < SkinSprites.Length; i++)
				{
					if (null != SkinSprites[i])
					{
						UIAtlas defaultAtlas = null;
						bool find = DefaultSkinSpriteData.TryGetValue(SkinSprites[i], out defaultAtlas);
						if (find && null != defaultAtlas)
						{
							SkinSprites[i].atlas = defaultAtlas;
						}
					}
				}
                break;
			case ProductItemSkinType.Gild:
				if (null != GildUIAtlas)
				{
					for (int i = 0; i < SkinSprites.Length; i++)
					{
						if (null != SkinSprites[i])
						{
							SkinSprites[i].atlas = GildUIAtlas;
						}
					}
				}
                break;
			}
		}
	}

	private void InitDefaultSkinSpriteData()
	{
		// Rebuilt from scratch on every call. Dictionary.Add throws on a duplicate key, so
		// SkinSprites must not list the same sprite twice.
		DefaultSkinSpriteData = new Dictionary<UISprite, UIAtlas>();

		if (null != SkinSprites && SkinSprites.Length > 0)
		{
			for (int i = 0; i < SkinSprites.Length; i++)
			{
				if (null != SkinSprites[i])
				{
					DefaultSkinSpriteData.Add(SkinSprites[i], SkinSprites[i].atlas);
				}
			}
		}
	}

    private Coroutine levelUpEffectCoroutine;

    //播放产品升级时的特效
    private void PlayProductLevelUpEffect()
    {
        if (null != _productLevelUpEffectNoGild)
        {
            _productLevelUpEffectNoGild.SetActive(true);

            if (levelUpEffectCoroutine != null)
            {
                StopCoroutine(levelUpEffectCoroutine);
                for (int i = 0; i < productLevelUpEffectPss.Length; i++)
                {
                    var m = productLevelUpEffectPss[i].main;
                    m.startColor = originColor[i];
                }
            }

            levelUpEffectCoroutine = StartCoroutine(DelayDisactiveLevelUpEffect());
        }
    }

    //延迟隐藏产品升级特效
    private IEnumerator DelayDisactiveLevelUpEffect()
    {
        // After a 0.5 second hold, alpha drops by 0.1 every 0.05 seconds. Each step multiplies the
        // current start alpha by the new value, so the fade compounds: 0.9, then 0.72, then about
        // 0.5, and so on. The effect is then hidden and the colours restored.
        yield return new WaitForSeconds(0.5f);//停留的时间0.5s
        if (null != _productLevelUpEffectNoGild)
        {
            float alpha = 1f;
            while (alpha > 0f)//淡出的时间0.5s
            {
                yield return new WaitForSeconds(0.05f);
                alpha -= 0.1f;

                for (int i = 0; i < productLevelUpEffectPss.Length; i++)
                {
                    var m = productLevelUpEffectPss[i].main;

                    Color color = m.startColor.color;
                    m.startColor = new Color(color.r, color.g, color.b, color.a * alpha);
                }
            }

            _productLevelUpEffectNoGild.SetActive(false);
            for (int i = 0; i < productLevelUpEffectPss.Length; i++)
            {
                var m = productLevelUpEffectPss[i].main;
                m.startColor = originColor[i];
            }
        }
    }

	//已购买足够获得金币倍率的产品才是金色产品
	private bool IsGold()
	{
		// Returns false when data or its save data is missing.
		bool isGold = false;
		if(null != data && null != data.SaveData)
		{
			isGold = data.SaveData.isGold;
		}
		return isGold;
	}

	//可否进行金色升级操作
	public bool CanGild()
	{
		// Public check for gild eligibility. On event maps only the maximum level limits it.
		// Elsewhere the product must not be above the global CurrentGildLevel, and a config for
		// the next level must exist; with CurrentGildLevel 2, product level 2 and a maximum of 5,
		// it looks up the config for level 3.
		if(null == data || null == data.SaveData)
		{
			return false;
		}

		if (data.SaveData.locked)
		{
			return false;
		}

		int gildLevel = data.SaveData.gildLevel;
        int maxGildLevel = InstanceManager.Instance.GildManager.MaxGildLevel;

		//活动地图内直接补充单体金色倍率，后续不必做更多升级判断
        if (MonoSingleton<LevelManager>.Instance.isEventMap)
        {
            if (gildLevel < maxGildLevel)
            {
                return true;
            }
        }
        else
        {
            int currentGildLevel = InstanceManager.Instance.GildManager.CurrentGildLevel;
            if (gildLevel < maxGildLevel && gildLevel <= currentGildLevel)//等级不致越级可以继续升级购买收益
            {
                GildModel gild = InstanceManager.Instance.GildManager.GildConfigAtLevel(currentGildLevel + 1);

                if (null != gild)
                {
                    return true;
                }
            }
        }

        return false;
	}

    /// <summary>
	/// 购买收益升级入口
    /// </summary>
	public void RefreshBuyProfitActive(bool active)
	{
		if (null != BuyProfitRoot)
		{
			this.BuyProfitRoot.SetActive(active);
		}
	}

	public float GetItemHeight()
	{
		// Returns 0 when no background is assigned.
		if (null != ItemBackground)
		{
			return this.ItemBackground.height;
		}
		return 0;
	}

    /// <summary>
	/// 显示当前状态下的收益
    /// </summary>
	private void RefreshProductItemCurProfit()
	{
		// The label shows only for a positive profit, so 2 displays as "x2" and 0 hides it.
		double tCurrentProfit = InstanceManager.Instance.GildManager.GetProductProfit(this.data.DataConfig.id);

        if (tCurrentProfit > 0)
        {
            ProfitNumLabel.text = "x" + tCurrentProfit.ToString();
            ProfitNumLabel.gameObject.SetActive(true);
        }
        else
        {
            ProfitNumLabel.gameObject.SetActive(false);
        }
	}	

	//添加产品列表购买入口：解锁状态按钮，取次级升级等级，有升级入口的情况
	private void RefreshProductItemBuyProfitEnter()
	{
		// Uses the same conditions as the non-event path of CanGild. It fills the cost and profit
		// labels and shows the root when gild mode is on; when the conditions fail, the root is
		// left as it was.
		if (null == data || null == data.SaveData)
		{
			return;
		}

		if (data.SaveData.locked)
		{
			return;
		}

		int gildLevel = data.SaveData.gildLevel;
        int currentGildLevel = InstanceManager.Instance.GildManager.CurrentGildLevel;

        if (gildLevel < InstanceManager.Instance.GildManager.MaxGildLevel && gildLevel <= currentGildLevel && !MonoSingleton<LevelManager>.Instance.isEventMap)
		{
			GildModel gild = InstanceManager.Instance.GildManager.GildConfigAtLevel(currentGildLevel + 1);

			if (null != gild)
			{
				BuyProfitCostNumLabel.text = gild.cost.ToString();
                ProfitLabel.text = string.Format(ProfitStrFormat, gild.profit);
				this.RefreshBuyProfitActive(InstanceManager.Instance.GildManager.isGildStateOn);
			}
		}
	}
}
