using System.Collections.Generic;
using Jalsarix;
using LitJson;
using UnityEngine;

/// <summary>
/// The upgrades of the current map (CSV/upgrade_config): those bought, saved per map, and their
/// effects. The bonuses for every product and the angel markup go to BonusManager, which forgets
/// them on each map load, so they are applied again when the manager is made; the revenue and speed
/// of one product are read from GetProductProfit/GetProductSpeed.
/// </summary>
public class ProductUpgradeManager
{
	private const string BOUGHT_KEY = "BoughtUpgradeIds";
	private const string WATCHED_KEY = "UpgradeWatchedIds";
	private const string ANGEL_WATCHED_KEY = "AngelUpgradeWatchedIds";

	private const uint NOTIFY_UPGRADE_BOUGHT = 70u;
	private const uint NOTIFY_UPGRADE_SHOW_ANIM_END = 129u;
	private const uint NOTIFY_ANGEL_UPGRADE_SHOW_ANIM_END = 130u;

	private List<int> boughtIds;
	private List<int> watchedIds;
	private List<int> angelWatchedIds;

	/// <summary>
	/// Whether the all-upgrade manager has been hired, so the buy-all button shows.
	/// </summary>
	public bool AllUpgradeEnable { get; private set; }

	public ProductUpgradeManager()
	{
		boughtIds = LevelDataManager.LoadIdList(BOUGHT_KEY);
		watchedIds = LevelDataManager.LoadIdList(WATCHED_KEY);
		angelWatchedIds = LevelDataManager.LoadIdList(ANGEL_WATCHED_KEY);
		RefreshAllUpgradeState();
		foreach (UpgradeModel upgrade in Upgrades)
		{
			if (boughtIds.Contains(upgrade.id))
			{
				ApplyGlobalBonus(upgrade);
			}
		}
	}

	private static List<UpgradeModel> Upgrades
	{
		get { return Singleton<InstanceManager>.Instance.CSVModelManager.UpgradeModels; }
	}

	public void RefreshAllUpgradeState()
	{
		AllUpgradeEnable = Singleton<LevelDataManager>.Instance.AllUpgradeEnable;
	}

	public List<UpgradeViewModel> GetShowUpgradeViewList()
	{
		List<UpgradeViewModel> list = new List<UpgradeViewModel>();
		foreach (UpgradeModel upgrade in Upgrades)
		{
			if (!IsAngelUpgrade(upgrade) && !boughtIds.Contains(upgrade.id))
			{
				list.Add(new UpgradeViewModel { id = upgrade.id, islocked = !CanAfford(upgrade) });
			}
		}
		return list;
	}

	public List<UpgradeAngelViewModel> GetShowUpgradeAngelViewList()
	{
		List<UpgradeAngelViewModel> list = new List<UpgradeAngelViewModel>();
		foreach (UpgradeModel upgrade in Upgrades)
		{
			if (IsAngelUpgrade(upgrade) && !boughtIds.Contains(upgrade.id))
			{
				list.Add(new UpgradeAngelViewModel { id = upgrade.id, islocked = !CanAfford(upgrade) });
			}
		}
		return list;
	}

	public void AddUpgradeHasWatchedId(int id)
	{
		LevelDataManager.AddToIdList(watchedIds, WATCHED_KEY, id);
	}

	public void AddAngelHasWatchedIds(int id)
	{
		LevelDataManager.AddToIdList(angelWatchedIds, ANGEL_WATCHED_KEY, id);
	}

	public bool CanBuyAllMoneyUpgrade()
	{
		return Upgrades.Exists(upgrade => !IsAngelUpgrade(upgrade) && !boughtIds.Contains(upgrade.id) && CanAfford(upgrade));
	}

	public bool CanBuyAllAngelUpgrade()
	{
		return Upgrades.Exists(upgrade => IsAngelUpgrade(upgrade) && !boughtIds.Contains(upgrade.id) && CanAfford(upgrade));
	}

	/// <summary>
	/// Buys, in table order, every cash upgrade the money still pays for, then tells the upgrade
	/// window to redraw its list (129, with animation).
	/// </summary>
	public void BuyAllMoneyUpgrade()
	{
		BuyAll(false);
		NotificationManager.Instance.SendNotification(NOTIFY_UPGRADE_SHOW_ANIM_END, true);
	}

	public void BuyAllAngelUpgrade()
	{
		BuyAll(true);
		NotificationManager.Instance.SendNotification(NOTIFY_ANGEL_UPGRADE_SHOW_ANIM_END);
	}

	/// <summary>Buys one upgrade when it is still for sale and paid for; whether it was bought.</summary>
	public bool BuyUpgrade(int id)
	{
		UpgradeModel upgrade = Upgrades.Find(model => model.id == id);
		if (upgrade == null || boughtIds.Contains(id) || !CanAfford(upgrade))
		{
			return false;
		}
		Buy(upgrade);
		return true;
	}

