/*
 * Shows career statistics in a scrollable table, chosen from a popup with four localized tabs:
 * three persistence maps and the event career. OnItemStart loads the localized strings, fills the
 * popup, hooks its change event, shows Modern Times and then selects the current map's tab.
 * ShowStatItemByType picks either a locked view with a go-there button or a rebuilt table.
 * RefreshGridView creates the rows and caches the three rows whose values keep changing. Update
 * rewrites those rows once per second for the selected map. Tabs are compared as localized display
 * strings, so InitLocalizations must run before any comparison.
 */
using System.Collections;
using System.Collections.Generic;
using Logic.Localization;
using Jalsarix;
using UnityEngine;

namespace View.Feature.Career
{
    public class CareerStatView : PinItemViewBase
    {
        /// <summary>
        /// only update map data, not event map data
        /// </summary>
        private const float UpdateInterval = 1f;
        /// <summary>
        /// Accumulated frame time. Update subtracts the interval instead of zeroing, so leftover
        /// time carries into the next cycle.
        /// </summary>
        private float _curDeltaTime = 0f;
        /// <summary>
        /// Map whose live rows Update refreshes. 0 means none: the event tab or a locked map.
        /// </summary>
        private int _curMapId;

        /// <summary>
        /// Rows from the latest grid, found by stat name in RefreshGridView, whose values Update
        /// rewrites.
        /// </summary>
        private CareerStatItem _cashOnHandItem;
        private CareerStatItem _lifetimeEarningsItem;
        private CareerStatItem _lifetimeAngelsItem;

        #region Localization Key
        // Career Stat U.I. Popup Options
        private const string VIEWING_TAB_MODERN_TIMES_KEY = "equip.modern_times:1006";
        private const string VIEWING_TAB_ANCIENT_TIMES_KEY = "equip.ancient_times:1007";
        private const string VIEWING_TAB_OLD_WEST_KEY = "equip.old_west:1008";
        private const string VIEWING_TAB_EVENT_CAREER_KEY = "equip.event_career:1009";

        // Career Stat Names
        private const string Career_Stat_CashOnHand_Key = "equip.cash_on_hand:1010";
        private const string Career_Stat_LifetimeEarnings_Key = "equip.lifetime_earnings:1011";
        private const string Career_Stat_TotalResets_Key = "equip.total_claims:1012";
        private const string Career_Stat_LifetimeAngelsEarned_Key = "equip.lifetime_angels_earned:1013";
        private const string Career_Stat_LifetimeAngelsSacrificed_Key = "equip.lifetime_angels_sacrificed:1014";
        private const string Career_Stat_TotalUnlocks_Key = "equip.total_unlocks:1015";
        private const string Career_Stat_EventsPlayed_Key = "equip.events_played:1016";
        private const string Career_Stat_GoldTrophyObtained_Key = "equip.gold_trophy_obtained:1017";
        private const string Career_Stat_SilverTrophyObtained_Key = "equip.silver_trophy_obtained:1018";
        private const string Career_Stat_CopperTrophyObtained_Key = "equip.copper_trophy_obtained:1019";
        #endregion

        #region Localizations
        /// <summary>
        /// English defaults used until InitLocalizations replaces them. The stat name fields stay
        /// null until then.
        /// </summary>
        string _VIEWING_TAB_MODERN_TIMES = "Modern Times";
        string _VIEWING_TAB_ANCIENT_TIMES = "Ancient Times";
        string _VIEWING_TAB_OLD_WEST = "Old West";
        string _VIEWING_TAB_EVENT_CAREER = "Event Career";
        string _Career_Stat_CashOnHand;
        string _Career_Stat_LifetimeEarnings;
        string _Career_Stat_TotalResets;
        string _Career_Stat_LifetimeAngelsEarned;
        string _Career_Stat_LifetimeAngelsSacrificed;
        string _Career_Stat_TotalUnlocks;
        string _Career_Stat_EventsPlayed;
        string _Career_Stat_GoldTrophyObtained;
        string _Career_Stat_SilverTrophyObtained;
        string _Career_Stat_CopperTrophyObtained;
        #endregion

        #region Inspector
        [SerializeField]
        private UIPopupListPro _uiPopupListPro;
        [SerializeField]
        private GameObject _careerStatItemPrefab;
        [SerializeField]
        private GameObject _mapLevelItemPrefab;
        [SerializeField]
        private UITable _uiGrid;
        [SerializeField]
        private UIScrollView _uiScrollView;

