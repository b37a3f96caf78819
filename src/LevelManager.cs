/*
 * Tracks the loaded level and switches between levels. SwitchLevel saves level data, shows the
 * loading scene and starts a coroutine. The coroutine closes all windows, disposes asset bundles,
 * fires OnNextSceneReadyToLoad, loads the event bundle or main music, loads the target scene,
 * records the new level, reinitializes user data and opens the main view. IsInLoading spans that
 * sequence, blocking further switches and pausing the per-frame bonus and task updates. Event and
 * persistence levels take their level and map numbers from the EventManager singleton.
 */
#region using

using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

#endregion

public class LevelManager : MonoSingleton<LevelManager> {
    public const string          LEVEL_1_SCENE_NAME = "MainScene";
    public const string          LOADING_SCENE_NAME = "LoadingScene";
    //场景切换的时候加载过度用的场景
    [SerializeField] private LevelId currentLevelId;       //记录当前的地图Id

    /// <summary>
    /// Set when the switch coroutine starts and cleared only after the target scene is loaded and
    /// user data is reinitialized.
    /// </summary>
    private bool     IsInLoading;
    /// <summary>
    /// Invoked after the asset bundles are disposed and before any new bundle or scene is loaded.
    /// </summary>
    public  Action   OnNextSceneReadyToLoad;

    #region 当前地图Id读写

    public LevelId CurrentLevelId {
        get { return currentLevelId; }
    }

    #endregion
    private bool isFirst = true;
    #region Monobehavior相关

    private void Awake() { }
    
    private BonusManager bonusManager => Singleton<InstanceManager>.Instance.BonusManager;
    
    private TaskManager taskManager => Singleton<InstanceManager>.Instance.TaskManager;
    #endregion
    
    public int CurrentLevel {
        get {
            // For event levels this is the hash code of activeEventID and for persistence levels a
            // map id, so the result need not match any LevelId value.
            if (currentLevelId==LevelId.level_event) {
                return Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.activeEventID.GetHashCode();
            }else if (currentLevelId==LevelId.level_persistence) {
                return Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceMapId;
            }
            return (int)currentLevelId;
        }
    }
    public int CurrentMapID{
        get {
            // Unlike CurrentLevel, an event level reports CurrentEventId here, and every non-map
            // level reports the main map id.
            if (currentLevelId==LevelId.level_event) {
                return Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentEventId;
            }else if (currentLevelId==LevelId.level_persistence) {
                return Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceMapId;
            }
            return GameConst.MAIN_MAP_ID;

            
        }
    }

    public bool isPersistenceMap {
        get {
            return currentLevelId==LevelId.level_persistence;
        }
    }

    public bool isEventMap {
        get {
            return currentLevelId==LevelId.level_event;
        }
    }

    public bool IsMapLevel {
        get {
            return isPersistenceMap||isEventMap;
        }
    }

    #region 切換地圖的時候轉化場景的方法

    private string GetLevelName(LevelId mId) {
        
        string sceneName = string.Empty;
        // Each listed id maps to the same scene; any other id leaves the name empty, and that is
        // what LoadSceneAsync receives.
        switch (mId) {
            case LevelId.level_1:
                sceneName = LEVEL_1_SCENE_NAME;
                break;
            case LevelId.level_event:
                sceneName=LEVEL_1_SCENE_NAME;
                break;
            case LevelId.level_persistence:
                sceneName=LEVEL_1_SCENE_NAME;
                break;
        }

        return sceneName;
    }

    /// <summary> 销毁过去 </summary>
    /// <returns>The before sence.</returns>
    /// <param name="level">Level identifier.</param>
    IEnumerator DestoryBeforeSence(LevelId level) {
        //毀滅之前的資源
        MonoSingleton<GameManager>.Instance.ChangeStateToLoading();
        Jalsarix.GameUIUtils.OnCloseAllWindows();
        
        // StartCoroutine runs this body up to its first yield immediately, so the flag is already
        // set when SwitchLevel returns.
        IsInLoading = true;

        yield return LoadScene(level);
        
        Jalsarix.Debugger.Log("level: DestoryBeforeSence" + MonoSingleton<LevelManager>.Instance.CurrentLevel);
    }

    IEnumerator LoadScene(LevelId level) {
        // Bundles are disposed first so the old level's assets are gone before the event bundle
        // and the new scene are loaded.
        yield return Singleton<AssetBundleManager>.Instance.Dispose(); //銷毀自已

        if (OnNextSceneReadyToLoad != null)
            OnNextSceneReadyToLoad();

        // Event and persistence levels both go through LoadEventBundle, with different ids, and
        // play that bundle's music; any other level plays the main music.
        if (level == LevelId.level_event) {
            int eventLevelId=Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentEventId;
            
            yield return Singleton<AssetBundleManager>.Instance.LoadEventBundle(eventLevelId); //加载目标
            Singleton<SoundManager>.Instance.ChangeBGM(Singleton<AssetBundleManager>.Instance.EventBundleModel.EventBGM);
            
        } else if (level == LevelId.level_persistence) {
            int persistenceMapId=Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceMapId;
            yield return Singleton<AssetBundleManager>.Instance.LoadEventBundle(persistenceMapId); //加载目标
            Singleton<SoundManager>.Instance.ChangeBGM(Singleton<AssetBundleManager>.Instance.EventBundleModel.EventBGM);
            
            
        }else{
            Singleton<SoundManager>.Instance.ChangeBGM(Singleton<SoundManager>.Instance.mainBGM);
        }

        
        
        yield return SceneManager.LoadSceneAsync(GetLevelName(level)); //加载目标
        // Recorded only after the scene finishes loading, so CurrentLevel keeps reporting the old
        // level for the whole load.
        currentLevelId = level;

        Singleton<InstanceManager>.Instance.InitUserBaseData();

        IsInLoading = false;
            
        Jalsarix.GameUIUtils.OnShowWindow(Jalsarix.WindowID.WindowID_MainView, null);
    }

    #endregion
    
    /// <summary>
    /// Ignored while a load is in progress. It saves and switches when the target differs from
    /// CurrentLevel, and always from a map level, where CurrentLevel names the map and is no LevelId.
    /// </summary>
    public void SwitchLevel(LevelId level) {
        if (IsInLoading)
            return;
        
        Jalsarix.Debugger.Log("SwitchLevel: "+MonoSingleton<LevelManager>.Instance.CurrentLevel);
        if (level == LevelId.level_event) {
            NewStoryUtil.OnEnterEvent(Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.activeEventID);
        }else if (level == LevelId.level_persistence) {
            
        }


        // For example, with level_1 loaded and level_1 requested, nothing is saved and no switch
        // happens.
        LevelId curLevel = (LevelId) CurrentLevel;

        if (curLevel != level || IsMapLevel) {
            MonoSingleton<IOManager>.Instance.SaveLevelData(); //保存现在游戏存档
            GotoNextSences(level);
        }
    }

    private void GotoNextSences(LevelId level) {
        //进入destroy界面
        
        SceneManager.LoadScene(LOADING_SCENE_NAME);
        // The loading scene is requested before the coroutine starts, so it is shown while the old
        // resources are torn down.
        StartCoroutine(DestoryBeforeSence(level));
    }

    private void Update() {
        if (IsInLoading)
            return;

        // Skipped while loading, because the bonus and task managers come from InstanceManager,
        // whose user data is reinitialized only at the end of the load.
        bonusManager.Update();
        taskManager.Update();
    }
}
