/*
 * Each figure comes from the key LevelDataManager.Key builds from the map id and a field name.
 * Current money, total money and map level for the open map come from MoneyManager instead.
 * Angels, claim times and unlock times are always the stored values, even for the open map. A
 * missing key gives zero: a new BigNumber or 0.
 */
using LitJson;
using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// Reads the saved data of any map by its id, for the career totals. The map the player is on
	/// answers with its running values, which are written to PlayerPrefs only when it is saved.
	/// </summary>
	public class CrossDataManager : Singleton<CrossDataManager>, ICrossDataProvider
	{
		private static bool IsCurrentMap(int mapId)
		{
			return MonoSingleton<LevelManager>.Instance.CurrentMapID == mapId;
		}

		private static BigNumber SavedBigNumber(int mapId, string name)
		{
			string json = PlayerPrefs.GetString(LevelDataManager.Key(mapId, name), "");
			// Stored as BigNumber JSON through LitJson; an unset key gives a new BigNumber, never
			// null.
			return string.IsNullOrEmpty(json) ? new BigNumber() : JsonMapper.ToObject<BigNumber>(json);
		}

		public BigNumber CurrenyMoneyAtLevel(int mapId)
		{
			if (IsCurrentMap(mapId))
				return Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney;
			return SavedBigNumber(mapId, "CurrentMoney");
		}

		public BigNumber TotalMoneyAtLevel(int mapId)
		{
			if (IsCurrentMap(mapId))
				return Singleton<InstanceManager>.Instance.MoneyManager.totalUserMoney;
			return SavedBigNumber(mapId, "TotalMoney");
		}

		public int TotalClaimTimesAtLevel(int mapId)
		{
			return PlayerPrefs.GetInt(LevelDataManager.Key(mapId, "ClaimTimes"), 0);
		}

		public BigNumber TotalAngelAtLevel(int mapId)
		{
			return SavedBigNumber(mapId, "TotalAngel");
		}

		public BigNumber SacrificedAngelAtLevel(int mapId)
		{
			return SavedBigNumber(mapId, "SacrificedAngel");
		}

		public int MapLevel(int mapId)
		{
			if (IsCurrentMap(mapId))
				return Singleton<InstanceManager>.Instance.MoneyManager.CurMapLevel;
			return PlayerPrefs.GetInt(LevelDataManager.Key(mapId, "MapLevel"), 0);
		}

		public int TotalUnlockTimesAtLevel(int mapId)
		{
			return PlayerPrefs.GetInt(LevelDataManager.Key(mapId, "UnlockTimes"), 0);
		}

		/// <summary>
		/// Kept under plain keys with no map id, so these counts are totals across all maps.
		/// </summary>
		public int TotalEventPlayTimes
		{
			get { return PlayerPrefs.GetInt("TotalEventPlayTimes", 0); }
			set { PlayerPrefs.SetInt("TotalEventPlayTimes", value); }
		}

		public int TotalGoldTrophyObtainedTimes
		{
			get { return PlayerPrefs.GetInt("TotalGoldTrophyObtainedTimes", 0); }
			set { PlayerPrefs.SetInt("TotalGoldTrophyObtainedTimes", value); }
		}

		public int TotalSiliverTrophyObtainedTimes
		{
			get { return PlayerPrefs.GetInt("TotalSiliverTrophyObtainedTimes", 0); }
			set { PlayerPrefs.SetInt("TotalSiliverTrophyObtainedTimes", value); }
		}

		public int TotalCopperTrophyObtainedTimes
		{
			get { return PlayerPrefs.GetInt("TotalCopperTrophyObtainedTimes", 0); }
			set { PlayerPrefs.SetInt("TotalCopperTrophyObtainedTimes", value); }
		}
	}
}
