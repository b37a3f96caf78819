/*
 * Keeps the game's global revenue, cost and speed multipliers. Lasting bonuses sit in three
 * dictionaries keyed by a string id, so each kind has one entry that is created once and then
 * updated. Timed bonuses sit in a list of TemporaryBonusData that is loaded from LevelDataManager
 * as JSON and written back by Save. Every mutator only edits an entry and sets isDirty; the
 * Global*Bonus getters then rebuild the products through CalculateBlobalBonus. Update ticks the
 * timed bonuses once a second and UpdateOfflineTime does it in one step; both drop expired entries
 * and send notifications.
 */
using Jalsarix;
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using Logic.Group;

public class BonusManager
    {
        public const int MaxDoubleCashTime = 98;
        public enum BonusType{
              Revenue,
              Cost,
              Speed,
        }
        #region

        /// <summary>
        /// Keys into the bonus dictionaries and ids of timed bonuses. One key holds one entry, so
        /// applying the same kind again updates that entry instead of adding a second one.
        /// </summary>
        const string SUIT_BONUS_REVENUE = "suit_revenue";
        const string SUIT_BONUS_SPEED = "suit_speed";
        const string SUIT_BONUS_ANGEL = "suit_angel";
        const string BONUS_BOTTOM_AD = "ad_bonus_bottom";
        const string BONUS_SPEED_AD = "ad_bonus_speed";
		const string BONUSID_ANGEL = "angel_bonus";

        const string BONUSID_ALLPRODUCT = "product_all";
        const string PROP_ITEM = "prop_item";
		const string BONUSID_DOUBLE_CASH = "double_cash";
		const string BONUSID_SPEED_UP = "speed_up";

		const string BONUS_IAP = "iap";
		/// <summary>
		/// When a timed bonus with this id is added or expires, AddTemporaryBonusData and
		/// OnRemoveTemporaryBonus send the prop-ad cost notifications.
		/// </summary>
		public const string BONUS_COST_PROP_AD = "prop_ad_cost";
		
		const float TIME_UPDATE_INTERVAL = 1f;
		/// <summary>
		/// Seconds gathered since Update last ran a one-second tick; the part above one second is
		/// carried into the next tick.
		/// </summary>
		private float time_Interval = 0;

		/// <summary>
		/// Timed bonuses, each holding its remaining seconds in lastTime and a multiplier in
		/// bonusRate; Save writes this whole list as JSON.
		/// </summary>
		private List<TemporaryBonusData> globalTemporaryBonus;
		private Dictionary<string, IBignumberBonus> revenueBonuses;
		private Dictionary<string, INumberBonus> costBonuses;
		private Dictionary<string, INumberBonus> speedBonuses;
		/// <summary>
		/// Products of the dictionary entries alone, rebuilt from 1 each time CalculateBlobalBonus
		/// runs.
		/// </summary>
		private BigNumber persistenceRevenueBonus;
		private double persistenceCostBonus;
		private double persistenceSpeedBonus;
		/// <summary>
		/// Persistent values multiplied by the rate of each timed bonus still in the list. They are
		/// current only after a recalculation clears isDirty.
		/// </summary>
		private BigNumber globalRevenueBonus;
		private bool isDirty;
		private double globalCostBonus = 1d;
		private double globalSpeedBonus = 1d;

		public BonusManager()
		{
			InitBonus();
		}

        /// <summary>
        /// The first call creates a SuitRevenueGlobalBonus. Later calls wrap the float in a
        /// BigNumber through its number field and pass it to UpdateBonus on the existing entry.
        /// </summary>
        public void ApplySuitRevenueBonus(float bonus)
        {
            if(revenueBonuses.ContainsKey(SUIT_BONUS_REVENUE))
            {
                IBignumberBonus b = revenueBonuses[SUIT_BONUS_REVENUE];
                BigNumber number = new BigNumber();
                number.number = bonus;
                b.UpdateBonus(number);
            }
            else
            {
                IBignumberBonus ba = new SuitRevenueGlobalBonus(bonus);
                revenueBonuses[SUIT_BONUS_REVENUE] = ba;
            }
			NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.BONUS_CHANGED, GameConst.ALL_INDUSTRIES);
			isDirty = true;
        }

        /// <summary>
        /// Same create-or-update pattern as the revenue version, but it works on the speed
        /// dictionary and sends the speed notification.
        /// </summary>
        public void ApplySuitSpeedBonus(float bonus)
        {
            if(speedBonuses.ContainsKey(SUIT_BONUS_SPEED))
            {
                INumberBonus b = speedBonuses[SUIT_BONUS_SPEED];
                b.UpdateBonus(bonus);
            }
            else
            {
                INumberBonus b = new SuitSpeedGlobalBonus(bonus);
                speedBonuses[SUIT_BONUS_SPEED] = b;
            }
			NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.SPEED_BONUS_CHANGED, GameConst.ALL_INDUSTRIES);
			isDirty = true;
        }

        /// <summary>
        /// Calls UpdateMarkup with -oldBonus and then with bonus; with oldBonus 0.2 and bonus 0.5
        /// the two calls carry -0.2 and 0.5. If UpdateAngelBonus has not yet created the angel
        /// entry, no markup changes, but the notification and the dirty flag still go out.
        /// </summary>
        public void ApplySuitAngelBonus(float oldBonus, float bonus)
        {
			if(revenueBonuses.ContainsKey(BONUSID_ANGEL))
            {
                AngelRevenueGlobalBonus b = revenueBonuses[BONUSID_ANGEL] as AngelRevenueGlobalBonus;
				if (b != null)
				{
					b.UpdateMarkup( -oldBonus);
                    b.UpdateMarkup(bonus);
				}
            }
			NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.BONUS_CHANGED, GameConst.ALL_INDUSTRIES);
			isDirty = true;
        }
		
		/// <summary>
		/// Returns the live list, so a caller that edits it changes the timed bonuses this class
		/// ticks and saves.
		/// </summary>
		public List<TemporaryBonusData> LocalGlobalTemporaryBonus
		{
			get
			{
				return globalTemporaryBonus;
			}
		}

        /// <summary>
        /// Reads the field straight away without checking isDirty. It shows the value from the last
        /// CalculateBlobalBonus until one of the Global getters recalculates.
        /// </summary>
        public BigNumber PersistenceRevenueBonus { get { return (this.persistenceRevenueBonus); } }
        public double PersistenceSpeedBonus { get { return (this.persistenceSpeedBonus); } }
        /// <summary>
        /// Returns AngelRevenueBonus of the angel entry, or 1 while no angel entry exists.
        /// </summary>
        public double angel_markup
        {
            get
            {
                if (revenueBonuses.ContainsKey(BONUSID_ANGEL))
                {
                    AngelRevenueGlobalBonus b = revenueBonuses[BONUSID_ANGEL] as AngelRevenueGlobalBonus;
                    if (b != null)
                    {
                        return b.AngelRevenueBonus;
                    }
                }
                return 1f;
            }
        }
		

		#endregion
	
		/// <summary>
		/// Remaining seconds of the double-cash bonus, truncated to an int; 0 when it is not
		/// active.
		/// </summary>
		public int Double_Cash_TimeLength
		{
			get
			{
				return GetTempoaryTime(BONUSID_DOUBLE_CASH);
			}
		}
		
		/// <summary>
		/// Reads the stored count that UpdateDoubleCashBonus writes back after each change.
		/// </summary>
		public int Doubel_Cash_Bonus_Times
		{
			get
			{
				return LevelDataManager.Instance.DoubleCashTimes;
			}
		}
		
		public int SpeedUpLeftTimeLength
		{
			get
			{
				return GetTempoaryTime(BONUSID_SPEED_UP);
			}
		}
		/// <summary>
		/// The cost and revenue getters below follow the same rule: recalculate only when a mutator
		/// has set isDirty, then return the cached value.
		/// </summary>
		public double GlobalSpeedBonus
		{
			get
			{
				if (isDirty)
				{
					CalculateBlobalBonus();
				}
				return globalSpeedBonus;
			}
		}
		public BigNumber GlobalRevenueBonus
		{
			get
			{
				if (isDirty)
				{
					CalculateBlobalBonus();
				}
				return (BigNumber)globalRevenueBonus.Clone();
			}
		}
		public double GlobalCostBonus
		{
			get
			{
			
				if (isDirty)
				{
					CalculateBlobalBonus();
				}
				return globalCostBonus;
			}
		}
        /// <summary>
        /// Counts only a PropRevenueGlobalBonus. When the prop entry is an AddRevenueGlobalBonus,
        /// the cast yields null and the result stays 1.
        /// </summary>
        public BigNumber IncomeBoostMultiplier {
            get
            {
                BigNumber propBonus = new BigNumber().SetNumber(1);
                if (revenueBonuses != null && revenueBonuses.ContainsKey(PROP_ITEM))
                {
                    PropRevenueGlobalBonus bonus = revenueBonuses[PROP_ITEM] as PropRevenueGlobalBonus;
                    if (bonus != null)
                    {
                        propBonus = (BigNumber)bonus.PropMultiplier.Clone();
                    }
                }
                return propBonus;
            }
        }

        /// <summary>
        /// Unlike IncomeBoostMultiplier, this accepts either prop entry class and formats its value
        /// with Get3DecimalsNum, defaulting to 1.
        /// </summary>
        public string IncomeBoostNumStr
        {
            get
            {
                BigNumber propBonus = new BigNumber().SetNumber(1);
                if (revenueBonuses != null && revenueBonuses.ContainsKey(PROP_ITEM))
                {
                    IBignumberBonus bonus = revenueBonuses[PROP_ITEM];
                    if (bonus != null)
                    {
                        if (bonus is AddRevenueGlobalBonus)
                        {
                            AddRevenueGlobalBonus a = bonus as AddRevenueGlobalBonus;
                            propBonus = (BigNumber)a.bonus.Clone();
                        }
						else if (bonus is PropRevenueGlobalBonus)
						{
							PropRevenueGlobalBonus b = bonus as PropRevenueGlobalBonus;
                            propBonus = (BigNumber)b.PropMultiplier.Clone();
						}
                    }
                }
                return propBonus.Get3DecimalsNum(); 
            }
        }

	    /// <summary>
	    /// Both branches set the rate to the stored DoubleCashTimes plus times; with 2 stored and
	    /// times 1 the rate becomes 3. Time is capped at Doubel_Cash_Left_Time: with a cap of 250,
	    /// an entry with 100 seconds left plus 200 ends at 250.
	    /// </summary>
	    public void UpdateDoubleCashBonus(int times, int timeLeftLength)
		{						
			TemporaryBonusData b ;
            if (globalTemporaryBonus.Exists(a => a.id == BONUSID_DOUBLE_CASH))
            {
                b = globalTemporaryBonus.Find(a => a.id == BONUSID_DOUBLE_CASH);
                b.bonusRate = LevelDataManager.Instance.DoubleCashTimes + times;
                b.lastTime = Math.Min(GameConst.Doubel_Cash_Left_Time, b.lastTime + timeLeftLength);

            }else{
                b = new TemporaryBonusData();
                b.bonusRate =LevelDataManager.Instance.DoubleCashTimes + times;
                b.bonusType = 1;
                b.id = BONUSID_DOUBLE_CASH;
                b.lastTime = Math.Min(GameConst.Doubel_Cash_Left_Time, timeLeftLength);
				// No entry exists here, so AddTemporaryBonusData appends b as is; its time was
				// already capped above.
				AddTemporaryBonusData(b,GameConst.Doubel_Cash_Left_Time);
            }
            // Writes the rate back so the next call builds on it; the int cast drops any fraction.
            LevelDataManager.Instance.DoubleCashTimes = (int)b.bonusRate;
			OnAddTemporaryBonus(BONUSID_DOUBLE_CASH);
            isDirty = true;
		}
		
		/// <summary>
		/// If a speed-up entry already exists, only its time grows, capped at SpeedUP_Total_Time,
		/// and this new object with its rate is discarded.
		/// </summary>
		public void UpdateSpeedUpBonus(int addTime)
		{
			TemporaryBonusData b = new TemporaryBonusData();
			b.bonusRate = GameConst.SpeedUP_Bonus_Time;
			b.bonusType = 0;
			b.id = BONUSID_SPEED_UP;
			b.lastTime = addTime;
			AddTemporaryBonusData(b,GameConst.SpeedUP_Total_Time);
            isDirty = true;

        }

		/// <summary>
		/// No time cap applies here. An existing prop-ad entry keeps its old rate and only gains
		/// time, and every call sends the PROP_AD_COST notification.
		/// </summary>
		public void UpdateBottomPropBouns(double rate,double time)
		{
          TemporaryBonusData b = new TemporaryBonusData();
           b.bonusRate = rate;
           b.bonusType = 2;
           b.id = BONUS_COST_PROP_AD;
           b.lastTime = time;
           AddTemporaryBonusData(b, int.MaxValue);
           isDirty = true;
        }


        #region initwork
		/// <summary>
		/// Loads the timed list first and the persistent dictionaries second, then marks dirty so
		/// the first getter computes the products.
		/// </summary>
		private void InitBonus()
		{
			InitTempraryBonus();
			InitPersistentBonus();
			isDirty = true;
        }

        /// <summary>
        /// Call once per frame. Each call runs at most one tick, so a 2.5 second frame ticks once
        /// and leaves 1.5 seconds for the next frame.
        /// </summary>
        public void Update()
        {
			time_Interval += Time.deltaTime;
            if (time_Interval >= TIME_UPDATE_INTERVAL)
            {
				time_Interval -= TIME_UPDATE_INTERVAL;
                UpdateGlobalBonus(TIME_UPDATE_INTERVAL);
            }
        }

		/// <summary>
		/// Returns the first entry with this id, truncated to whole seconds, or 0 when none is
		/// found.
		/// </summary>
		private int GetTempoaryTime(string bonusid)
		{
			TemporaryBonusData b = null;
			if (globalTemporaryBonus != null && globalTemporaryBonus.Count > 0)
			{
				for(int i = 0;i < globalTemporaryBonus.Count;i++)
				{
					if (globalTemporaryBonus[i] != null && globalTemporaryBonus[i].id == bonusid)
					{
						b = globalTemporaryBonus[i];
						break;
					}
				}
			}
			if (b != null)
			{
				return (int)b.lastTime;
			}
			
			return 0;
		}

		/// <summary>
		/// An empty or missing saved string starts an empty list, so the list is never null after
		/// construction.
		/// </summary>
		private void InitTempraryBonus()
        {
            string savedTemporaryBonus = LevelDataManager.Instance.GolbalTempBonus;
            if (!string.IsNullOrEmpty(savedTemporaryBonus))
            {
				globalTemporaryBonus = JsonMapper.ToObject<List<TemporaryBonusData>>(savedTemporaryBonus);
            }
			else
			{
				globalTemporaryBonus = new List<TemporaryBonusData>();
			}
		}

        /// <summary>
        /// Clears every lasting bonus, including suit, angel and product entries, and restores only
        /// the prop item from its saved JSON. The class chosen here follows
        /// IsNewVersionIncomeBoost, the same check Save uses when it writes the value.
        /// </summary>
        void InitPersistentBonus()
        {
            persistenceRevenueBonus = new BigNumber().SetNumber(1);
			persistenceCostBonus = 1f;
			persistenceSpeedBonus = 1f;
			revenueBonuses = new Dictionary<string, IBignumberBonus>();
			costBonuses = new Dictionary<string, INumberBonus>();
			speedBonuses = new Dictionary<string, INumberBonus>();
            string savedIncomeBoost = LevelDataManager.Instance.IncomeBoostMultiplier;
            if (!string.IsNullOrEmpty(savedIncomeBoost))
            {
                if (!GroupCategroyHelper.Instance.IsNewVersionIncomeBoost())
                {
                    PropRevenueGlobalBonus bb = new PropRevenueGlobalBonus(JsonMapper.ToObject<BigNumber>(savedIncomeBoost));
                    revenueBonuses[PROP_ITEM] = bb;
                }
                else
                {
                    AddRevenueGlobalBonus b = new AddRevenueGlobalBonus(JsonMapper.ToObject<BigNumber>(savedIncomeBoost));
                    revenueBonuses[PROP_ITEM] = b;
                }
            }
        }
      

		#endregion

		/// <summary>
		/// Unlike GetTempoaryTime, the loop does not break, so the last entry with the id wins. A
		/// null or empty id returns null.
		/// </summary>
		private TemporaryBonusData GetTemporaryBonusDataByID(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				return null;
			}
			TemporaryBonusData b = null;
			if (globalTemporaryBonus != null && globalTemporaryBonus.Count > 0)
			{
				for(int i = 0;i < globalTemporaryBonus.Count;i++)
				{
					if (globalTemporaryBonus[i] != null && globalTemporaryBonus[i].id == id)
					{
						b = globalTemporaryBonus[i];
					}
				}
			}
			
			return b;
		}
		/// <summary>
		/// List.Find returns the first speed-up entry or null; AverageTemporaryRate treats null as
		/// rate 1.
		/// </summary>
		private TemporaryBonusData TimedSpeeUpBonus
		{
			get{
                return globalTemporaryBonus.Find(data => data.id == BONUSID_SPEED_UP);
			}
		}
        private TemporaryBonusData TimedDoubleCash
        {
            get
            {
                return globalTemporaryBonus.Find(data => data.id == BONUSID_DOUBLE_CASH);
            }
        }

        /// <summary>
        /// The merge keeps the existing entry's rate and adds only the time, so 50 seconds plus 30
        /// with a cap of 60 gives 60. A new id is appended with its own time and no cap.
        /// </summary>
        private void AddTemporaryBonusData(TemporaryBonusData data,int maxTime = int.MaxValue)
		{
			if (data.id == BONUS_COST_PROP_AD)
			{
				NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.PROP_AD_COST);
			}
			var b = GetTemporaryBonusDataByID(data.id);
			if (b != null)
			{
				b.lastTime = Math.Min(maxTime,b.lastTime + data.lastTime);
			}
			else
			{
				globalTemporaryBonus.Add(data);
			}
		}

		/// <summary>
		/// Subtracts all offline seconds in one pass, so any timed bonus with less time left is
		/// removed whole.
		/// </summary>
		public void UpdateOfflineTime(int offline)
		{
			UpdateGlobalBonus(offline);
		}

		/// <summary>
		/// Walks backward so RemoveAt does not skip the entry after a removed one. An entry is
		/// removed only below zero: 1 second left becomes 0 and stays for one more tick. Totals are
		/// recalculated at once when anything expires.
		/// </summary>
		public void UpdateGlobalBonus(float timeInterval)
		{
			bool updateBonus = false;
			for(int i = globalTemporaryBonus.Count - 1; i >= 0; i--)
			{
				var t = globalTemporaryBonus[i];
				t.lastTime -= timeInterval;
                NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.TEMPORARY_BONUS_TIME_CHANGED, t);
                if (t.lastTime < 0)
				{
					OnRemoveTemporaryBonus(t.id);
					globalTemporaryBonus.RemoveAt(i);
                    isDirty = true;
					updateBonus = true;
				}
			}
			if (updateBonus)
			{
				CalculateBlobalBonus();
			}
		}
		
		/// <summary>
		/// Only double-cash and prop-ad-cost expiry send notifications here; a speed-up entry
		/// expires without one.
		/// </summary>
		private void OnRemoveTemporaryBonus(string id)
		{
			switch(id)
			{
                case BONUSID_DOUBLE_CASH:
                    NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.DOUBLE_TIME_CHANGED);
					break;
				case BONUS_COST_PROP_AD:
					NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.PROP_AD_COST_FINISH);
					break;
			}
		}
		
		private void OnAddTemporaryBonus(string id)
		{
			if (id == BONUSID_DOUBLE_CASH)
			{
                NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.DOUBLE_TIME_CHANGED);
			}
		}

        #region bonusCalculate
        /// <summary>
        /// Clears the flag first, then rebuilds from 1. Revenue entries write into the BigNumber by
        /// ref, while cost and speed entries pass a chained return value. Each timed entry then
        /// multiplies at most one category through the else-if chain. For example, a persistent
        /// speed of 2 and a speed entry with rate 3 give a global speed of 6.
        /// </summary>
        void CalculateBlobalBonus()
        {
			if (!isDirty)
			{
				return;
			}
			isDirty = false;
          	if (persistenceRevenueBonus != null)
			{
				persistenceRevenueBonus.SetNumber(1);
			}
			else
			{
				persistenceRevenueBonus = new BigNumber().SetNumber(1);
			}
			foreach(var bonus in revenueBonuses.Values)
			{
				bonus.ApplyBonus(ref persistenceRevenueBonus);
			}
			persistenceCostBonus = 1;
			foreach(var bonus in costBonuses.Values)
			{
				persistenceCostBonus = bonus.ApplyBonus(persistenceCostBonus);
			}
			
			persistenceSpeedBonus = 1;
			foreach(var bonus in speedBonuses.Values)
			{
				persistenceSpeedBonus = bonus.ApplyBonus(persistenceSpeedBonus);
			}

			if (globalRevenueBonus == null)
			{
				globalRevenueBonus = new BigNumber();
			}
			globalRevenueBonus.SetNumber(persistenceRevenueBonus);
			globalCostBonus = persistenceCostBonus;
			globalSpeedBonus = persistenceSpeedBonus;
			foreach(var d in globalTemporaryBonus)
			{
				if (d.IsCostBonus)
				{
					globalCostBonus *= d.bonusRate;
				}
				else if (d.IsRevenueBonus)
				{
					globalRevenueBonus *= d.bonusRate;
				}
				else if (d.IsSpeedBonus)
				{
					globalSpeedBonus *= d.bonusRate;
				}
			}
        }
        #endregion

		#region apis
		/// <summary>
		/// Handles only Revenue and Speed. Cost goes to the error log, yet isDirty is still set.
		/// </summary>
		public void AddProductGlobalBonus(double bonus, BonusType type)
		{
			if (type == BonusType.Revenue)
			{
				if (revenueBonuses.ContainsKey(BONUSID_ALLPRODUCT))
				{
					revenueBonuses[BONUSID_ALLPRODUCT].UpdateBonus(new BigNumber().SetNumber(bonus));
				}
				else
				{
					revenueBonuses[BONUSID_ALLPRODUCT] = new ProductRevenueGlobalBonus(bonus);
				}
                NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.BONUS_CHANGED, GameConst.ALL_INDUSTRIES);
            }
			else if (type == BonusType.Speed)
			{
				if (speedBonuses.ContainsKey(BONUSID_ALLPRODUCT))
				{
					speedBonuses[BONUSID_ALLPRODUCT].UpdateBonus(bonus);
				}
				else
				{
					speedBonuses[BONUSID_ALLPRODUCT] = new ProductSpeedGlobalBonus(bonus);
				}
                NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.SPEED_BONUS_CHANGED, GameConst.ALL_INDUSTRIES);
			}
			else
			{
				Debug.LogError("未处理的加成类型");
			}
			isDirty = true;
        }
		/// <summary>
		/// 更新天使投资的全局加成
		/// </summary>
		/// <param name="angelNumber">针对等级的加成</param>
		public void UpdateAngelBonus(BigNumber angelNumber)
		{
			if (revenueBonuses.ContainsKey(BONUSID_ANGEL))
			{
				revenueBonuses[BONUSID_ANGEL].UpdateBonus(angelNumber);
			}
			else
			{
				AngelRevenueGlobalBonus bonus = new AngelRevenueGlobalBonus(angelNumber);
				// The markup is set only when the angel entry is first created: the base add rate,
				// plus GoldenAngelBonus when the gold angel is owned. Later calls change only the
				// angel number.
				if (LevelDataManager.Instance.HasGoldAngel)
				{
					bonus.UpdateMarkup(GameConst.ANGEL_BONUS_ADD_RATE+ShopManager.Instance.GoldenAngelBonus);
				}
				else
				{
					bonus.UpdateMarkup(GameConst.ANGEL_BONUS_ADD_RATE);
				}
				revenueBonuses[BONUSID_ANGEL] = bonus;
			}
		    NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.BONUS_CHANGED, GameConst.ALL_INDUSTRIES);
			isDirty = true;
        }
		/// <summary>
		/// 天使投资等级额外加成
		/// </summary>
		/// <param name="markup"></param>
		public void AddAngelMarkUp(float markup)
		{
			if (revenueBonuses.ContainsKey(BONUSID_ANGEL))
			{
                AngelRevenueGlobalBonus bonus = revenueBonuses [BONUSID_ANGEL] as AngelRevenueGlobalBonus;
				if(bonus!=null)
				{
					bonus.UpdateMarkup(markup);
				}
			}
            NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.BONUS_CHANGED, GameConst.ALL_INDUSTRIES);
			isDirty = true;
        }
        #region Bonus By Ad or IAP

        /// <summary>
        /// The new mode creates its entry with rate+1, so rate 2 starts at 3, and the old mode
        /// starts at rate. If the stored entry is of the other class, the cast yields null and the
        /// boost stays as it was.
        /// </summary>
        public void AddPropBoost(string id, int rate)
        {
            if (GroupCategroyHelper.Instance.IsNewVersionIncomeBoost())
            {
                if(revenueBonuses.ContainsKey(PROP_ITEM))
                {
                    AddRevenueGlobalBonus bounus = revenueBonuses[PROP_ITEM] as AddRevenueGlobalBonus;
                    if (bounus != null)
                    {
                        bounus.UpdateBonus(rate);
                    }
                }
                else
                {
                    AddRevenueGlobalBonus bounus = new AddRevenueGlobalBonus(rate+1);
                    revenueBonuses[PROP_ITEM] = bounus;
                }
            }
            else
            {
                if(revenueBonuses.ContainsKey(PROP_ITEM))
                {
                    PropRevenueGlobalBonus bounus = revenueBonuses[PROP_ITEM] as PropRevenueGlobalBonus;
                    if (bounus != null)
                    {
                        bounus.UpdateBonus(new BigNumber().SetNumber(rate));
                    }
                }
                else
                {
                    PropRevenueGlobalBonus b = new PropRevenueGlobalBonus(rate);
                    revenueBonuses[PROP_ITEM] = b;
                }
            }
            NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.BONUS_CHANGED, GameConst.ALL_INDUSTRIES);
            NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.PROPCOUNT_CHANGED);
            isDirty = true;
        }

       
       public void AddIAPBoost(string productId,int rate)
       {
            AddPropBoost(productId, rate);
		}

        #endregion
        #endregion
		#region save

		/// <summary>
		/// Rebuilds the lasting bonuses from the last saved prop boost and saves again; timed
		/// bonuses are kept.
		/// </summary>
		public void Reset()
		{
			InitPersistentBonus();		
			isDirty = true;
			Save();
		}

		/// <summary>
		/// Persists only the timed list and the prop item value; suit, angel and product entries
		/// are not written.
		/// </summary>
		public void Save()
		{
			if (globalTemporaryBonus != null)
			{
                LevelDataManager.Instance.GolbalTempBonus = JsonMapper.ToJson(globalTemporaryBonus);
			}
            if (revenueBonuses != null && revenueBonuses.ContainsKey(PROP_ITEM))
            {
                if (!GroupCategroyHelper.Instance.IsNewVersionIncomeBoost())
                {
                    PropRevenueGlobalBonus bonus = revenueBonuses[PROP_ITEM] as PropRevenueGlobalBonus;
                    if (bonus != null)
                    {
                        LevelDataManager.Instance.IncomeBoostMultiplier = JsonMapper.ToJson(bonus.PropMultiplier);
                    }
                }
                else
                {
                    AddRevenueGlobalBonus bonus = revenueBonuses[PROP_ITEM] as AddRevenueGlobalBonus;
                    if (bonus != null)
                    {
                        LevelDataManager.Instance.IncomeBoostMultiplier = JsonMapper.ToJson(bonus.bonus);
                    }
                }
            }
		}
        #endregion
        #region calcualte when instant finish
        /// <summary>
        /// Average multiplier over [startTime, endTime], where the bonus runs from 0 to lastTime.
        /// With lastTime 60, rate 2 and the range 0 to 120: (60-0)*(2-1) = 60, so the result is 1 +
        /// 60/120 = 1.5. A range inside the bonus returns the full rate, and a range after it
        /// returns 1.
        /// </summary>
        private double AverageTemporaryRate(long startTime,long endTime,TemporaryBonusData temporaryBonusData)
		{
			if (temporaryBonusData == null || startTime >= endTime)
			{
				return 1;
			}
			
			if (endTime <= temporaryBonusData.lastTime)
			{
				return temporaryBonusData.bonusRate;
			}
			
			if (startTime >= temporaryBonusData.lastTime)
			{
				return 1;
			}
			var rateOverTime = (temporaryBonusData.lastTime - startTime) *(temporaryBonusData.bonusRate - 1);
			return 1 + rateOverTime/(endTime - startTime);
		}

		public double AverageSpeedUpBonusRate(long startTime,long endTime)
		{
			return AverageTemporaryRate(startTime,endTime,TimedSpeeUpBonus);
		}
		
		public double AverageDoubleCashBonusRate(long startTime, long endTime)
		{
            return AverageTemporaryRate(startTime, endTime, TimedDoubleCash);
        }
        #endregion
    }
