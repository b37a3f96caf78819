using System;
using Jalsarix;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public class MoneyDataManager
{
	private BigNumber _CurrentMainUserMoney;
	
	public MoneyDataManager()
	{
		// Balances must be loaded before InitMapLevel runs, because it reads totalUserMoney to
		// work out the starting level. Until InitMapLevel runs, nextLevelTarget is null, so the
		// AddTotalMoney calls made during loading never trigger a goal.
		InitUserMoney();
		InitMapLevel();
	}

	public BigNumber currentUserMoney { get; private set; }

	public BigNumber totalUserMoney { get; private set; }

	// 主现金，用于记录有漏斗时还能存储的现金数数据。
	public BigNumber currentMainUserMoney
	{
		// Outside map levels, this property is simply the current cash. Inside a map level, it
		// reads the shared saved value on each get, so a change is stored only through the setter.
		get
		{
			if (!LevelManager.Instance.IsMapLevel)
			{
				return currentUserMoney;
			}

			var mainMoney = CommonDataManager.Instance.CurrentMainMoney;
			if (string.IsNullOrEmpty(mainMoney))
			{
				_CurrentMainUserMoney = new BigNumber();
			}
			else
			{
				_CurrentMainUserMoney = JsonMapper.ToObject<BigNumber>(mainMoney);
			}

			return _CurrentMainUserMoney;
		}
		set
		{
			_CurrentMainUserMoney = value;
			if (!LevelManager.Instance.IsMapLevel)
			{
				currentUserMoney = value;
			}
			else
			{
				CommonDataManager.Instance.CurrentMainMoney = JsonMapper.ToJson(value);
			}
			// The next MoneyDataManager built outside a map level sees this flag and loads its
			// balance from the shared main money instead of the level save.
			CommonDataManager.Instance.MainMoneyChanged = true;
		}
	}

	#region Money Initiate & Add & Minus & Clear

	// 初始化玩家钱币数据
	private void InitUserMoney()
	{
		currentUserMoney = new BigNumber();
		// On first entry, a zero balance is written to the level save and the flag is cleared, so
		// later loads read the saved value.
		if (LevelDataManager.Instance.FirstIn)
		{
			LevelDataManager.Instance.CurrentMoney = JsonMapper.ToJson(currentUserMoney);
			LevelDataManager.Instance.FirstIn = false;
		}
		else if (!LevelManager.Instance.IsMapLevel && CommonDataManager.Instance.MainMoneyChanged)
		{
			var savedMoney = CommonDataManager.Instance.CurrentMainMoney;
			if (!string.IsNullOrEmpty(savedMoney))
			{
				try
				{
					currentUserMoney = JsonMapper.ToObject<BigNumber>(savedMoney);
				}
				catch (Exception)
				{
					
				}
			}
			// The flag is cleared even when nothing could be parsed, so the shared value is used
			// for one load only.
			CommonDataManager.Instance.MainMoneyChanged = false;
		}
		else
		{
			string savedMoney = LevelDataManager.Instance.CurrentMoney;
			if (!string.IsNullOrEmpty(savedMoney))
			{
				try
				{
					currentUserMoney = JsonMapper.ToObject<BigNumber>(savedMoney);
				}
				catch (Exception)
				{
					// When parsing fails, currentUserMoney is still the fresh zero created above,
					// so the corrupt save is overwritten with zero.
					LevelDataManager.Instance.CurrentMoney = JsonMapper.ToJson(currentUserMoney);
				}
			}
		}
		
		totalUserMoney = new BigNumber();
		var totalSavedMoney = LevelDataManager.Instance.TotalMoney;
		if (string.IsNullOrEmpty(totalSavedMoney))
		{
			// Adding zero leaves the total at zero, and no goal check runs because nextLevelTarget
			// is not set yet.
			AddTotalMoney(new BigNumber().SetNumber(0.0));
		}
		else
		{
			try
			{
				totalUserMoney = JsonMapper.ToObject<BigNumber>(totalSavedMoney);
			}
			catch (Exception)
			{
				var data = new BigNumber().SetNumber(0.0);
				LevelDataManager.Instance.TotalMoney = JsonMapper.ToJson(data);
				AddTotalMoney(data);
			}
		}

		// The backing field starts at zero; in a map level, each read of currentMainUserMoney
		// replaces it from the shared save.
		_CurrentMainUserMoney = new BigNumber();
	}
	
	// 添加玩家钱币
	public void AddUserMoney(BigNumber addMoney)
	{
		if (addMoney == null)
		{
			return;
		}
			
		// Add changes the balance in place. Listeners are told about the new balance before
		// AddTotalMoney can raise a goal notification and save.
		currentUserMoney.Add(addMoney);
		OnMoneyChange();
		AddTotalMoney(addMoney);
	}

	// 减少玩家钱币
	public void MinusUserMoney(BigNumber minusMoney)
	{
		// Spending the exact balance is allowed, as the callers' >= checks expect.
		if (minusMoney.IsBiggerThan(currentUserMoney))
		{
			Debugger.LogError("当前总钱数不够，请检查");
			return;
		}

		// The lifetime total is not reduced here; only gains count toward map level targets.
		currentUserMoney.Minus(minusMoney);
        
		OnMoneyChange();
	}
	
	// 减少玩家主钱币
	public void MinusMainUserMoney(BigNumber minusMoney)
	{
		// In a map level, the getter returns a freshly parsed copy, so the reduced value must be
		// written back through the setter to be stored.
		BigNumber mainMoney = currentMainUserMoney;
		if (minusMoney.IsBiggerThan(mainMoney))
		{
			Debugger.LogError("当前总钱数不够，请检查");
			return;
		}

		mainMoney.Minus(minusMoney);
		currentMainUserMoney = mainMoney;
        
		OnMoneyChange();
	}
	
	// 现金总量计算
	public void AddTotalMoney(BigNumber addMoney)
	{
		totalUserMoney.Add(addMoney);

		// A null target means there is no further goal. Each crossing advances only one level; if
		// a large gain passes several targets, the next AddTotalMoney call advances again.
		if (nextLevelTarget != null && totalUserMoney >= nextLevelTarget)
		{
			GenerateNexLevelTarget();
			// Save also stores the new level through SaveMapLevel.
			Save();
			NotificationManager.Instance.SendNotification(NotificationType.ON_PLAYER_REACH_GOAL, LevelManager.Instance.CurrentMapID, curMapLevel);
		}
	}

	public void CheckAndResetTotalMoney(BigNumber angel)
	{
		// This replaces the total instead of adding to it, so no goal check or level change
		// happens here.
		var angelx = angel * 0.006666666666666667;

		var angelTotal = (angelx * angelx).Times(Mathf.Pow(10, 15));
		
		totalUserMoney.SetNumber(angelTotal);
		LevelDataManager.Instance.TotalMoney = JsonMapper.ToJson(angelTotal);
	}

	// 当玩家钱袋钱币改变时
	private void OnMoneyChange()
	{
		NotificationManager.Instance.SendNotification(NotificationType.ON_MONEY_CHANGE);
	}

	// 保存玩家钱币数据
	public void Save()
	{
		if (currentUserMoney != null && totalUserMoney != null)
		{
			LevelDataManager.Instance.CurrentMoney = JsonMapper.ToJson(currentUserMoney);
			LevelDataManager.Instance.TotalMoney = JsonMapper.ToJson(totalUserMoney);

			if (!LevelManager.Instance.IsMapLevel)
			{
				// Outside map levels, the shared main money mirrors the current balance.
				CommonDataManager.Instance.CurrentMainMoney = JsonMapper.ToJson(currentUserMoney);
			}
		}

		SaveMapLevel();
	}

	// 重置玩家钱币数据
	public void Reset()
	{
		// Only the current balance is cleared; the total and map level are kept.
		currentUserMoney = new BigNumber();
		LevelDataManager.Instance.CurrentMoney = JsonMapper.ToJson(currentUserMoney);
	}
	#endregion

	#region 关卡挑战目标

	private int curMapLevel; //当前玩家关卡等级
	private BigNumber nextLevelTarget; //下一个关卡目标
	private List<MapLevelModel> mapLevelList;

	public int CurMapLevel
	{
		get { return curMapLevel; }
	}

	public BigNumber NextLevelTarget
	{
		get { return nextLevelTarget; }
	}

	public MapLevelModel GetMapLevelModelByLevel(int mapId, int level)
	{
		// Returns null when the map has no level list or no entry with that level.
		List<MapLevelModel> levelList = Singleton<InstanceManager>.Instance.CSVModelManager.GetMapLevelListByMapId(mapId);
		if (levelList != null)
		{
			for (int i = 0; i < levelList.Count; i++)
			{
				var levelModel = levelList[i];
				if (levelModel.level == level)
				{
					return levelModel;
				}
			}
		}
		return null;
	}

	public bool MapLevelModeOn
	{
		get
		{
			return Singleton<SwitchersManager>.Instance.CanMapLevelApply() ||
			       Singleton<DebugManager>.Instance.DebugMapLevel;
		}
	}
	
	private void InitMapLevel()
	{
		// On event maps, or when the mode is off, nextLevelTarget stays null and curMapLevel stays
		// 0, so AddTotalMoney never reports goals.
		if (LevelManager.Instance.isEventMap || !MapLevelModeOn)
		{
			return;
		}

		mapLevelList = Singleton<InstanceManager>.Instance.CSVModelManager.GetMapLevelListByMapId(LevelManager.Instance.CurrentMapID);
		var levelInfo = LevelDataManager.Instance.MapLevel;
		nextLevelTarget = new BigNumber();
		// A saved level of 0 means none is stored, so the level is rebuilt from the total. This
		// scan assumes the list is in ascending target order. For example, with targets 100, 500
		// and 2000 and a total of 600, the level becomes that of the 500 entry and the next target
		// is 2000.
		if (levelInfo == 0)
		{
			if (mapLevelList != null)
			{
				curMapLevel = 0;
				var total = totalUserMoney;
				foreach (var levelModel in mapLevelList)
				{
					if (levelModel.target <= total)
					{
						curMapLevel = levelModel.level;
					}
					else
					{
						nextLevelTarget.SetNumber(levelModel.target);
						break;
					}
				}
			}
			// With every target already reached there is no next goal.
			if (nextLevelTarget.isZero())
			{
				nextLevelTarget = null;
			}

			LevelDataManager.Instance.MapLevel = curMapLevel;
		}
		else
		{
			// A saved level above the cap is clamped to the cap before the next target is looked
			// up.
			curMapLevel = Math.Min(levelInfo, GameConst.MAX_MAP_LEVEL);
			if (curMapLevel >= GameConst.MAX_MAP_LEVEL)
			{
				nextLevelTarget = null;
			}
			else if (mapLevelList != null)
			{
				foreach (var levelModel in mapLevelList)
				{
					if (levelModel.level == curMapLevel + 1)
					{
						nextLevelTarget.SetNumber(levelModel.target);
						break;
					}
				}	
			}
		}
	}

	private void GenerateNexLevelTarget()
	{		
		// The level moves up by one and is capped. The target is then set from the entry one level
		// above.
		curMapLevel = Math.Min(curMapLevel + 1, GameConst.MAX_MAP_LEVEL);
		if (curMapLevel >= GameConst.MAX_MAP_LEVEL)
		{
			nextLevelTarget = null;
		}
		else
		{
			foreach (var levelModel in mapLevelList)
			{
				if (levelModel.level == curMapLevel + 1)
				{
					nextLevelTarget.SetNumber(levelModel.target);
					break;
				}
			}
		}
	}

	private void SaveMapLevel()
	{
		// The stored level never exceeds the cap.
		LevelDataManager.Instance.MapLevel = Math.Min(curMapLevel, GameConst.MAX_MAP_LEVEL);
	}
	#endregion
}
