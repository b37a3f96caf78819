using System.Collections.Generic;
using Jalsarix;
using LitJson;
using UnityEngine;

/// <summary>
/// Holds the products of the current map, their purchases and the buy rate shared by every
/// product row. The saved states are kept per map in PlayerPrefs.
/// </summary>
public class ProductManager
{
	private const string SAVE_KEY = "ProductSaveData_";

	// 购买倍数的切换顺序：x1 → x10 → x100 → Max(-1) → x1
	private static readonly int[] BUY_RATES = { 1, 10, 100, -1 };

	public List<RuntimeProductData> ProductDatas { get; private set; }

	/// <summary>1, 10, 100, or -1 for Max.</summary>
	public int BuyRate { get; private set; } = 1;

	private string SaveKey
	{
		get { return SAVE_KEY + LevelManager.Instance.CurrentMapID; }
	}

	/// <summary>
	/// Builds the products of the current map from the two config tables and the saved states; a
	/// product with no saved state starts with init_number units, locked when that is 0. The
	/// figures of each are worked out by its UpdateState, once the other managers exist.
	/// </summary>
	public void Init()
	{
		CSVModelManager csvModelManager = Singleton<InstanceManager>.Instance.CSVModelManager;
		List<ProductSaveModel> saveDatas = new List<ProductSaveModel>();
		string json = PlayerPrefs.GetString(SaveKey, "");
		if (!string.IsNullOrEmpty(json))
		{
			saveDatas = JsonMapper.ToObject<List<ProductSaveModel>>(json);
		}

		ProductDatas = new List<RuntimeProductData>();
		foreach (ProductDataConfig config in csvModelManager.ProductDataConfigs)
		{
			ProductSaveModel saveData = saveDatas.Find(data => data.id == config.id);
			if (saveData == null)
			{
				saveData = new ProductSaveModel
				{
					id = config.id,
					total_number = config.init_number,
					locked = config.init_number <= 0
				};
			}
			ProductViewConfig viewConfig = csvModelManager.ProductViewConfigs.Find(view => view.id == config.id);
			ProductDatas.Add(new RuntimeProductData(config, viewConfig, saveData));
		}
	}

	public void SaveProductData()
	{
		PlayerPrefs.SetString(SaveKey, JsonMapper.ToJson(ProductDatas.ConvertAll(data => data.SaveData)));
	}

	public RuntimeProductData GetRuntimeProductDataByID(string id)
	{
		return ProductDatas.Find(data => data.DataConfig.id == id);
	}

	/// <summary>
	/// Adds rate units of product id; the caller has already taken the money. Sends 11 (id, count,
	/// whether this unlocked it), 79 (id), 71 for each milestone it reached, and 2 (id) when it
	/// unlocked it.
	/// </summary>
	public void BuyProduct(string id, int rate)
	{
		RuntimeProductData data = GetRuntimeProductDataByID(id);
		bool isNewUnlock = data.SaveData.locked;
		int reached = ReachedMilestones();
		data.SaveData.total_number += rate;
		data.SaveData.locked = false;
		int newMilestones = ReachedMilestones() - reached;
		Singleton<LevelDataManager>.Instance.UnlockTimes += newMilestones;
		// 里程碑可能影响其他产品（"99" 及跨产品加成），全部重新计算
		UpdateAllState();
		if (data.SaveData.total_number > LevelDataManager.Instance.GetMaxProductNumber(id))
		{
			LevelDataManager.Instance.SetMaxProductNumber(id, data.SaveData.total_number);
		}

		NotificationManager.Instance.SendNotification(11u, id, rate, isNewUnlock);
		NotificationManager.Instance.SendNotification(79u, id);
		// 每个新达成的里程碑计一次（每日任务 AchieveTask）
		for (int i = 0; i < newMilestones; i++)
		{
			NotificationManager.Instance.SendNotification(71u);
		}
		if (isNewUnlock)
		{
			// 职场(含每日任务)与天使功能到达位置后永久开启，天使重置后仍保留
			if (FeaturePosition.Reached(GameConst.SHOW_CAREER_POSITION))
			{
				CommonDataManager.Instance.CareerUnlocked = true;
			}
			if (FeaturePosition.Reached(GameConst.SHOW_ANGEL_POSITION))
			{
				CommonDataManager.Instance.ClaimUnlocked = true;
			}
			// 原料车间(产品2)解锁时底部地图入口开启(通知82)，活动随之开启
			if (id == GameConst.POULTRY_FARMING)
			{
				CommonDataManager.Instance.EventUnlocked = true;
			}
			NotificationManager.Instance.SendNotification(2u, id);
		}
	}

	public void SwitchBuyRate()
	{
		BuyRate = BUY_RATES[(System.Array.IndexOf(BUY_RATES, BuyRate) + 1) % BUY_RATES.Length];
		UpdateAllState();
	}

	/// <summary>
	/// Product id has got its manager (notification 9): it runs by itself from now on.
	/// </summary>
	public void UpdateProductAutoState(string id)
	{
		RuntimeProductData data = GetRuntimeProductDataByID(id);
		data.SaveData.isAuto = true;
		data.UpdateState();
	}

	// 已达成的里程碑（unlock）数
	private static int ReachedMilestones()
	{
		return Singleton<InstanceManager>.Instance.CSVModelManager.ProductAchieveBonuses.FindAll(bonus => RuntimeProductData.OwnedNumber(bonus.id) >= bonus.need_number).Count;
	}

	private void UpdateAllState()
	{
		foreach (RuntimeProductData data in ProductDatas)
		{
			data.UpdateState();
		}
	}
}
