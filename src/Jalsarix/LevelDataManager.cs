using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// The saved data of one map, kept in PlayerPrefs under keys prefixed with the map id, so each
	/// map keeps its own. Every read and write goes to the map the player is on now.
	/// </summary>
	public class LevelDataManager : Singleton<LevelDataManager>
	{
		/// <summary>The PlayerPrefs key of a value of the given map, e.g. "100_CurrentMoney".</summary>
		public static string Key(int mapId, string name)
		{
			return mapId + "_" + name;
		}

		private static string Key(string name)
		{
			return Key(MonoSingleton<LevelManager>.Instance.CurrentMapID, name);
		}

		/// <summary>A saved list of ids of the current map (hires, purchases, rows seen).</summary>
		public static List<int> LoadIdList(string name)
		{
			string json = PlayerPrefs.GetString(Key(name), "");
			return string.IsNullOrEmpty(json) ? new List<int>() : JsonMapper.ToObject<List<int>>(json);
		}

		public static void SaveIdList(string name, List<int> ids)
		{
			PlayerPrefs.SetString(Key(name), JsonMapper.ToJson(ids));
		}

		/// <summary>Adds id to the list once, and saves the list.</summary>
		public static void AddToIdList(List<int> ids, string name, int id)
		{
			if (!ids.Contains(id))
			{
				ids.Add(id);
				SaveIdList(name, ids);
			}
		}

		/// <summary>Whether the map has never been entered.</summary>
		public bool FirstIn
		{
			get { return PlayerPrefs.GetInt(Key("FirstIn"), 1) == 1; }
			set { PlayerPrefs.SetInt(Key("FirstIn"), value ? 1 : 0); }
		}

		public string CurrentMoney
		{
			get { return PlayerPrefs.GetString(Key("CurrentMoney"), ""); }
			set { PlayerPrefs.SetString(Key("CurrentMoney"), value); }
		}

		public string TotalMoney
		{
			get { return PlayerPrefs.GetString(Key("TotalMoney"), ""); }
			set { PlayerPrefs.SetString(Key("TotalMoney"), value); }
		}

		public int MapLevel
		{
			get { return PlayerPrefs.GetInt(Key("MapLevel"), 0); }
			set { PlayerPrefs.SetInt(Key("MapLevel"), value); }
		}

		public int ClaimTimes
		{
			get { return PlayerPrefs.GetInt(Key("ClaimTimes"), 0); }
			set { PlayerPrefs.SetInt(Key("ClaimTimes"), value); }
		}

		public bool HasGoldAngel
		{
			get { return PlayerPrefs.GetInt(Key("HasGoldAngel"), 0) == 1; }
			set { PlayerPrefs.SetInt(Key("HasGoldAngel"), value ? 1 : 0); }
		}

		/// <summary>The angels earned on this map over its lifetime, as BigNumber JSON.</summary>
		public string TotalAngel
		{
			get { return PlayerPrefs.GetString(Key("TotalAngel"), ""); }
			set { PlayerPrefs.SetString(Key("TotalAngel"), value); }
		}

		/// <summary>The angels spent on this map, as BigNumber JSON.</summary>
		public string SacrificedAngel
		{
			get { return PlayerPrefs.GetString(Key("SacrificedAngel"), ""); }
			set { PlayerPrefs.SetString(Key("SacrificedAngel"), value); }
		}

		/// <summary>How many unlocks this map has had.</summary>
		public int UnlockTimes
		{
			get { return PlayerPrefs.GetInt(Key("UnlockTimes"), 0); }
			set { PlayerPrefs.SetInt(Key("UnlockTimes"), value); }
		}

		public int MaxIncomeBoostBuyNum
		{
			get { return PlayerPrefs.GetInt(Key("MaxIncomeBoostBuyNum"), 0); }
			set { PlayerPrefs.SetInt(Key("MaxIncomeBoostBuyNum"), value); }
		}

		public int DoubleCashTimes
		{
			get { return PlayerPrefs.GetInt(Key("DoubleCashTimes"), 0); }
			set { PlayerPrefs.SetInt(Key("DoubleCashTimes"), value); }
		}

		public string GolbalTempBonus
		{
			get { return PlayerPrefs.GetString(Key("GolbalTempBonus"), ""); }
			set { PlayerPrefs.SetString(Key("GolbalTempBonus"), value); }
		}

		public string IncomeBoostMultiplier
		{
			get { return PlayerPrefs.GetString(Key("IncomeBoostMultiplier"), ""); }
			set { PlayerPrefs.SetString(Key("IncomeBoostMultiplier"), value); }
		}

		public bool AllUpgradeEnable
		{
			get { return PlayerPrefs.GetInt(Key("AllUpgradeEnable"), 0) == 1; }
			set { PlayerPrefs.SetInt(Key("AllUpgradeEnable"), value ? 1 : 0); }
		}

		public bool FirstGoldSlot
		{
			get { return PlayerPrefs.GetInt(Key("FirstGoldSlot"), 0) == 1; }
			set { PlayerPrefs.SetInt(Key("FirstGoldSlot"), value ? 1 : 0); }
		}

		public string AdsRewardReceipt
		{
			get { return PlayerPrefs.GetString(Key("AdsRewardReceipt"), ""); }
			set { PlayerPrefs.SetString(Key("AdsRewardReceipt"), value); }
		}

		public int FreeBonusSuccessTimes
		{
			get { return PlayerPrefs.GetInt(Key("FreeBonusSuccessTimes"), 0); }
			set { PlayerPrefs.SetInt(Key("FreeBonusSuccessTimes"), value); }
		}

		public int SkipTime
		{
			get { return PlayerPrefs.GetInt(Key("SkipTime"), 0); }
			set { PlayerPrefs.SetInt(Key("SkipTime"), value); }
		}

		public int CostTime
		{
			get { return PlayerPrefs.GetInt(Key("CostTime"), 0); }
			set { PlayerPrefs.SetInt(Key("CostTime"), value); }
		}

		public string BottomPropSaveData
		{
			get { return PlayerPrefs.GetString(Key("BottomPropSaveData"), ""); }
			set { PlayerPrefs.SetString(Key("BottomPropSaveData"), value); }
		}

		public string BottomPropTimeRefeshTime
		{
			get { return PlayerPrefs.GetString(Key("BottomPropTimeRefeshTime"), ""); }
			set { PlayerPrefs.SetString(Key("BottomPropTimeRefeshTime"), value); }
		}

		public int TaskRefreshTime
		{
			get { return PlayerPrefs.GetInt(Key("TaskRefreshTime"), 0); }
			set { PlayerPrefs.SetInt(Key("TaskRefreshTime"), value); }
		}

		/// <summary>The UTC day number the daily tasks were last refreshed on, as text.</summary>
		public string TaskRefreshDay
		{
			get { return PlayerPrefs.GetString(Key("TaskRefeshTime"), ""); }
			set { PlayerPrefs.SetString(Key("TaskRefeshTime"), value); }
		}

		public bool AllTaskComplete
		{
			get { return PlayerPrefs.GetInt(Key("AllTaskComplete"), 0) == 1; }
			set { PlayerPrefs.SetInt(Key("AllTaskComplete"), value ? 1 : 0); }
		}

		public string MainTaskSaveData
		{
			get { return PlayerPrefs.GetString(Key("MainTaskSaveData"), ""); }
			set { PlayerPrefs.SetString(Key("MainTaskSaveData"), value); }
		}

		/// <summary>The most of one product the player has owned on this map at once.</summary>
		public int GetMaxProductNumber(string productId)
		{
			return PlayerPrefs.GetInt(Key("MaxProductNumber_" + productId), 0);
		}

		public void SetMaxProductNumber(string productId, int number)
		{
			PlayerPrefs.SetInt(Key("MaxProductNumber_" + productId), number);
		}

		/// <summary>When the ad of a bottom prop was last watched, in UTC seconds; 0 when none is pending.</summary>
		public long GetBottomWatchTime(int id)
		{
			return long.Parse(PlayerPrefs.GetString(Key("BottomWatchTime_" + id), "0"));
		}

		public void SetBottomWatchTime(int id, long time)
		{
			PlayerPrefs.SetString(Key("BottomWatchTime_" + id), time.ToString());
		}

		/// <summary>When the map's data was last saved, in UTC seconds; 0 when it never was.</summary>
		public long SaveTime
		{
			get { return long.Parse(PlayerPrefs.GetString(Key("SaveTime"), "0")); }
			set { PlayerPrefs.SetString(Key("SaveTime"), value.ToString()); }
		}
	}
}
