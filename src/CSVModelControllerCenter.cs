/*
 * Builds an array with one slot per enum value when Unity calls Start, and initializes each
 * controller as it is stored in its slot. Callers fetch a controller by enum value and cast it,
 * and ResetControllers asks every stored controller to clear its state.
 */
using UnityEngine;

    /// <summary>
    /// 这个类管理所有PayShortCut 所需的CSV表格model的统一生命周期，需要等待服务器中心以及本地表格读取之后
    /// </summary>
    public class CSVModelControllerCenter : MonoSingleton<CSVModelControllerCenter>
    {
        //以下Controller有serverRefresh之后的需求
        private CSVModelControllerBase[] _csvModelCtrls = null;
        public CSVModelControllerCenter()
        {
        }

        void Start()
        {
            InitControllers();
        }

        //每个controller的初始化在这里进行，如果不依赖于服务器。就放在Start中
        private void InitControllers()
        {

            


            // The array is sized from the enum's Count member, so every enum value below Count has
            // a slot, and any slot with no registered controller stays null.
            _csvModelCtrls = new CSVModelControllerBase[(int)CSVModelControllerEnum.Count];

            AddController(CSVModelControllerEnum.PayShortcutModelController, new PayShortcutModelController());

        }

        private void AddController<T>(CSVModelControllerEnum ctrlType, T ctrl) where T : CSVModelControllerBase
        {

            ctrl.InitController();
            _csvModelCtrls[(int)ctrlType] = ctrl;

        }

        public T GetController<T>(CSVModelControllerEnum ctrlType) where T : CSVModelControllerBase
        {
            // Returns null when the slot is empty or holds another type; before Start has run the
            // array itself is null, so this call throws.
            return _csvModelCtrls[(int)ctrlType] as T;
        }


        public void ResetControllers()
        {
            // Before Start has created the array, this does nothing.
            if (_csvModelCtrls != null && _csvModelCtrls.Length > 0)
            {
                for (int i = 0; i < _csvModelCtrls.Length; i++)
                {
                    if (_csvModelCtrls[i] != null)
                    {
                        // Slots that never got a controller are null and are skipped.
                        _csvModelCtrls[i].ResetController();
                    }
                }
            }
        }
    }
