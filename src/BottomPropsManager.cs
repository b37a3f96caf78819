/*
 * Tracks how many of each bottom-bar prop the player owns, plus the ad cooldowns and daily claim
 * counts for them. Config comes from RemoteDataManager, falls back to JSON cached in
 * CommonDataManager, and then to a default model. Owned counts live in propSaveModelList, which is
 * loaded at construction and written by Save, and are copied into the view models that
 * GetBottomPropsList rebuilds. Ad cooldowns are stored per prop id as the UTC second of the last
 * watch; claim counts and the refresh day are written straight to LevelDataManager.
 */
using Jalsarix;
using LitJson;
using System.Collections.Generic;

public class BottomPropsManager
{

    // 快速完成、商品关闭的计时时间(单位秒)
    public const long THREE_MINUTES = 3*60;
    public const long THREE_HOURS = 60*60*3;

    /// <summary>
    /// Values compared with BottomPropModel.type in GetBottomPropsList to decide how each prop is
    /// offered.
    /// </summary>
    public const int SkipType = 1;
    public const int ProductOffType = 2;
    public const int FROM_LOTTERY_WHEEL_REWARD = 1;

    private UserDataManager userDataManager { get { return Singleton<InstanceManager>.Instance.UserDataManager; } }


    /*--------------------model list-----------------------*/
    private List<BottomPropModel> propModelList; //远端配置

    private  List<BottomPropsViewModel> propsViewModelList;//屏幕底部道具model

    private BottomPropConfigModel mBottomPropConfigModel;//远端配置

    private List<BottomPropSaveModel> propSaveModelList;//本地存储

    /// <summary>
    /// Loads on first read; after that it is never null, since InitBottomPropConfig falls back to a
    /// new default model.
    /// </summary>
    public BottomPropConfigModel BottomPropConfigModel
    {
        get
        {
            if (mBottomPropConfigModel == null)
            {
                InitBottomPropConfig();
            }
            return mBottomPropConfigModel;
        }
    }

    public List<BottomPropsViewModel> PropsViewModelList
    {
        get { return  propsViewModelList; }
    }

    /// <summary>
    /// Cooldown in seconds after a skip ad; pure-ad mode reads pure_skip instead of skip.
    /// </summary>
    public int SkipAdTime
    {
        get
        {
            return Singleton<SwitchersManager>.Instance.PureAdMode ? BottomPropConfigModel.pure_skip : BottomPropConfigModel.skip;
        }
    }

    /// <summary>
    /// Claims left today, read and written straight through LevelDataManager, so no Save is needed
    /// for them.
    /// </summary>
    public int SkipClaimTime {
        get
        {
            return LevelDataManager.Instance.SkipTime;
            
        }
        set
        {
            LevelDataManager.Instance.SkipTime = value;            
        }
    }

    public int CostClaimTime
    {
        get
        {           
            return LevelDataManager.Instance.CostTime;
            
        }
        set
        {           
            LevelDataManager.Instance.CostTime = value;            
        }
    }

    public int SkipLimit {
        get {
            return BottomPropConfigModel.skip_limit;
        }
    }

    public int CostLimit
    {
        get
        {
            return BottomPropConfigModel.cost_limit;
        }
    }

    public bool ReachSkipLmit
    {
        get
        {
			//纯广告模式下将消除道具领取次数限制
            return (!Singleton<SwitchersManager>.Instance.PureAdMode) && (SkipClaimTime <= 0);
        }
    }

    /// <summary>
    /// Unlike the skip limit, pure-ad mode does not lift this one; zero or a negative count means
    /// it is reached.
    /// </summary>
    public bool ReachCostLimit
    {
        get { return CostClaimTime <= 0; }
    }

    public int CostAdTime
    {
        get {
            return Singleton<SwitchersManager>.Instance.PureAdMode? BottomPropConfigModel.pure_cost : BottomPropConfigModel.cost;
        }
    }

    //构造
    public BottomPropsManager()
    {
        // Init loads saved counts and then may reset the daily counters. That reset reads
        // SkipLimit and CostLimit, which loads the config.
        Init ();
    }

