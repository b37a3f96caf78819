/*
 * Builds a map's level table into _table: a title, then a divider and a row for each of levels 1
 * to 10, and finally lays the table out. Each row's state comes from comparing its level with the
 * player's level on that map, as read from CrossDataManager.
 */
using UnityEngine;
using Jalsarix;

namespace View.Feature.Career
{
    public class MapLevelGridView : PinItemViewBase
    {
        [SerializeField]
        private UITable _table;
        [SerializeField]
        private GameObject _mapLevelTitlePrefab;
        [SerializeField]
        private GameObject _mapLevelDividerPrefab;
        [SerializeField]
        private GameObject _mapLevelRowPrefab;

        protected override void OnItemDestroy()
        {
        }

        protected override void OnItemStart()
        {
        }

        public void LoadDataByMapId(int mapId)
        {
            int lvl = Singleton<CrossDataManager>.Instance.MapLevel(mapId);
            NGUITools.AddChild(_table.gameObject, _mapLevelTitlePrefab);
            // Children are only added, never cleared, so each call appends 21 more: one title, ten
            // dividers and ten rows.
            for (int i = 1; i <= 10; i++)
            {
                NGUITools.AddChild(_table.gameObject, _mapLevelDividerPrefab);
                GameObject gameObject = NGUITools.AddChild(_table.gameObject, _mapLevelRowPrefab);
                MapLevelGridRow row = gameObject.GetComponent<MapLevelGridRow>();
                MapLevelModel model = Singleton<InstanceManager>.Instance.MoneyManager.GetMapLevelModelByLevel(mapId, i);
                // If the row component or the level model is missing, the row keeps its prefab
                // state.
                if (row && model != null)
                {
                    // With lvl 3, levels 1 and 2 load as completed, 3 as current, 4 as next target
                    // and 5 to 10 as future.
                    if (lvl == i)
                    {
                        row.LoadCurData(model.level,model.target,mapId);
                    }
                    else if (lvl == i - 1)
                    {
                        row.LoadNextTargetData(model.level, model.target, mapId);
                    }
                    else if (lvl < i - 1)
                    {
                        row.LoadFutureTargetData(model.level,model.target,mapId);
                    }
                    else 
                    {
                        row.LoadCompeletedData(model.level,model.target,mapId);
                    }
                }
            }
            this.ApplyLocalization();
            // Reposition lays the children out after all of them have been added.
            _table.Reposition();
        }
    }
}