        [SerializeField]
        private UILabel _goThereMapName;
        [SerializeField]
        private GameObject _lockedView;
        [SerializeField]
        private GameObject _goThereButton;
        [SerializeField]
        private GameObject _unlockedView;
        #endregion

        protected override void OnItemDestroy()
        {

        }

        private void InitCareerStatPopupList()
        {
            _uiPopupListPro.Clear();
            // Item order sets the popup order: modern, ancient, old west, event.
            _uiPopupListPro.AddItem(_VIEWING_TAB_MODERN_TIMES);
            _uiPopupListPro.AddItem(_VIEWING_TAB_ANCIENT_TIMES);
            _uiPopupListPro.AddItem(_VIEWING_TAB_OLD_WEST);
            _uiPopupListPro.AddItem(_VIEWING_TAB_EVENT_CAREER);
        }

        private void InitLocalizations()
        {
            _VIEWING_TAB_MODERN_TIMES = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(VIEWING_TAB_MODERN_TIMES_KEY);
            _VIEWING_TAB_ANCIENT_TIMES = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(VIEWING_TAB_ANCIENT_TIMES_KEY);
            _VIEWING_TAB_OLD_WEST = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(VIEWING_TAB_OLD_WEST_KEY);
            _VIEWING_TAB_EVENT_CAREER = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(VIEWING_TAB_EVENT_CAREER_KEY);

            _Career_Stat_CashOnHand = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(Career_Stat_CashOnHand_Key);
            _Career_Stat_LifetimeEarnings = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(Career_Stat_LifetimeEarnings_Key);
            _Career_Stat_TotalResets = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(Career_Stat_TotalResets_Key);
            _Career_Stat_LifetimeAngelsEarned = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(Career_Stat_LifetimeAngelsEarned_Key);
            _Career_Stat_LifetimeAngelsSacrificed = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(Career_Stat_LifetimeAngelsSacrificed_Key);
            _Career_Stat_TotalUnlocks = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(Career_Stat_TotalUnlocks_Key);
            _Career_Stat_EventsPlayed = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(Career_Stat_EventsPlayed_Key);
            _Career_Stat_GoldTrophyObtained = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(Career_Stat_GoldTrophyObtained_Key);
            _Career_Stat_SilverTrophyObtained = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(Career_Stat_SilverTrophyObtained_Key);
            _Career_Stat_CopperTrophyObtained = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue(Career_Stat_CopperTrophyObtained_Key);
        }

        protected override void OnItemStart()
        {
            InitLocalizations();
            InitCareerStatPopupList();

            // The popup passes back the chosen display string, which ShowStatItemByType compares
            // against the localized tab fields.
            _uiPopupListPro.onChange.Add(new EventDelegate(() => ShowStatItemByType(_uiPopupListPro.value)));
            // Modern Times is shown first. Setting the popup value below then selects the current
            // map's tab through the same handler.
            ShowStatItemByType(_VIEWING_TAB_MODERN_TIMES);
            var curMapId = MonoSingleton<LevelManager>.Instance.CurrentMapID;
            string curMapName;

            if (curMapId == Jalsarix.Event.EventManager.MainPersistenceMapId)
            {
                curMapName = _VIEWING_TAB_MODERN_TIMES;
            }
            else if (curMapId == Jalsarix.Event.EventManager.AncientTimesMapId)
            {
                curMapName = _VIEWING_TAB_ANCIENT_TIMES;
            }
            else if (curMapId == Jalsarix.Event.EventManager.OldWestMapId)
            {
                curMapName = _VIEWING_TAB_OLD_WEST;
            }
            else
            {
                // Any map id other than the three persistence maps falls back to the event career
                // tab.
                curMapName = _VIEWING_TAB_EVENT_CAREER;
            }
            _uiPopupListPro.value = curMapName;
        }

        public void Setup()
        {
            // Waits one frame before resetting the scroll view, then one more before repositioning
            // the table.
            StartCoroutine(ResetView());
        }

