/*
 * Indexes the pay shortcut rows loaded by the CSV model manager by their id, cast to
 * PayShortcutType, and answers diamond counts from that table. The table is filled only when
 * InitController runs.
 */
using System.Collections.Generic;

    public class PayShortcutModelController : CSVModelControllerBase
    {

        public PayShortcutModelController():base()
        {
        }

        private Dictionary<PayShortcutType,PayShortcutModel> _payModelDic;
        public override void InitController()
        {
            base.InitController();

            _payModelDic = new Dictionary<PayShortcutType, PayShortcutModel>();
            List<PayShortcutModel> payModelList = Singleton<InstanceManager>.Instance.CSVModelManager.PayShortcutModels;
            if (payModelList != null && payModelList.Count > 0)
            {
                for (int i = 0; i < payModelList.Count; i++)
                {
                    if (payModelList[i] != null)
                    {
                        // A later row with the same id replaces an earlier one, and null rows are
                        // skipped.
                        _payModelDic[(PayShortcutType)payModelList[i].id] = payModelList[i];

                    }
                }

            }



        }

        public int GetPayShortcutNum(PayShortcutType shortCutType)
        {


            // Returns 0 before InitController has run or when no row exists for the given type.
            if (_payModelDic != null && _payModelDic.ContainsKey(shortCutType))
            {
                return _payModelDic[shortCutType].diamond_count;
            }
            else
            {
                return 0;
            }
        }


    }
