/*
 * Each property reads or writes one PlayerPrefs key spelled like its own name, on every access,
 * with nothing held in the object, so direct PlayerPrefs calls on the same key see the same value.
 * Strings read as empty and ints as 0 until first set. Bools are stored as 1 or 0, and any stored
 * value other than 1 reads as false. FirstInstallTime and CustomerUserId are read-only and create
 * their value on first read, while setActivityGuideStatus keeps a whole map of per-activity flags
 * under a single JSON key.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// The saved data shared by every map, kept in PlayerPrefs.
	/// </summary>
	public class CommonDataManager : Singleton<CommonDataManager>
	{
		/// <summary>
		/// The key is a string literal apart from the property name, so renaming the property keeps
		/// old saves readable, but changing the literal loses them.
		/// </summary>
		public string VersopnCode
		{
			get { return PlayerPrefs.GetString("VersopnCode", ""); }
			set { PlayerPrefs.SetString("VersopnCode", value); }
		}

		/// <summary>
		/// Like every bool here, it is written as 1 or 0 so that it fits an int key.
		/// </summary>
		public bool CanApplyMapLevelForNewUser
		{
			get { return PlayerPrefs.GetInt("CanApplyMapLevelForNewUser", 0) == 1; }
			set { PlayerPrefs.SetInt("CanApplyMapLevelForNewUser", value ? 1 : 0); }
		}

		public bool CanApplyNumericalCategoryForNewUser
		{
			get { return PlayerPrefs.GetInt("CanApplyNumericalCategoryForNewUser", 0) == 1; }
			set { PlayerPrefs.SetInt("CanApplyNumericalCategoryForNewUser", value ? 1 : 0); }
		}

		/// <summary>
		/// Read from storage at each use, so the id Client sends in UpdateUser and QueryBonusFeeds
		/// is whatever is stored at that moment.
		/// </summary>
		public string UserID
		{
			get { return PlayerPrefs.GetString("UserID", ""); }
			set { PlayerPrefs.SetString("UserID", value); }
		}

		public string UserName
		{
			get { return PlayerPrefs.GetString("UserName", ""); }
			set { PlayerPrefs.SetString("UserName", value); }
		}

		public string UserCountry
		{
			get { return PlayerPrefs.GetString("UserCountry", ""); }
			set { PlayerPrefs.SetString("UserCountry", value); }
		}

		/// <summary>
		/// Client.PostLocalGroup sends this value as custom_group.
		/// </summary>
		public string LocalUserGroup
		{
			get { return PlayerPrefs.GetString("LocalUserGroup", ""); }
			set { PlayerPrefs.SetString("LocalUserGroup", value); }
		}

		public string CurrentEventID
		{
			get { return PlayerPrefs.GetString("CurrentEventID", ""); }
			set { PlayerPrefs.SetString("CurrentEventID", value); }
		}

		/// <summary>
		/// These unlock flags start false on a new install and keep whatever was last written;
		/// nothing in this class resets them.
		/// </summary>
		public bool EventUnlocked
		{
			get { return PlayerPrefs.GetInt("EventUnlocked", 0) == 1; }
			set { PlayerPrefs.SetInt("EventUnlocked", value ? 1 : 0); }
		}

		public bool GildUnlocked
		{
			get { return PlayerPrefs.GetInt("GildUnlocked", 0) == 1; }
			set { PlayerPrefs.SetInt("GildUnlocked", value ? 1 : 0); }
		}

		public bool ClaimUnlocked
		{
			get { return PlayerPrefs.GetInt("ClaimUnlocked", 0) == 1; }
			set { PlayerPrefs.SetInt("ClaimUnlocked", value ? 1 : 0); }
		}

		public bool CareerUnlocked
		{
			get { return PlayerPrefs.GetInt("CareerUnlocked", 0) == 1; }
			set { PlayerPrefs.SetInt("CareerUnlocked", value ? 1 : 0); }
		}

		/// <summary>
		/// The one bool here that reads true before it is ever set, because its stored default is
		/// 1.
		/// </summary>
		public bool BottomLocked
		{
			get { return PlayerPrefs.GetInt("BottomLocked", 1) == 1; }
			set { PlayerPrefs.SetInt("BottomLocked", value ? 1 : 0); }
		}

		public string CurrentMainMoney
		{
			get { return PlayerPrefs.GetString("CurrentMainMoney", ""); }
			set { PlayerPrefs.SetString("CurrentMainMoney", value); }
		}

		public bool MainMoneyChanged
		{
			get { return PlayerPrefs.GetInt("MainMoneyChanged", 0) == 1; }
			set { PlayerPrefs.SetInt("MainMoneyChanged", value ? 1 : 0); }
		}

		/// <summary>
		/// Plain int keys with no range check: a value is stored exactly as given, negative ones
		/// included.
		/// </summary>
		public int DiamondCurrentCount
		{
			get { return PlayerPrefs.GetInt("DiamondCurrentCount", 0); }
			set { PlayerPrefs.SetInt("DiamondCurrentCount", value); }
		}

		public int GildNumber
		{
			get { return PlayerPrefs.GetInt("GildNumber", 0); }
			set { PlayerPrefs.SetInt("GildNumber", value); }
		}

		/// <summary>
		/// Each diamond count is a separate key written on its own, and nothing here keeps the
		/// current, gained, total and used counts in step with each other.
		/// </summary>
		public int DiamondTempGainCount
		{
			get { return PlayerPrefs.GetInt("DiamondTempGainCount", 0); }
			set { PlayerPrefs.SetInt("DiamondTempGainCount", value); }
		}

		public int DiamondTotalCount
		{
			get { return PlayerPrefs.GetInt("DiamondTotalCount", 0); }
			set { PlayerPrefs.SetInt("DiamondTotalCount", value); }
		}

		public int DiamondTotalUsedCount
		{
			get { return PlayerPrefs.GetInt("DiamondTotalUsedCount", 0); }
			set { PlayerPrefs.SetInt("DiamondTotalUsedCount", value); }
		}

		public string DiamondChangeCache
		{
			get { return PlayerPrefs.GetString("DiamondChangeCache", ""); }
			set { PlayerPrefs.SetString("DiamondChangeCache", value); }
		}

		public string SlotsState
		{
			get { return PlayerPrefs.GetString("SlotsState", ""); }
			set { PlayerPrefs.SetString("SlotsState", value); }
		}

		public string FunctionOptionConfig
		{
			get { return PlayerPrefs.GetString("FunctionOptionConfig", ""); }
			set { PlayerPrefs.SetString("FunctionOptionConfig", value); }
		}

		public bool XmasUIEnable
		{
			get { return PlayerPrefs.GetInt("XmasUIEnable", 0) == 1; }
			set { PlayerPrefs.SetInt("XmasUIEnable", value ? 1 : 0); }
		}

		public bool HasUserEverPayMoney
		{
			get { return PlayerPrefs.GetInt("HasUserEverPayMoney", 0) == 1; }
			set { PlayerPrefs.SetInt("HasUserEverPayMoney", value ? 1 : 0); }
		}

		public bool ShouldShowPureAdMode
		{
			get { return PlayerPrefs.GetInt("ShouldShowPureAdMode", 0) == 1; }
			set { PlayerPrefs.SetInt("ShouldShowPureAdMode", value ? 1 : 0); }
		}

		public bool HasLoggedIapUser
		{
			get { return PlayerPrefs.GetInt("HasLoggedIapUser", 0) == 1; }
			set { PlayerPrefs.SetInt("HasLoggedIapUser", value ? 1 : 0); }
		}

		public bool IsBuy19_99DailyOffer
		{
			get { return PlayerPrefs.GetInt("IsBuy19_99DailyOffer", 0) == 1; }
			set { PlayerPrefs.SetInt("IsBuy19_99DailyOffer", value ? 1 : 0); }
		}

		public bool HasRateUs
		{
			get { return PlayerPrefs.GetInt("HasRateUs", 0) == 1; }
			set { PlayerPrefs.SetInt("HasRateUs", value ? 1 : 0); }
		}

		public string AppflyerInfo
		{
			get { return PlayerPrefs.GetString("AppflyerInfo", ""); }
			set { PlayerPrefs.SetString("AppflyerInfo", value); }
		}

		public string BottomPropConfig
		{
			get { return PlayerPrefs.GetString("BottomPropConfig", ""); }
			set { PlayerPrefs.SetString("BottomPropConfig", value); }
		}

		public string PropConfig
		{
			get { return PlayerPrefs.GetString("PropConfig", ""); }
			set { PlayerPrefs.SetString("PropConfig", value); }
		}

		public string MoneyTurnDaysRemoteConfig
		{
			get { return PlayerPrefs.GetString("MoneyTurnDaysRemoteConfig", ""); }
			set { PlayerPrefs.SetString("MoneyTurnDaysRemoteConfig", value); }
		}

		public string CashExpressRemoteConfig
		{
			get { return PlayerPrefs.GetString("CashExpressRemoteConfig", ""); }
			set { PlayerPrefs.SetString("CashExpressRemoteConfig", value); }
		}

		/// <summary>
		/// As with every int key here, an unset value reads 0, which a caller cannot tell apart
		/// from a stored 0.
		/// </summary>
		public int CashExpressFrequency
		{
			get { return PlayerPrefs.GetInt("CashExpressFrequency", 0); }
			set { PlayerPrefs.SetInt("CashExpressFrequency", value); }
		}

		public string ExploreConfig
		{
			get { return PlayerPrefs.GetString("ExploreConfig", ""); }
			set { PlayerPrefs.SetString("ExploreConfig", value); }
		}

		public string ShowDailyBuyLimitationStr
		{
			get { return PlayerPrefs.GetString("ShowDailyBuyLimitationStr", ""); }
			set { PlayerPrefs.SetString("ShowDailyBuyLimitationStr", value); }
		}

		public string FreeBonusNew
		{
			get { return PlayerPrefs.GetString("FreeBonusNew", ""); }
			set { PlayerPrefs.SetString("FreeBonusNew", value); }
		}

		public string UnlockMapCost
		{
			get { return PlayerPrefs.GetString("UnlockMapCost", ""); }
			set { PlayerPrefs.SetString("UnlockMapCost", value); }
		}

		public string VideoConfig
		{
			get { return PlayerPrefs.GetString("VideoConfig", ""); }
			set { PlayerPrefs.SetString("VideoConfig", value); }
		}

		public string InterstitlalConfig
		{
			get { return PlayerPrefs.GetString("InterstitlalConfig", ""); }
			set { PlayerPrefs.SetString("InterstitlalConfig", value); }
		}

		public string DailyTaskSaveData
		{
			get { return PlayerPrefs.GetString("DailyTaskSaveData", ""); }
			set { PlayerPrefs.SetString("DailyTaskSaveData", value); }
		}

		public int DailyTaskCompleteCount
		{
			get { return PlayerPrefs.GetInt("DailyTaskCompleteCount", 0); }
			set { PlayerPrefs.SetInt("DailyTaskCompleteCount", value); }
		}

		public int LoginStrategy
		{
			get { return PlayerPrefs.GetInt("LoginStrategy", 0); }
			set { PlayerPrefs.SetInt("LoginStrategy", value); }
		}

		public string LoginRewardProgressRate
		{
			get { return PlayerPrefs.GetString("LoginRewardProgressRate", ""); }
			set { PlayerPrefs.SetString("LoginRewardProgressRate", value); }
		}

		public string UserActiveCloth
		{
			get { return PlayerPrefs.GetString("UserActiveCloth", ""); }
			set { PlayerPrefs.SetString("UserActiveCloth", value); }
		}

		public string UserActiveBadge
		{
			get { return PlayerPrefs.GetString("UserActiveBadge", ""); }
			set { PlayerPrefs.SetString("UserActiveBadge", value); }
		}

		public string EventCache
		{
			get { return PlayerPrefs.GetString("EventCache", ""); }
			set { PlayerPrefs.SetString("EventCache", value); }
		}

		public string EventLeaderboardStr
		{
			get { return PlayerPrefs.GetString("EventLeaderboardStr", ""); }
			set { PlayerPrefs.SetString("EventLeaderboardStr", value); }
		}

		public string PersistenceUnlock
		{
			get { return PlayerPrefs.GetString("PersistenceUnlock", ""); }
			set { PlayerPrefs.SetString("PersistenceUnlock", value); }
		}

		public int ClaimTime
		{
			get { return PlayerPrefs.GetInt("ClaimTime", 0); }
			set { PlayerPrefs.SetInt("ClaimTime", value); }
		}

		public bool isFirstFreeClaim
		{
			get { return PlayerPrefs.GetInt("isFirstFreeClaim", 0) == 1; }
			set { PlayerPrefs.SetInt("isFirstFreeClaim", value ? 1 : 0); }
		}

		public string MailBonus
		{
			get { return PlayerPrefs.GetString("MailBonus", ""); }
			set { PlayerPrefs.SetString("MailBonus", value); }
		}

		public bool HasNewFeedbackReply
		{
			get { return PlayerPrefs.GetInt("HasNewFeedbackReply", 0) == 1; }
			set { PlayerPrefs.SetInt("HasNewFeedbackReply", value ? 1 : 0); }
		}

		public string FeedbackMailRecords
		{
			get { return PlayerPrefs.GetString("FeedbackMailRecords", ""); }
			set { PlayerPrefs.SetString("FeedbackMailRecords", value); }
		}

		/// <summary>The time of the first start, in UTC seconds; stored on the first read.</summary>
		public long FirstInstallTime
		{
			get
			{
				// Stored as a decimal string of Unix seconds because the int accessors take only
				// 32-bit values. Once it is written, HasKey is true, so later reads skip the write
				// and the first value stays.
				if (!PlayerPrefs.HasKey("FirstInstallTime"))
					PlayerPrefs.SetString("FirstInstallTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
				// long.Parse throws if the key ever holds text that is not a whole number.
				return long.Parse(PlayerPrefs.GetString("FirstInstallTime"));
			}
		}

		/// <summary>The id this install reports to attribution; made on the first read.</summary>
		public string CustomerUserId
		{
			get
			{
				// Guid format "N" gives 32 hexadecimal digits with no hyphens; made once and then
				// kept, so the id stays the same across starts until the key is deleted.
				if (!PlayerPrefs.HasKey("CustomerUserId"))
					PlayerPrefs.SetString("CustomerUserId", Guid.NewGuid().ToString("N"));
				return PlayerPrefs.GetString("CustomerUserId");
			}
		}

		/// <summary>Whether the first-open guide of an activity is still to be shown, by activity id.</summary>
		public void setActivityGuideStatus(int id, bool status)
		{
			// Read-modify-write of the whole map: the stored JSON is loaded, one entry is changed
			// and all of it is written back, so other ids keep their flags. An empty stored string
			// starts a fresh map.
			string json = PlayerPrefs.GetString("ActivityGuideStatus", "");
			Dictionary<string, bool> statuses = string.IsNullOrEmpty(json) ? new Dictionary<string, bool>() : JsonMapper.ToObject<Dictionary<string, bool>>(json);
			// Keys are the id as text, since JSON object keys are strings; setting an id again
			// overwrites it, so id 7 set true and then false leaves {"7":false}.
			statuses[id.ToString()] = status;
			PlayerPrefs.SetString("ActivityGuideStatus", JsonMapper.ToJson(statuses));
		}
	}
}
