using System.Collections.Generic;
using Jalsarix;
using LitJson;
using UnityEngine;

/// <summary>
/// The managers (directors) of the current map. A manager is hired once: a business manager makes
/// its business run by itself (ProductSaveModel.isAuto), the all-upgrade manager turns on
/// LevelDataManager.AllUpgradeEnable, and AddManagerRecord keeps the hires made elsewhere (the
/// guide). The hires and the managers already seen as buyable are saved per map.
/// </summary>
public class DirectorManager
{
	private const string RECORD_KEY = "ManagerRecords";
	private const string WATCHED_KEY = "ManagerWatchedIds";

	private const int TYPE_BUSINESS = 1;
	private const int TYPE_ALL_UPGRADE = 4;
	private const int PRIZE_CASH = 1;

	private List<int> managerRecords;
	private List<int> watchedIds;

	public DirectorManager()
	{
		managerRecords = LevelDataManager.LoadIdList(RECORD_KEY);
		watchedIds = LevelDataManager.LoadIdList(WATCHED_KEY);
	}

	/// <summary>
	/// The managers not hired yet, in table order, with IsAfford and IsPropertyUnlocked worked out
	/// for now: copies of the table's rows, each caller's own.
	/// </summary>
	public List<ManagerViewModel> ManagerModelList
	{
		get
		{
			List<ManagerViewModel> list = new List<ManagerViewModel>();
			foreach (ManagerViewModel row in Singleton<InstanceManager>.Instance.CSVModelManager.ManagerViewModels)
			{
				if (IsHired(row))
				{
					continue;
				}
				ManagerViewModel model = row.Copy();
				model.IsAfford = CanAfford(model);
				model.IsPropertyUnlocked = model.Type != TYPE_BUSINESS
					|| !Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID(model.BusinessId).SaveData.locked;
				list.Add(model);
			}
			return list;
		}
	}

	/// <summary>
	/// Sends 224 with the id of each shown manager, not hired since, whose IsAfford no longer
	/// matches the cash or angels held; its item flips the model on it.
	/// </summary>
	public void SendAffordFlips(List<ManagerViewModel> shown)
	{
		foreach (ManagerViewModel model in shown)
		{
			if (!IsHired(model) && model.IsAfford != CanAfford(model))
			{
				NotificationManager.Instance.SendNotification(NotificationName.MANAGERITEM_LOCKSTATE, model.ID);
			}
		}
	}

	public void AddManagerRecord(int id)
	{
		LevelDataManager.AddToIdList(managerRecords, RECORD_KEY, id);
	}

	public void AddHasWatchedId(int id)
	{
		LevelDataManager.AddToIdList(watchedIds, WATCHED_KEY, id);
	}

	public bool HasWatched(int id)
	{
		return watchedIds.Contains(id);
	}

	/// <summary>
	/// An angel claim that resets the map lets go of every manager.
	/// </summary>
	public void Reset()
	{
		managerRecords.Clear();
		LevelDataManager.SaveIdList(RECORD_KEY, managerRecords);
		Singleton<LevelDataManager>.Instance.AllUpgradeEnable = false;
	}

	private bool CanAfford(ManagerViewModel model)
	{
		BigNumber owned = model.PrizeType == PRIZE_CASH
			? Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney
			: Singleton<InstanceManager>.Instance.AngelManager.TotalClaimedAngel;
		return owned >= model.Price;
	}

	private bool IsHired(ManagerViewModel model)
	{
		if (managerRecords.Contains(model.ID))
		{
			return true;
		}
		if (model.Type == TYPE_BUSINESS)
		{
			return Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID(model.BusinessId).SaveData.isAuto;
		}
		return model.Type == TYPE_ALL_UPGRADE && Singleton<LevelDataManager>.Instance.AllUpgradeEnable;
	}
}
