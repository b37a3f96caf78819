/*
 * Represents one map tile: the home island, a persistent map or an event map, set up by one of
 * three Init methods. Init stores the map id and decoration, takes the unlock cost from remote
 * data or, failing that, from the decoration, and repaints the lock state. Unlock state and
 * whether the tile is the current level are read live from EventManager, CommonDataManager and
 * LevelManager. UnlockMap charges the cost and unlocks through EventManager; EnterMap switches
 * level or selects the persistent map.
 */
using UnityEngine;

using Jalsarix;
using Jalsarix.Event;

/// <summary>
/// map .
/// </summary>
public class MapItem : PinItemViewBase {

	[SerializeField]
	private UISprite MapItemBg;
	[SerializeField]
	private Material LockMaterial;
	[SerializeField]
	private GameObject LockRoot;
	[SerializeField]
	private GameObject LockLabel;

	private const string MAIN_IMAGE_SPRITE = "Event_Home_Islands";

	//是否为当前Event激活的地图
	private bool isActiveMap;

	//对应的装饰数据
	private DecorationModel decorationModel;

	//对应的Event激活数据
	private AdventureEventModel adventureEventModel;

	//是否是主城
	private bool isMainMap;
	//是否持久解锁地图
	private bool isPersistence;
	//是否Event地图(通过adventureEventModel判定过期)
	private bool isEventMap;
	//地图id
	private int mapid;

	//解锁消耗
	private UnlockMapOption enterMapCost;

	//解锁消耗货币数量
	public BigNumber EnterMapCostMony;

	public bool IsMainMap {
		get {
			return isMainMap;
		}
	}

	public bool IsPersistence {
		get {
			return isPersistence;
		}
	}

	public int MapId {
		get {
			return mapid;
		}
	}

	public UnlockMapOption EnterMapCost {
		get {
			return enterMapCost;
		}
	}

	public string MapTitle {
		get {
			if (decorationModel != null) {
				return decorationModel.event_name;
			}
			return string.Empty;
		}
	}

	protected override void OnItemDestroy () {

	}

	protected override void OnItemStart () {
		
	}

	/// <summary>
	/// Home tile: map id 0 and no decoration or event data, so its unlock state comes from
	/// IsPersistenceUnlock(0) alone.
	/// </summary>
	public void InitHomeMapItem() {
		this.mapid = 0;
		this.isMainMap = true;
		isEventMap = false;
		this.isPersistence = false;
		this.decorationModel = null;
		this.adventureEventModel = null;

		RefreshItemBg (MAIN_IMAGE_SPRITE);
		RefreshItemStatus ();
	}

	/// <summary>
	/// isEventMap picks the kind: true gives an event tile, false a persistent one. Any event model
	/// from an earlier init is dropped, so an event tile set up here stays locked.
	/// </summary>
	public void InitMapItem(DecorationModel model, bool isEventMap = false) {
		mapid = model.id;
		decorationModel = model;
		adventureEventModel = null;

		this.isEventMap = isEventMap;
		isPersistence = !isEventMap;
		isMainMap = false;

		InitUnlockMapCost ();

		RefreshItemBg (model.map_item_sprite);
		RefreshItemStatus ();
	}

	/// <summary>
	/// A remote cost for this map id wins; otherwise one is built from the decoration's entry
	/// fields, so decorationModel must be set first, which both InitMapItem overloads do.
	/// </summary>
	private void InitUnlockMapCost() {
		enterMapCost = Singleton<RemoteDataManager>.Instance.GetUnlockMapCost(mapid);
		if (enterMapCost == null) {
			enterMapCost = new UnlockMapOption ();
			enterMapCost.map_id = mapid;
			enterMapCost.unlock_cost_num = decorationModel.enter_cost_num;
			enterMapCost.unlock_cost_unit = decorationModel.enter_map_cost.units;
			enterMapCost.currency_type = decorationModel.enter_cost_type;
		}

		EnterMapCostMony = new BigNumber ();
		EnterMapCostMony.SetNumber (enterMapCost.unlock_cost_num, enterMapCost.unlock_cost_unit);
	}

	/// <summary>
	/// 持久Event地图信息
	/// </summary>
	/// <param name="decorationModel">装饰数据</param>
	public void InitMapItem(AdventureEventModel model, DecorationModel decorationModel, bool isEventMap) {
		mapid = decorationModel.id;
		this.isEventMap = isEventMap;
		isPersistence = !isEventMap;
		isMainMap = false;

		adventureEventModel = model;
		this.decorationModel = decorationModel;

		InitUnlockMapCost ();

		RefreshItemBg (decorationModel.map_item_sprite);
		RefreshItemStatus ();
	}

	/// <summary>
	/// True for the home tile and when no cost is set. Currency type 0 is checked against main
	/// money, 1 against the gild count, and any other type is logged and counts as affordable.
	/// </summary>
	public bool CanBuy () {
		if (isMainMap == true) {
			return true;
		}

		if (enterMapCost != null) {
			if (enterMapCost.currency_type == 0) {
				return Singleton<InstanceManager>.Instance.MoneyManager.currentMainUserMoney >= EnterMapCostMony;
			} else if (enterMapCost.currency_type == 1) {
				return Singleton<InstanceManager>.Instance.GildManager.IsEnoughGildNumber((int)enterMapCost.unlock_cost_num);
			} else {
				Debugger.Log ("Decoration Config is Error");
			}
		}
		return true;
	}