	/// <summary>
	/// The revenue multiplier of the bought profit upgrades of the product (1 with none).
	/// </summary>
	public double GetProductProfit(string productId)
	{
		return ProductMultiplier(productId, GameConst.UPGRADE_PROFIT, GameConst.UPGRADE_ANGEL_PROFIT);
	}

	/// <summary>
	/// The speed multiplier of the bought effectiveness upgrades of the product (1 with none).
	/// </summary>
	public double GetProductSpeed(string productId)
	{
		return ProductMultiplier(productId, GameConst.UPGRADE_EFFECTIVENESS, GameConst.UPGRADE_ANGEL_EFFECTIVENESS);
	}

	/// <summary>
	/// An angel claim that resets the map takes every upgrade back; BonusManager has been reset.
	/// </summary>
	public void Reset()
	{
		boughtIds.Clear();
		LevelDataManager.SaveIdList(BOUGHT_KEY, boughtIds);
		RefreshAllUpgradeState();
	}

	private void BuyAll(bool angel)
	{
		foreach (UpgradeModel upgrade in Upgrades)
		{
			if (IsAngelUpgrade(upgrade) == angel && !boughtIds.Contains(upgrade.id) && CanAfford(upgrade))
			{
				Buy(upgrade);
			}
		}
	}

	/// <summary>
	/// Pays, saves and applies one upgrade, then sends 70 (an upgrade bought).
	/// </summary>
	private void Buy(UpgradeModel upgrade)
	{
		InstanceManager instanceManager = Singleton<InstanceManager>.Instance;
		if (IsAngelUpgrade(upgrade))
		{
			instanceManager.AngelManager.MinusClaimedAngel(upgrade.price);
		}
		else
		{
			instanceManager.MoneyManager.MinusUserMoney(upgrade.price);
		}
		LevelDataManager.AddToIdList(boughtIds, BOUGHT_KEY, upgrade.id);

		if (upgrade.type == GameConst.UPGRADE_ANGEL_ADD_PRODUCT)
		{
			instanceManager.ProductManager.BuyProduct(upgrade.product_id, (int)upgrade.value);
		}
		else if (upgrade.product_id == GameConst.ALL_INDUSTRIES || upgrade.product_id == GameConst.ANGELL_INDUSTRIES)
		{
			ApplyGlobalBonus(upgrade);
		}
		else
		{
			instanceManager.ProductManager.GetRuntimeProductDataByID(upgrade.product_id).UpdateState();
			NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.BONUS_CHANGED, upgrade.product_id);
			NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.SPEED_BONUS_CHANGED, upgrade.product_id);
		}
		NotificationManager.Instance.SendNotification(NOTIFY_UPGRADE_BOUGHT, upgrade.id);
	}

	private static void ApplyGlobalBonus(UpgradeModel upgrade)
	{
		BonusManager bonusManager = Singleton<InstanceManager>.Instance.BonusManager;
		if (upgrade.product_id == GameConst.ANGELL_INDUSTRIES)
		{
			bonusManager.AddAngelMarkUp((float)upgrade.value);
		}
		else if (upgrade.product_id == GameConst.ALL_INDUSTRIES)
		{
			bool speed = upgrade.type == GameConst.UPGRADE_EFFECTIVENESS || upgrade.type == GameConst.UPGRADE_ANGEL_EFFECTIVENESS;
			bonusManager.AddProductGlobalBonus(upgrade.value, speed ? BonusManager.BonusType.Speed : BonusManager.BonusType.Revenue);
		}
	}

	private double ProductMultiplier(string productId, string type, string angelType)
	{
		double multiplier = 1d;
		foreach (UpgradeModel upgrade in Upgrades)
		{
			if (upgrade.product_id == productId && (upgrade.type == type || upgrade.type == angelType) && boughtIds.Contains(upgrade.id))
			{
				multiplier *= upgrade.value;
			}
		}
		return multiplier;
	}

	private static bool IsAngelUpgrade(UpgradeModel upgrade)
	{
		return upgrade.type == GameConst.UPGRADE_ANGEL_PROFIT || upgrade.type == GameConst.UPGRADE_ANGEL_EFFECTIVENESS
			|| upgrade.type == GameConst.UPGRADE_ANGEL_ADD_PRODUCT;
	}

	private static bool CanAfford(UpgradeModel upgrade)
	{
		BigNumber owned = IsAngelUpgrade(upgrade)
			? Singleton<InstanceManager>.Instance.AngelManager.TotalClaimedAngel
			: Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney;
		return owned >= upgrade.price;
	}
}
