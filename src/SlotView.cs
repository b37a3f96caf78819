/*
 * Runs the lucky-wheel window in one of two modes: a free wheel unlocked by a rewarded ad or by
 * spending diamonds, and a gold wheel unlocked by an in-app purchase or by an already bought spin.
 * InitWindow picks the mode from the saved slots state, fills the matching wheel's labels and
 * wires its buttons. Every spin goes through GetRotation, which draws a weighted bonus id and
 * stores it. StartTurntableRotation then tweens the panel, and the tween's finish callback reads
 * the stored id back, saves the slots state and, after a delay, closes the window and hands the
 * award to SlotsManager. A separate coroutine keeps a countdown label ticking toward the next
 * midnight.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Jalsarix;
using Logic.Localization;

public class SlotView : PinWindowBase
{	
	/// <summary>
	/// Delay in seconds before the first-visit gold animation starts, and also that animation's
	/// duration.
	/// </summary>
	private const float firstDelay = 1f;
	public enum SlotsType
	{
		FreeType = 1,
		GoldType = 2
	}

	[SerializeField]
	private GameObject closeBtn;
	[SerializeField]
	private UILabel _FreeRemainTime;
	[SerializeField]
	private UILabel _FreeRemainTimeTitle;

	[Header("Free Slot")]
	[SerializeField]
	private GameObject _FreeSlotView;
	[SerializeField]
	private GameObject _FreeTurntable;
	[SerializeField]
	private GameObject _FreeTurntablePanel;
	[SerializeField]
	private GameObject _FreeSpinBtn;
	[SerializeField]
	private GameObject _FreeSpinEffect;
	[SerializeField]
	private GameObject _FreeSlotBg;
	[SerializeField]
	private Maquee _FreeMaquee;
	[SerializeField]
	private GameObject _GoldFreeSpinBtn;

	[Header("Gold Slot")]
	[SerializeField]
	private GameObject _GoldSlotView;
	[SerializeField]
	private GameObject _GoldTurntable;
	[SerializeField]
	private GameObject _GoldTurntablePanel;
	[SerializeField]
	private GameObject _GoldSpinBtn;
	[SerializeField]
	private GameObject _GoldSpinEffect;
	[SerializeField]
	private GameObject _GoldSlotBg;
	[SerializeField]
	private UILabel _GoldSpinButtonLabel;
	[SerializeField]
	private Maquee _GoldMaquee;
	[SerializeField]
	private GameObject _Now10BG;
	[SerializeField]
	private GameObject	_Now10Label;
	[SerializeField]
	private Transform _Now10Tittle;
	[SerializeField]
	private GameObject _10BetterOriLabel;

	[Header("Atlas")]
	[SerializeField]
	private UIAtlas _MainAtlas;
	[SerializeField]
	private UIAtlas _GildAtlas;
	
	private TweenRotation mNowTween;
	private TweenPosition mNowPosition;
	private TweenScale mNowScale;

	/// <summary>
	/// Static, so the mode outlives the window; InitData recomputes it on every open and the
	/// Init*View methods set it again.
	/// </summary>
	public static SlotsType currentSlotsType = SlotsType.FreeType;
	private List<SlotsModel> freeSlotsList;
	private List<SlotsModel> goldSlotsList;
	private GameObject mSlotsBg;
	/// <summary>
	/// Countdown target in DateTime ticks, set by TickDown to the start of the next day.
	/// </summary>
	private long countdownTime;
	private SlotsStateModel slotsStateModel;
	/// <summary>
	/// Spin guards: set when a spin or purchase begins, so later clicks on the same wheel do
	/// nothing.
	/// </summary>
	private bool isFreeRounding;
	private bool isGoldRounding;
	private SlotsManager slotsProxy;
	private bool isShow10BetterAnim;
	/// <summary>
	/// Bonus id drawn by GetRotation for each wheel; -1 means none has been drawn, which the award
	/// code turns into an award of 0.
	/// </summary>
	private int currentFreeBonusId = -1;
	private int currentGoldBonusId = -1;

	/// <summary>
	/// Defaults that stay in use when InitData can't read the remote dial products.
	/// </summary>
	private string spinProductId = "com.obvabex.tbc3.goldspin";
	private string spinProductPrice = "$0.99";

	private Coroutine countDownCorotine;
	/// <summary>
	/// Diamond cost of the extra spin offered on the free wheel.
	/// </summary>
	private readonly int GOLD_FREE_SPIN_NUM = 5;
	private const string IAP_SPIN_DESC_KEY = "SlotView/WindowAnima/turnplate/button/spin:278";

	/// <summary>
	/// Order matters: InitData picks the mode and the product that InitView then renders.
	/// </summary>
	protected override void InitWindow (BaseWindowContextData baseWindowContextData)
	{
		InitData ();
		InitControl ();
		InitView ();
	}

	protected override void OnDestroyWindow ()
	{
		NotificationManager.Instance.SendNotification (NotificationNames.SlotViewDestroyEvent);
	}

	protected override List<uint> AddNotify ()
	{
		notifyList.Add (NotificationNames.priceRequestSucceed);
		notifyList.Add (NotificationNames.CloseWaitADView);
		return base.AddNotify ();
	}

	/// <summary>
	/// A store success for the spin product starts the gold spin. The closing of an ad tagged
	/// "Slot", the tag ClickFreeButton passes to ShowVideo, counts as a watched ad and starts the
	/// free spin.
	/// </summary>
	protected override void HandleNoti (Notification notification)
	{
		base.HandleNoti (notification);
		switch (notification.name)
		{
			case NotificationNames.priceRequestSucceed:
				var productId = notification.param[0] as string;
				if (productId != null)
					OnPurchaseGoldSuccess (productId);

				break;
			case NotificationNames.CloseWaitADView:
				var adType = notification.param[0] as string;
				if (adType != null && adType == "Slot")
					WatchAdSuccess ();
				
				break;
		}
	}

	protected override void OnEnterAnimationEnd()
	{
		base.OnEnterAnimationEnd ();
		NotificationManager.Instance.SendNotification (NotificationNames.SlotAnimalFullScreenEvent, 0);
	}

	private void InitView()
	{
		if (currentSlotsType == SlotsType.FreeType)
		{
			InitFreeSlotsView ();
		} 
		else if (currentSlotsType == SlotsType.GoldType)
		{
			InitGoldSlotView ();
		}
		RefreshSlotBg (currentSlotsType);
	}

	private void InitControl()
	{		
		UIEventListener.Get(closeBtn).onClick = CloseView;
	}

	private void InitData()
	{
		slotsProxy = Singleton<SlotsManager>.Instance;
		freeSlotsList = slotsProxy.FreeSlotsList;
		goldSlotsList = slotsProxy.GoldSlotsList;
		slotsStateModel = Singleton<InstanceManager>.Instance.UserDataManager.SlotsState;
		// Mode rule, checked in order: lady users always get the gold wheel; a bought but unplayed
		// gold spin gives gold; an unused free spin gives free; otherwise gold.
		var isGirl = Singleton<RemoteDataManager>.Instance.IsLadyUser;
        if (isGirl)
        {
            currentSlotsType = SlotsType.GoldType;
        }
        else if (slotsStateModel.purchasedGoldSpin)
		{
			currentSlotsType = SlotsType.GoldType;
		} 
		else if (!slotsStateModel.isFreeUsed)
		{
			currentSlotsType = SlotsType.FreeType;
		}
		else
		{
			currentSlotsType = SlotsType.GoldType;
		}
		// If the remote product list is null or empty, or reading it throws, the exception is
		// swallowed and the default id and price stay.
		try
		{
			PurchaseItem[] dialProducts = Singleton<RemoteDataManager>.Instance.mDialProducts;
			spinProductId = dialProducts[0].product_id;
			spinProductPrice = dialProducts[0].price;
		}
		catch(System.Exception){
		}
		
	}	
	
	/// <summary>
	/// init the Free slotsView.
	/// </summary>
	private void InitFreeSlotsView()
	{
		currentSlotsType = SlotsType.FreeType;
		_FreeSlotView.SetActive (true);
		_GoldSlotView.SetActive (false);
		// Wheel slot i is bound to the objects named free_slots_(i+1)_label and
		// free_slots_(i+1)_icon, so i = 0 uses free_slots_1_label.
		for (int i=0; i < freeSlotsList.Count;i++) {
			var freeNumLabel = "free_slots_" + (i + 1) + "_label";
			var freeNumIcon = "free_slots_" + (i + 1) + "_icon";
			var freeNumLab = allObjects [freeNumLabel].GetComponent<UILabel>();
			var freeNumSprite = allObjects [freeNumIcon].GetComponent<UISprite>();
			LoadRewardContent (freeSlotsList [i], freeNumLab, freeNumSprite,_GildAtlas,_MainAtlas);
		}
		mSlotsBg = _FreeTurntablePanel;
		UIEventListener.Get (_FreeTurntable).onClick = ClickFreeButton;

		UIEventListener.Get (_GoldFreeSpinBtn).onClick = GoldGreeSpinBtnClicked;
		AdFreeController.ApplyUserTypeTheme (gameObject, Singleton<RemoteDataManager>.Instance.AdFreeControl,ClickFreeButton);
		_FreeMaquee.NormalMaquee ();
		_FreeSpinEffect.SetActive (false);
		// The free wheel opens with the countdown hidden; only the gold path through TickDown
		// turns it on.
		_FreeRemainTime.gameObject.SetActive(false);
		_FreeRemainTimeTitle.gameObject.SetActive(false);
		Singleton<EventLogger>.Instance.LogEventTotal ("show_daily_spin", "action", "show", false);

	}

	/// <summary>
	/// Writes "X" plus the amount and picks the icon by reward type. The atlas is reset to the main
	/// one first, so only type 4 ends up on the other atlas.
	/// </summary>
	public void LoadRewardContent(SlotsModel rewardNumModel,UILabel prizeContent,UISprite prizeSprite,UIAtlas gildAtlas,UIAtlas mainAtlas){
		prizeContent.text = "X" + rewardNumModel.num;
		prizeSprite.atlas = mainAtlas;
		switch (rewardNumModel.type) {
		case 1:
			prizeSprite.spriteName = "1";
			break;
		case 2:
			prizeSprite.spriteName = "Home_Cash_Icon";
			break;
		// For type 3 the amount is a duration code rather than a count. The label is fixed at X1,
		// and num 2, 3 and 4 pick the 1, 7 and 14 day icons; any other code leaves the previous
		// sprite name.
		case 3:
			prizeContent.text = "X1";
			double day = rewardNumModel.num;
			switch ((int)day) {
			case 2:
				prizeSprite.spriteName = "1D_Icon";
				break;
			case 3:
				prizeSprite.spriteName = "7D_Icon";
				break;
			case 4:
				prizeSprite.spriteName = "14D_Icon";
				break;
			}
			break;
		case 4:
			prizeSprite.atlas = gildAtlas;
			prizeSprite.spriteName = "Gild_Icon";
			break;
			case 5:
				prizeSprite.spriteName = "Task_Icon";
				break;
		}
	}

	/// <summary>
	/// First-visit intro for the gold wheel: shows the highlighted label and its background, hides
	/// the normal label, then calls ShowFirstAni by name through Invoke after firstDelay seconds.
	/// </summary>
	private void FirstIn(){
		_Now10BG.SetActive (true);
		_Now10Label.SetActive (true);
		_10BetterOriLabel.SetActive (false);
		Invoke ("ShowFirstAni", firstDelay);
	}

	/// <summary>
	/// Hides the background, then over firstDelay seconds moves the label to x 0, 25 units above
	/// the title, while shrinking it from twice its size to normal.
	/// </summary>
	private void ShowFirstAni(){
		_Now10BG.SetActive (false);
		var tweenPos = UITweener.Begin<TweenPosition>(_Now10Label, firstDelay, 0f);
		tweenPos.from = _Now10Label.transform.localPosition;
		tweenPos.to = new Vector2(0f,_Now10Tittle.transform.localPosition.y+25f);
		tweenPos.PlayForward ();

		var tweenScale = UITweener.Begin<TweenScale>(_Now10Label, firstDelay, 0f);
		tweenScale.from = new Vector3(2f,2f,2f);
		tweenScale.to = new Vector3(1f,1f,1f);
		tweenScale.PlayForward ();
	}

	/// <summary>
	/// init Gold slot view
	/// </summary>
	private void InitGoldSlotView()
	{
		// FirstGoldSlot is set to true further down, so the intro plays only on the first gold
		// open.
		if(!Jalsarix.Singleton<LevelDataManager>.Instance.FirstGoldSlot){
			FirstIn ();
		}
		currentSlotsType = SlotsType.GoldType;
		_FreeSlotView.SetActive (false);
		_GoldSlotView.SetActive (true);
		// Gold slot i uses the label "gold_slots_(i+1)_label".
		for (int i=0; i < goldSlotsList.Count;i++) {
			var goldNumLabel = "gold_slots_" + (i + 1) + "_label";
			var goldNumLab = allObjects [goldNumLabel].GetComponent<UILabel>();
			goldNumLab.text = "x" + goldSlotsList [i].num;
		}
		mSlotsBg = _GoldTurntablePanel;
		// A bought spin shows a plain Spin label; otherwise the button shows the localized text
		// with the store price from InitData.
		if (slotsStateModel.purchasedGoldSpin) {
			_GoldSpinButtonLabel.text = "Spin";
		} else {
			LocalizationUtil.ApplyLocalizationFormat(_GoldSpinButtonLabel, IAP_SPIN_DESC_KEY, spinProductPrice);
		}
		UIEventListener.Get (_GoldSpinBtn).onClick = ClickGoldButton;
		UIEventListener.Get (_GoldTurntable).onClick = ClickGoldButton;
		_GoldMaquee.NormalMaquee ();
		_GoldSpinEffect.SetActive (false);
		Singleton<EventLogger>.Instance.LogEventTotal ("show_099_spin", "action", "show", false);

		// StartCoroutine runs TickDown up to its first yield at once, so the countdown labels are
		// already shown when the check below runs.
		if (!Singleton<SlotsManager>.Instance.IsNewSlotsState ())
		{
			StartTickDown(false);
		}
		Jalsarix.Singleton<LevelDataManager>.Instance.FirstGoldSlot = true;

		// For lady users or the new slots state the countdown is hidden again; for lady users the
		// running coroutine keeps updating the hidden label.
		if (Singleton<RemoteDataManager>.Instance.IsLadyUser || Singleton<SlotsManager>.Instance.IsNewSlotsState ()) {
			_FreeRemainTime.gameObject.SetActive(false);
			_FreeRemainTimeTitle.gameObject.SetActive(false);
		}
	}

	private void CloseView(GameObject obj)
	{
		Singleton<SoundManager>.Instance.playButtonClip ();
		GameUIUtils.OnCloseWindow (WindowID.WindowID_SlotView, true);
	}

	/// <summary>
	/// With a bought spin the store is skipped, and OnPurchaseGoldSuccess is called directly with
	/// the spin product id, which passes its id check. Otherwise the result arrives later as a
	/// priceRequestSucceed notification.
	/// </summary>
	private void ClickGoldButton(GameObject obj)
	{
		if (isGoldRounding) 
			return;
		Singleton<EventLogger>.Instance.LogEventTotal ("show_099_spin", "action", "click", false);
		isGoldRounding = true;
		if (slotsStateModel.purchasedGoldSpin)
		{
			OnPurchaseGoldSuccess(spinProductId);
		}
		else
		{
			var purchaseManager = MonoSingleton<PurchaseManager>.Instance;
			purchaseManager.OnPurchaseClicked(spinProductId);
		}
	}

	/// <summary>
	/// Only requests a rewarded video; the spin itself starts when CloseWaitADView arrives.
	/// </summary>
	private void ClickFreeButton(GameObject obj)
	{
		if (isFreeRounding) 
			return;
		Singleton<EventLogger>.Instance.LogEventTotal ("show_daily_spin", "action", "click_ad", false);

		Singleton<SoundManager>.Instance.playButtonClip ();
		Singleton<AdRewardManager>.Instance.ShowVideo("Slot");
	}
		
	/// <summary>
	/// Spends GOLD_FREE_SPIN_NUM diamonds and, if the deduction reports success, runs the same path
	/// as a watched ad. Too few diamonds opens the shop view instead.
	/// </summary>
	private void GoldGreeSpinBtnClicked(GameObject obj)
	{
		Singleton<EventLogger>.Instance.LogEventTotal ("show_daily_spin", "action", "click_gold", false);

		var currencyManager = MonoSingleton<CurrencyManager>.Instance;
		Singleton<SoundManager>.Instance.playButtonClip();
		if(MonoSingleton<CurrencyManager>.Instance.HasEnoughDiamond(GOLD_FREE_SPIN_NUM)){
			currencyManager.MinusUserDiamond("Gold_Free_Slot",GOLD_FREE_SPIN_NUM, (bool succ) => {
				if (succ)
				{
					Singleton<SoundManager>.Instance.playShopClip();
					WatchAdSuccess ();
				}
			});
		} else {
			ShopUtil.ShowShopView(1, true);
		}
	}

	/// <summary>
	/// Shared by the ad and diamond paths. The countdown is restarted with isFree true, which
	/// updates the label without making it visible.
	/// </summary>
	private void WatchAdSuccess(){
		StartCoroutine (StartFreeSpin ());
		StartTickDown (true);
		NotificationManager.Instance.SendNotification (NotificationNames.SlotAnimalChangeEvent);
	}
		
	/// <summary>
	/// Stops any running countdown first, so only one TickDown writes the label.
	/// </summary>
	private void StartTickDown(bool isFree){
		if (countDownCorotine != null)
			StopCoroutine (countDownCorotine);
		countDownCorotine = StartCoroutine(TickDown(isFree));
	}	

	/// <summary>
	/// Loops until StartTickDown replaces it or the window is destroyed. Example: opened at 22:00,
	/// the target is the next midnight, so the label starts at two hours and drops by about one
	/// second per tick.
	/// </summary>
	private IEnumerator TickDown (bool isFree)
	{
		countdownTime = RealDateTime.Today.AddDays(1).Ticks;
		if(!isFree){
			_FreeRemainTime.gameObject.SetActive(true);
			_FreeRemainTimeTitle.gameObject.SetActive(true);
		}
		while (true)
		{
			var countdownSpan = new TimeSpan(countdownTime - RealDateTime.Now.Ticks);
			_FreeRemainTime.text = TimeUtils.GetRemainTimeString(countdownSpan.TotalSeconds);
			yield return new WaitForSeconds(1);
		}
	}	

	/// <summary>
	/// Hides the close button for the 0.6 s lead-in and the spin; DestroyFreeTween shows it again.
	/// </summary>
	private IEnumerator StartFreeSpin(){
		closeBtn.SetActive (false);
		yield return new WaitForSeconds (0.6f);
		SpinFreeSlots ();
		Singleton<SoundManager>.Instance.playSpin();
	}		

	private IEnumerator StartGoldSpin(float rotation){
		closeBtn.SetActive (false);
		yield return new WaitForSeconds (0.6f);
		StartTurntableRotation (rotation);
		Singleton<SoundManager>.Instance.playSpin();
		NotificationManager.Instance.SendNotification (NotificationNames.SlotSpinTriggerShowEvent);
	}		

	private void SpinFreeSlots()
	{
		if (isFreeRounding) 
			return;
		isFreeRounding = true;
		// Example: bonus id 3 gives 120 degrees, and subtracting six full turns gives -2040, so
		// the wheel turns six extra times in the negative direction before stopping at that slot's
		// angle.
		var rotation = GetRotation (freeSlotsList,SlotsType.FreeType) - 360 * 6;
		StartTurntableRotation (rotation);
	}

	private void OnPurchaseGoldSuccess(string id)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		// Other product ids are ignored, though the click sound has already played.
		if(id == spinProductId){			
			// One gold spin played (GoldSlotTask).
			NotificationManager.Instance.SendNotification (72u);
			// The bonus is drawn here, before the 0.6 s delay, so currentGoldBonusId is set by the
			// time the tween ends.
			var rotation = GetRotation (goldSlotsList,SlotsType.GoldType) - 360 * 6;
			StartCoroutine (StartGoldSpin (rotation));
			NotificationManager.Instance.SendNotification (NotificationNames.SlotAnimalChangeEvent);

		}
	}

	/// <summary>
	/// Builds a weighted list from each slot's weight and id, lets RandomUtil pick an id and
	/// records it for the given mode. The angle is 60 degrees per id step, with id 1 at 0 degrees,
	/// so ids are expected to run from 1 in wheel order.
	/// </summary>
	private float GetRotation(List<SlotsModel> currenSlotsList,SlotsType currentType)
	{
		var degreesPerSlot = 60f;
		var randomList = new List<RandomUtil.RandomObject>();
		foreach (var item in currenSlotsList)
		{
			randomList.Add(new RandomUtil.RandomObject(item.weight, item.id));
		}
		var randomId = RandomUtil.GetRandomNumberByWeight(randomList);
		if (currentType == SlotsType.FreeType)
		{
			currentFreeBonusId = randomId;
		}
		if (currentType == SlotsType.GoldType)
		{
			currentGoldBonusId = randomId;
		}
		return degreesPerSlot * (randomId - 1);
	}

	/// <summary>
	/// mSlotsBg is normally set by the Init*View methods; the fallback picks the panel from the
	/// current mode. The panel must already carry a TweenRotation: its curve is copied, and the new
	/// tween starts from the panel's current z angle, so a later spin continues from where the
	/// wheel stopped.
	/// </summary>
	private void StartTurntableRotation(float rotation)
	{
		if (mSlotsBg == null)
		{
			if (currentSlotsType == SlotsType.FreeType)
			{
				mSlotsBg = _FreeTurntablePanel;
			}
			if (currentSlotsType == SlotsType.GoldType)
			{
				mSlotsBg = _GoldTurntablePanel;
			}
		}
		var oldTween = mSlotsBg.GetComponent<TweenRotation>();
		var mTween = mSlotsBg.AddComponent<TweenRotation>();
		mTween.from = new Vector3(0, 0, oldTween.transform.localEulerAngles.z);
		mTween.to = new Vector3(0, 0, rotation);
		// The spin lasts 1.7 seconds; the finish callback added below ends the spin for the
		// current mode.
		mTween.duration = 1.7f;
		mTween.animationCurve = oldTween.animationCurve;
		if (currentSlotsType == SlotsType.FreeType)
		{
			_FreeMaquee.FastMaquee();
			mTween.onFinished.Add(new EventDelegate(FreeSlotsDisappear));
		}
		if (currentSlotsType == SlotsType.GoldType)
		{
			_GoldMaquee.FastMaquee();
			mTween.onFinished.Add(new EventDelegate(GoldSlotsDisappear));
		}
		mTween.Play(true);
		// Kept so that the Destroy*Tween methods can remove this tween component afterwards.
		mNowTween = mTween;
	}

	private void FreeSlotsDisappear()
	{
		Singleton<SoundManager>.Instance.ResetPlaySetting();
		_FreeSpinEffect.SetActive(true);
		DestroyFreeTween ();
	}

	private void GoldSlotsDisappear()
	{
		Singleton<SoundManager>.Instance.ResetPlaySetting();
		_GoldSpinEffect.SetActive(true);
		DestroyGoldTween ();
	}

	private void DestroyFreeTween()
	{
		Singleton<SoundManager>.Instance.playSpinEnd ();
		closeBtn.SetActive(true);
		Destroy (mNowTween);
		Destroy (mNowPosition);
		Destroy (mNowScale);
		// Ids are 1-based list positions, so id 2 reads freeSlotsList[1]; an undrawn id of -1
		// yields an award of 0.
		var awardNum = currentFreeBonusId > 0 ? freeSlotsList[currentFreeBonusId - 1].num : 0;
		var awardType = currentFreeBonusId > 0 ? freeSlotsList[currentFreeBonusId - 1].type : 0;
		// The model is written back through the SlotsState setter, so the used flag is stored
		// before the delayed close.
		slotsStateModel.isFreeUsed = true;
		Singleton<InstanceManager>.Instance.UserDataManager.SlotsState = slotsStateModel;
		StartCoroutine (DelayCloseWindow (2.5f, awardNum, awardType));
	}

	private void DestroyGoldTween()
	{
		Singleton<SoundManager>.Instance.playSpinEnd ();
		closeBtn.SetActive(true);
		Destroy (mNowTween);
		Destroy (mNowPosition);
		Destroy (mNowScale);
		_GoldSpinEffect.SetActive(true);
		var awardNum = currentGoldBonusId > 0 ? goldSlotsList[currentGoldBonusId - 1].num : 0;
		var awardType = currentGoldBonusId > 0 ? goldSlotsList[currentGoldBonusId - 1].type : 0;
		// isGoldUsed is recorded only under the old slots state. The bought spin is always
		// consumed, so the next gold open shows the store price again.
		if (!Singleton<SlotsManager>.Instance.IsNewSlotsState ()) {
			slotsStateModel.isGoldUsed = true;
		}
		slotsStateModel.purchasedGoldSpin = false;
		Singleton<InstanceManager>.Instance.UserDataManager.SlotsState = slotsStateModel;
		StartCoroutine (DelayCloseWindow (2.5f, awardNum,awardType));
	}

	/// <summary>
	/// Clears the close handler first so the close button does nothing during the delay. After the
	/// delay, an award above 0 closes the window and passes the mode, amount, type and product id
	/// to SlotsManager; an award of 0 leaves the window open.
	/// </summary>
	private IEnumerator DelayCloseWindow(float delay,int awardNum,int awardType)
	{
		UIEventListener.Get(closeBtn).onClick = null;
		yield return new WaitForSeconds(delay);
		if (awardNum > 0)
		{
			CloseView (null);
			slotsProxy.OnSuccClosedSlotView(currentSlotsType, awardNum, awardType,spinProductId);
		}
	}
		
	/// <summary>
	/// Refreshs the slot bg.
	/// </summary>
	/// <param name="slotsType">Slots type.</param>
	private void RefreshSlotBg(SlotsType slotsType){
		bool showFreebg = false;
		bool showCorebg = false;
		switch (slotsType) {
		case SlotsType.FreeType:
			showFreebg = true;
			break;
		case SlotsType.GoldType:
			showCorebg = true;
			break;
		}
		if (null != _FreeSlotBg) {
			_FreeSlotBg.SetActive (showFreebg);
		}
		if (null != _GoldSlotBg) {
			_GoldSlotBg.SetActive (showCorebg);
		}
	}
}