	/// <summary>
	/// Only a locked persistent tile that can be afforded is unlocked: the cost is deducted by
	/// currency type, EventManager records the unlock, the tile repaints and the unlock is logged.
	/// Returns whether an unlock happened.
	/// </summary>
	public bool UnlockMap() {
		bool isunlock = false;
		if (this.IsUnlock == false && CanBuy () == true && isPersistence == true) {
			//扣钱
			if (this.enterMapCost.currency_type == 0) {
				BigNumber bigmoney = new BigNumber ();
				bigmoney.SetNumber (enterMapCost.unlock_cost_num, enterMapCost.unlock_cost_unit);
				Singleton<InstanceManager>.Instance.MoneyManager.MinusMainUserMoney(bigmoney);
			} else if (this.enterMapCost.currency_type == 1) {
				Singleton<InstanceManager>.Instance.GildManager.MinusGildNumber ((int)this.enterMapCost.unlock_cost_num);
			}
			//解锁
			Jalsarix.MonoSingleton<EventManager>.Instance.UnlockPersistenceMap(mapid);
			//刷新状态
			RefreshItemStatus ();

			Analystic.EventLogger.AfEventLogger.LogUnlockMap (this.mapid - 99);
			Singleton<EventLogger>.Instance.LogEventTotal ("click_maps","action","unlock_map"+(this.mapid - 99),false);

			isunlock = true;
		}
		return isunlock;
	}

	/// <summary>
	/// Does nothing for a locked tile or the current level; otherwise event tiles switch to the
	/// event level, persistent ones are selected through EventManager, and the home tile switches
	/// to level_1.
	/// </summary>
	public void EnterMap() {
		if (this.IsUnlock == false) {
			return;
		}
		if (this.IsCurrentMap () == true) {
			return;
		}
		if (this.isEventMap == true) {
			//event地图可以从主城切入
			MonoSingleton<LevelManager>.Instance.SwitchLevel (LevelId.level_event);
		} else if (this.isPersistence == true) {
			Jalsarix.MonoSingleton<EventManager>.Instance.SelectPersistenceMap(mapid);
		} else if (this.isMainMap == true) {
			MonoSingleton<LevelManager>.Instance.SwitchLevel (LevelId.level_1);
		}
	}

	private void RefreshItemBg(string spriteName) {
		if(MapItemBg != null) {
			MapItemBg.spriteName = spriteName;
		}
	}

	/// <summary>
	/// An event tile needs the global event unlock, the map's persistent unlock and an attached
	/// event that has begun and not finished; other tiles need only the persistent unlock.
	/// </summary>
	public bool IsUnlock {
		get { 
			// event 是否开启
			if (isEventMap == true) {
				if (Jalsarix.Singleton<CommonDataManager>.Instance.EventUnlocked == false) {
					return false;
				}
			}

			//地图是否解锁
			bool isunlock = Jalsarix.MonoSingleton<EventManager>.Instance.IsPersistenceUnlock (mapid);

			//Event是否在过期时间内
			if (isEventMap == true) {
				if (adventureEventModel != null) {
					isunlock = isunlock && (!adventureEventModel.FinishEventActiv && adventureEventModel.BeginEventActiv);
				} else {
					isunlock = false;
				}
			}
			return isunlock; 
		}
	}

	/// <summary>
	/// Matches the home tile on level_1, any tile whose id equals the current event id on the event
	/// level, and any tile whose id equals the current level number on level_persistence.
	/// </summary>
	public bool IsCurrentMap () {
		LevelId levelId = MonoSingleton<LevelManager>.Instance.CurrentLevelId;
		if(levelId == LevelId.level_1 && isMainMap == true) {
			return true;
		}

		if (levelId == LevelId.level_event 
			&& Jalsarix.MonoSingleton<EventManager>.Instance.CurrentEventId == mapid) {
			return true;
		}

		if (levelId == LevelId.level_persistence 
			&& MonoSingleton<LevelManager>.Instance.CurrentLevel == mapid) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// True only for an event tile whose decoration name equals the running event's title, and only
	/// while an event id is set.
	/// </summary>
	public bool IsActiveEventMap() {
		if (isEventMap == false) {
			return false;
		}
		AdventureEventModel eventModel = Jalsarix.MonoSingleton<EventManager>.Instance.CurrentActiveEventModel;
		if (eventModel != null && !string.IsNullOrEmpty (Jalsarix.MonoSingleton<EventManager>.Instance.activeEventID) && decorationModel != null) {
			return eventModel.Title.Equals (decorationModel.event_name);
		}
		return false;
	}

	/// <summary>
	/// Locked tiles get the lock material and lock root, with the lock label only on non-event
	/// tiles; the unlocked branch clears the material and hides the root but leaves the label as it
	/// was.
	/// </summary>
	private void RefreshItemStatus() {
		if (this.IsUnlock == false) {
			//为解锁
			MapItemBg.material = LockMaterial;
			LockRoot.SetActive (true);
			LockLabel.SetActive (!isEventMap);
		} else {
			//已解锁
			MapItemBg.material = null;
			LockRoot.SetActive (false);
		}
	}
}