        private void ShowStatItemByType(string type)
        {
            if (type == _VIEWING_TAB_EVENT_CAREER)
            {
                // The event tab is never locked. Setting _curMapId to 0 stops Update from touching
                // its rows.
                _curMapId = 0;
                ShowUnlockedView();
                var careerStatInfos = GetEventStatInfos();
                StartCoroutine(RefreshGridView(0, careerStatInfos));
                return;
            }
            // A type string that matches no map tab falls back to the main map.
            int mapId = Jalsarix.Event.EventManager.MainPersistenceMapId;
            if (type == _VIEWING_TAB_ANCIENT_TIMES)
            {
                mapId = Jalsarix.Event.EventManager.AncientTimesMapId;
            }
            else if (type == _VIEWING_TAB_OLD_WEST)
            {
                mapId = Jalsarix.Event.EventManager.OldWestMapId;
            }
            var isLock = !Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.IsPersistenceUnlock(mapId);
            if (isLock == false)
            {
                _curMapId = mapId;
                ShowUnlockedView();
                var careerStatInfos = GetMapStatInfos(mapId);
                StartCoroutine(RefreshGridView(mapId, careerStatInfos));
            }
            else
            {
                // Locked map: the table is hidden, not rebuilt, and _curMapId 0 stops Update.
                _curMapId = 0;
                ShowLockedView(type);
            }
        }

        private void ShowUnlockedView()
        {
            _unlockedView.SetActive(true);
            _lockedView.SetActive(false);
        }

        private void ShowLockedView(string mapName)
        {
            // Turns the tab name back into a map id for the button, with the same fallback to the
            // main map as above.
            var curMapId = Jalsarix.Event.EventManager.MainPersistenceMapId;
            if (mapName == _VIEWING_TAB_ANCIENT_TIMES)
            {
                curMapId = Jalsarix.Event.EventManager.AncientTimesMapId;
            }
            else if (mapName == _VIEWING_TAB_OLD_WEST)
            {
                curMapId = Jalsarix.Event.EventManager.OldWestMapId;
            }

            _unlockedView.SetActive(false);
            _lockedView.SetActive(true);
            // The handler is replaced on each call, so the button opens only the most recently
            // shown locked map.
            UIEventListener.Get(_goThereButton).onClick = o =>
            {
                Singleton<SoundManager>.Instance.playButtonClip();
                AdventureView.OpenAdventureWithStoryPanel(curMapId);
            };
            _goThereMapName.text = mapName;
        }

        private IEnumerator RefreshGridView(int mapid, List<CareerStatInfo> careerStatInfos)
        {
            NGUITools.DestroyChildren(_uiGrid.transform);
            // The map-level block needs MapLevelModeOn and a map id at or above the main map's id.
            // The event tab passes 0 into this same comparison.
            bool shouldShowMapLevelGrid = Singleton<InstanceManager>.Instance.MoneyManager.MapLevelModeOn && mapid >= Jalsarix.Event.EventManager.MainPersistenceMapId;
            if (shouldShowMapLevelGrid)
            {
                GameObject mapLevelObj = NGUITools.AddChild(_uiGrid.gameObject, _mapLevelItemPrefab);
                var mapLevelView = mapLevelObj.GetComponent<MapLevelGridView>();
                if (mapLevelView)
                {
                    mapLevelView.LoadDataByMapId(mapid);
                }
            }

            foreach (var careerStatInfo in careerStatInfos)
            {
                GameObject obj = NGUITools.AddChild(_uiGrid.gameObject, _careerStatItemPrefab);
                var item = obj.GetComponent<CareerStatItem>();
                item.CareerStatInfo = careerStatInfo;
                // Rows are cached by comparing their names with the localized cash, earnings and
                // angels strings. The event list has none of these names.
                if(careerStatInfo.CareerStatName == _Career_Stat_CashOnHand)
                {
                    _cashOnHandItem = item;
                }
                else if(careerStatInfo.CareerStatName == _Career_Stat_LifetimeEarnings)
                {
                    _lifetimeEarningsItem = item;
                } else if(careerStatInfo.CareerStatName == _Career_Stat_LifetimeAngelsEarned)
                {
                    _lifetimeAngelsItem = item;
                }
            }
            _uiGrid.Reposition();
            // The scroll view is reset one frame after repositioning, once the new rows have their
            // layout.
            yield return null;
            _uiScrollView.ResetPosition();
        }

        private IEnumerator ResetView()
        {
            yield return null;
            _uiScrollView.ResetPosition();
            yield return null;
            _uiGrid.Reposition();
        }