    /*--------------底部icon view model的获取--------------------*/
    //初始化列表
    private void Init()
    {
        //初始化本地道具存储
        string savedProps = LevelDataManager.Instance.BottomPropSaveData;
        if(!string.IsNullOrEmpty(savedProps))
        {
            propSaveModelList = JsonMapper.ToObject<List<BottomPropSaveModel>>(savedProps);
        } else
        {
            propSaveModelList = new List<BottomPropSaveModel>();
        }
		
        InitDailyPropConfig();
    }

    

    
    //初始化底部道具配置文件
    public void InitBottomPropConfig()
    {
        // Remote config wins. Without it the cached string is parsed, and with neither a default
        // model is used.
        if (Singleton<RemoteDataManager>.Instance.BottomPropsConfig != null)
        {
            mBottomPropConfigModel = Singleton<RemoteDataManager>.Instance.BottomPropsConfig;
        }
        else
        {            
            string propConfig =  CommonDataManager.Instance.BottomPropConfig;            
            if(!string.IsNullOrEmpty(propConfig)){
                mBottomPropConfigModel = JsonMapper.ToObject<BottomPropConfigModel>(propConfig);
            }
        }

        if (mBottomPropConfigModel == null)
        {
            mBottomPropConfigModel = new BottomPropConfigModel();
        }
    }

    //获取底部道具配置列表
    private List<BottomPropModel> GetBottomPropModelList()
    {
        
        // Returns null until remote props arrive; GetBottomPropsList then keeps propModelList null
        // and tries again on its next call. The new List copies the sequence, so later edits to
        // the remote list do not change this copy.
        if (Singleton<RemoteDataManager>.Instance.BottomProps == null)
        {
            return null;
        }        
        return new List<BottomPropModel>(Singleton<RemoteDataManager>.Instance.BottomProps);
    }

    /// <summary>
    /// Rebuilds the view models on every call but reuses one list object through Clear, so callers
    /// holding the list see the new contents.
    /// </summary>
    public List<BottomPropsViewModel> GetBottomPropsList()
    {
        if (propModelList == null)
        {
            propModelList = GetBottomPropModelList();
        }

        if (propsViewModelList == null)
        {
            propsViewModelList = new List<BottomPropsViewModel>();
        } else
        {
            propsViewModelList.Clear();
        }

        if (propModelList != null)
        {
            foreach (BottomPropModel model in propModelList)
            {                
                BottomPropsViewModel viewModel = new BottomPropsViewModel();
                viewModel.id = model.id;
                viewModel.name = model.name;
                viewModel.time = model.time_hour;
                viewModel.type = model.type;
                viewModel.price = model.price;
                viewModel.ad_time = model.ad_time;

                BottomPropSaveModel saveModel = null;
                // Takes the first saved entry with a matching id; a prop with no saved entry
                // leaves number unset.
                for(int j=0;j<propSaveModelList.Count;j++)
                {
                    if (propSaveModelList[j] != null && propSaveModelList[j].id == model.id)
                    {
                        saveModel = propSaveModelList[j];
                        break;
                    }
                }
                if (saveModel != null)
                {
                    viewModel.number = saveModel.number;
                }
                switch (viewModel.type)
                {
                    case SkipType:
                        // A free skip prop is earned by an ad and gets a cooldown; a priced one
                        // does not. Any other type leaves isWatchAd at its default.
                        if (model.price == 0)
                        {
                            viewModel.isWatchAd = true;
                            viewModel.AdLeftTime = InitSkipLeftTime(model.id);
                        } else
                        {
                            viewModel.isWatchAd = false;
                        }
                        break;

                    case ProductOffType:
                        viewModel.isWatchAd = true;
                        viewModel.AdLeftTime = InitProductOffLeftTime(model.id);
                        break;
                }
                propsViewModelList.Add(viewModel);
            }
        }
        return propsViewModelList;
    }

    //获取道具数量
    public int GetPropCount(int id)
    {
        BottomPropSaveModel saveModel = null;
        // Returns 0 when no entry exists, which includes after RemoveBottomProp drops an entry
        // whose count reached 0.
        for (int j = 0; j < propSaveModelList.Count; j++)
        {
            if (propSaveModelList[j] != null && propSaveModelList[j].id == id)
            {
                saveModel = propSaveModelList[j];
                break;
            }
        }
        if (saveModel != null)
        {
            return saveModel.number;
        }
        return 0;
    }

    //添加道具
    public void AddBottomProp(int id, int num)
    {

        // Before GetBottomPropsList has built the view list only the saved count changes; the
        // list takes it from there when it is built.
        BottomPropsViewModel viewModel = null;
        for (int j = 0; propsViewModelList != null && j < propsViewModelList.Count; j++)
        {
            if (propsViewModelList[j] != null && propsViewModelList[j].id == id)
            {
                viewModel = propsViewModelList[j];
                break;
            }
        }
        if (viewModel != null)
        {
            viewModel.number += num;
        }

        BottomPropSaveModel saveModel = null;
        for (int j = 0; j < propSaveModelList.Count; j++)
        {
            if (propSaveModelList[j] != null && propSaveModelList[j].id == id)
            {
                saveModel = propSaveModelList[j];
                break;
            }
        }

        // Creates a save entry the first time an id is added; the notification carries the id.
        if (saveModel != null)
        {
            saveModel.number += num;
        }
        else
        {
            BottomPropSaveModel s = new BottomPropSaveModel();
            s.id = id;
            s.number = num;
            propSaveModelList.Add(s);
        }
        NotificationManager.Instance.SendNotification(UINotifyCenter.UIMessageIdConstants.BOTTOM_PROPS_COUNT, id);
    }

