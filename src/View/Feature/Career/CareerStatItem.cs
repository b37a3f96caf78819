/*
 * Holds a pair of name and count strings, and a row that copies them into two labels on Start and
 * again on each Refresh call. CareerStatInfo must be assigned before Start runs. To update a row,
 * change its fields and then call Refresh.
 */
using UnityEngine;

namespace View.Feature.Career
{
    public class CareerStatInfo
    {
        public string CareerStatName;
        public string CareerStatCount;
    }

    public class CareerStatItem : MonoBehaviour
    {
        #region Data Binding
        [HideInInspector]
        public CareerStatInfo CareerStatInfo;
        #endregion

        #region Inspector
        [SerializeField]
        private UILabel _labelName;
        [SerializeField]
        private UILabel _labelCount;
        #endregion

        private void Awake()
        {
        }

        private void Start()
        {
            _labelName.text = CareerStatInfo.CareerStatName;
            _labelCount.text = CareerStatInfo.CareerStatCount;
        }

        public void Refresh()
        {
            _labelName.text = CareerStatInfo.CareerStatName;
            _labelCount.text = CareerStatInfo.CareerStatCount;
        }
    }
}
