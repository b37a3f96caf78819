/*
 * One row of a map's level table, showing the level number, the target money and the unit icon
 * matching the map. The four public loaders share LoadData and differ only in the selected and
 * completed markers. Completed and current levels show selected, the next target shows completed,
 * and future targets show neither.
 */
using UnityEngine;
using Jalsarix;
using Logic.Localization;

namespace View.Feature.Career
{
    public class MapLevelGridRow : PinItemViewBase
    {
        [SerializeField]
        private GameObject selected;
        [SerializeField]
        private GameObject completed;
        [SerializeField]
        private UILabel lvlNum;
        [SerializeField]
        private UILabel moneyNum;
        [SerializeField]
        private GameObject[] unitIcons;

        protected override void OnItemDestroy()
        {
        }

        protected override void OnItemStart()
        {
        }

        private void LoadData(int level, BigNumber number, int mapid)
        {
            lvlNum.text = level.ToString();
            moneyNum.text = number.GetBigNumberStrNoDecimal(false, true);
            // Only icons whose name ends with the map id as text stay active, e.g. mapid 3 keeps
            // names ending in 3 and hides the rest.
            foreach (var item in unitIcons)
            {
                if (item.name.EndsWith(mapid + ""))
                {
                    item.SetActive(true);
                }
                else 
                {
                    item.SetActive(false);
                }
            }
        }

        public void LoadCompeletedData(int level, BigNumber number, int mapid)
        {
            LoadData(level, number, mapid);
            completed.SetActive(false);
            selected.SetActive(true);
        }

        public void LoadCurData(int level, BigNumber number, int mapid)
        {
            LoadData(level, number, mapid);
            completed.SetActive(false);
            selected.SetActive(true);
        }

        public void LoadNextTargetData(int level, BigNumber number, int mapid)
        {
            LoadData(level, number, mapid);
            completed.SetActive(true);
            selected.SetActive(false);
        }

        public void LoadFutureTargetData(int level, BigNumber number, int mapid)
        {
            LoadData(level, number, mapid);
            completed.SetActive(false);
            selected.SetActive(false);
        }
    }
}