    //移除道具
    public void RemoveBottomProp(int id, int num)
    {

        BottomPropsViewModel viewModel = null;
        for (int j = 0; j < propsViewModelList.Count; j++)
        {
            if (propsViewModelList[j] != null && propsViewModelList[j].id == id)
            {
                viewModel = propsViewModelList[j];
                break;
            }
        }
        if (viewModel != null)
        {
            viewModel.number -= num;
            if (viewModel.number < 0)
            {
                viewModel.number = 0;
            }

        }

        BottomPropSaveModel saveModel = null;
        for (int j = 0; j < propSaveModelList.Count; j++)
        {
            if (propSaveModelList[j] != null && propSaveModelList[j].id == id)
            {
                saveModel = propSaveModelList[j];
                break;
            }
        }
        if (saveModel != null)
        {
            saveModel.number -= num;
            if (saveModel.number <= 0)
            {
                propSaveModelList.Remove(saveModel);
            }
        }
    }

    //初始化产品关闭VM的倒计时
    private long InitProductOffLeftTime(int id)
    {
        long leftTime = 0;


        // A stored watch time of 0 means no cooldown. Otherwise elapsed = now - watch. With
        // CostAdTime 600, a watch 200 seconds ago leaves 400, and 700 seconds ago gives 0 and
        // clears the stored time. Elapsed exactly 600 returns 0 but keeps the time.
        if (LevelDataManager.Instance.GetBottomWatchTime(id) != 0)
        {
            leftTime = TimeUtils.GetCurrentUTSeconds() - LevelDataManager.Instance.GetBottomWatchTime(id);
            if (leftTime > CostAdTime)
            {
                leftTime = 0;
                LevelDataManager.Instance.SetBottomWatchTime(id, 0);

            }
            else
            {
                leftTime = CostAdTime - leftTime;
            }

        }
        return leftTime;
    }

    //初始化3分钟完成VM倒计时
    public long InitSkipLeftTime(int id)
    {
        long leftTime = 0;
        if (LevelDataManager.Instance.GetBottomWatchTime(id) != 0)
        {
            leftTime = TimeUtils.GetCurrentUTSeconds() - LevelDataManager.Instance.GetBottomWatchTime (id);
            if (leftTime > SkipAdTime)
            {
                leftTime = 0;
                LevelDataManager.Instance.SetBottomWatchTime(id, 0);
            }
            else
            {
                leftTime = SkipAdTime - leftTime;
            }
        }
        return leftTime;
    }

    /// <summary>
    /// Starts the cooldown that the Init*LeftTime methods read the next time the view list is
    /// built.
    /// </summary>
    public void FinishWatchAds(int id)
    {
        LevelDataManager.Instance.SetBottomWatchTime(id, TimeUtils.GetCurrentUTSeconds());
    }

    /*---------------save--------------------------------*/
    public void Save()
    {
        if (propSaveModelList != null)
        {
            LevelDataManager.Instance.BottomPropSaveData = JsonMapper.ToJson(propSaveModelList);
        }
    }

    #region daily count of props claim 
    /* bottom props每日次数相关计算 */
    public bool CheckTheSameDay()
    {
        long time = 0;
        // An empty or unparsable stored value leaves time at 0, which is then compared with the
        // current UTC day.
        long.TryParse( LevelDataManager.Instance.BottomPropTimeRefeshTime,out time);
        return TimeUtils.isSameDay(time, TimeUtils.CurrentUTCDay());
    }

    /// <summary>
    /// Runs only from Init, so the counters refill on a new day when the manager is constructed,
    /// and the refresh day is moved to today.
    /// </summary>
    private void InitDailyPropConfig()
    {
        bool isSameDay = CheckTheSameDay();
        if (!isSameDay)//如果当前时间不属于同一天
        {          
            //重置每日可以领取道具次数
            LevelDataManager.Instance.SkipTime = SkipLimit;
            LevelDataManager.Instance.CostTime = CostLimit;
            //设置跨天时间
            LevelDataManager.Instance.BottomPropTimeRefeshTime = TimeUtils.CurrentUTCDay().ToString();
        }
    }

    #endregion
}