        private void Update()
        {
            // Example: at 60 frames per second about 60 frames accumulate before one refresh, and
            // the overshoot carries into the next second.
            _curDeltaTime += Time.deltaTime;
            if (_curDeltaTime < UpdateInterval)
            {
                return;
            }
            _curDeltaTime -= UpdateInterval;
            // A zero map id skips all rewrites, so rows cached from an earlier grid are never
            // updated while on the event tab or a locked map.
            if (_curMapId != 0)
            {
                if (null != _cashOnHandItem)
                {
                    // Uses the same source and formatting as GetMapStatInfos, so live values match
                    // the initial ones.
                    _cashOnHandItem.CareerStatInfo.CareerStatCount = Singleton<CrossDataManager>.Instance.CurrenyMoneyAtLevel(_curMapId).Get3DecimalsNum(true, false);
                    _cashOnHandItem.Refresh();
                }
                if(null != _lifetimeEarningsItem)
                {
                    _lifetimeEarningsItem.CareerStatInfo.CareerStatCount = Singleton<CrossDataManager>.Instance.TotalMoneyAtLevel(_curMapId).Get3DecimalsNum(true, false);
                    _lifetimeEarningsItem.Refresh();
                }
                if(null != _lifetimeAngelsItem)
                {
                    _lifetimeAngelsItem.CareerStatInfo.CareerStatCount = Singleton<CrossDataManager>.Instance.TotalAngelAtLevel(_curMapId).Get3DecimalsNum(true, false);
                    _lifetimeAngelsItem.Refresh();
                }
            }
        }

        /// <summary>
        /// Built each time the event tab is shown. Counts are plain integers turned into text.
        /// </summary>
        private List<CareerStatInfo> GetEventStatInfos()
        {
            return new List<CareerStatInfo>()
            {
                new CareerStatInfo()
                {
                    CareerStatName = _Career_Stat_EventsPlayed,
                    CareerStatCount = Singleton<CrossDataManager>.Instance.TotalEventPlayTimes.ToString(),
                },
                new CareerStatInfo()
                {
                    CareerStatName = _Career_Stat_GoldTrophyObtained,
                    CareerStatCount = Singleton<CrossDataManager>.Instance.TotalGoldTrophyObtainedTimes.ToString(),
                },

                new CareerStatInfo()
                {
                    CareerStatName = _Career_Stat_SilverTrophyObtained,
                    CareerStatCount = Singleton<CrossDataManager>.Instance.TotalSiliverTrophyObtainedTimes.ToString(),
                },

                new CareerStatInfo()
                {
                    CareerStatName = _Career_Stat_CopperTrophyObtained,
                    CareerStatCount = Singleton<CrossDataManager>.Instance.TotalCopperTrophyObtainedTimes.ToString(),
                }
            };
        }

        /// <summary>
        /// The list order is the row order. Money and angel values go through Get3DecimalsNum(true,
        /// false), and counts go through ToString.
        /// </summary>
        private List<CareerStatInfo> GetMapStatInfos(int mapId)
        {
            return new List<CareerStatInfo>()
            {
                new CareerStatInfo()
                {
                    CareerStatName = _Career_Stat_CashOnHand,
                    CareerStatCount = Singleton<CrossDataManager>.Instance.CurrenyMoneyAtLevel(mapId).Get3DecimalsNum(true, false),
                },

                new CareerStatInfo()
                {
                    CareerStatName = _Career_Stat_LifetimeEarnings,
                    CareerStatCount = Singleton<CrossDataManager>.Instance.TotalMoneyAtLevel(mapId).Get3DecimalsNum(true, false),
                },

                new CareerStatInfo()
                {
                    CareerStatName = _Career_Stat_TotalResets,
                    CareerStatCount = Singleton<CrossDataManager>.Instance.TotalClaimTimesAtLevel(mapId).ToString(),
                },

                new CareerStatInfo()
                {
                    CareerStatName = _Career_Stat_LifetimeAngelsEarned,
                    CareerStatCount = Singleton<CrossDataManager>.Instance.TotalAngelAtLevel(mapId).Get3DecimalsNum(true, false),
                },

                new CareerStatInfo()
                {
                    CareerStatName = _Career_Stat_LifetimeAngelsSacrificed,
                    CareerStatCount = Singleton<CrossDataManager>.Instance.SacrificedAngelAtLevel(mapId).Get3DecimalsNum(true, false),
                },

                new CareerStatInfo()
                {
                    CareerStatName = _Career_Stat_TotalUnlocks,
                    CareerStatCount = Singleton<CrossDataManager>.Instance.TotalUnlockTimesAtLevel(mapId).ToString(),
                }
            };
        }
    }
}
