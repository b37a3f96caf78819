using UnityEngine;

/// <summary>
/// MainScene's root: starts the game once MainScene has loaded, as LevelManager does after a map
/// switch, and saves on quit and on pause.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
	private enum GameState
	{
		Start,
		Playing,
		Loading
	}

	private GameState _state = GameState.Start;

	private void Start()
	{
		// The MainScene that a map switch brings back carries a second GameManager, which removes
		// itself; the switch itself starts the map (LevelManager.LoadScene).
		if (Instance != this || _state != GameState.Start)
			return;
		Object.DontDestroyOnLoad(MonoSingleton<LevelManager>.Instance.gameObject);
		Object.DontDestroyOnLoad(MonoSingleton<CSVModelControllerCenter>.Instance.gameObject);
		// Made at start: it brings the flying free bonus offer.
		Object.DontDestroyOnLoad(MonoSingleton<FreeBonusManager>.Instance.gameObject);
		Singleton<SoundManager>.Instance.ChangeBGM(Singleton<SoundManager>.Instance.mainBGM);
		Singleton<InstanceManager>.Instance.InitUserBaseData();
		// Made before the remote config arrives, which it hears of (32) to set up the store.
		Object.DontDestroyOnLoad(new GameObject(typeof(PurchaseDataManager).Name).AddComponent<PurchaseDataManager>().gameObject);
		_state = GameState.Playing;
		Jalsarix.GameUIUtils.OnShowWindow(WindowID.WindowID_MainView, null);
		Singleton<GuideManager>.Instance.TryStartGuide(GuideCheckType.FirstInGame, "");
		// The remote config with the user, whom the server makes on the first start; with the server
		// down the game plays on without them.
		Jalsarix.Network.Client.UpdateUser(output =>
		{
			Singleton<RemoteDataManager>.Instance.FromJson(output.output);
			StartUserServices();
		}, error => StartUserServices());
	}

	/// <summary>The calls that need the user id; none before the server has given one.</summary>
	private void StartUserServices()
	{
		if (string.IsNullOrEmpty(Jalsarix.CommonDataManager.Instance.UserID))
			return;
		Singleton<RemoteDataManager>.Instance.LoadRemoteUserInfo();
		Singleton<RemoteDataManager>.Instance.EveryDayCheckIn();
		Singleton<DataBase.DataManager.RewardMailManager>.Instance.Init();
		MonoSingleton<DataBase.DataManager.FeedbackMailManager>.Instance.Init();
		new AppsFlyerPlugin().Init(string.Empty, Jalsarix.CommonDataManager.Instance.CustomerUserId, null);
	}

	/// <summary>A map switch has begun: nothing is saved until the next map is shown.</summary>
	public void ChangeStateToLoading()
	{
		_state = GameState.Loading;
	}

	private void Update()
	{
		if (_state == GameState.Loading && Jalsarix.GameUIUtils.IsShowWindow(WindowID.WindowID_MainView))
			_state = GameState.Playing;
	}

	private void OnApplicationQuit()
	{
		Save();
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause)
			Save();
	}

	private void Save()
	{
		if (_state == GameState.Playing)
			MonoSingleton<IOManager>.Instance.SaveLevelData();
		PlayerPrefs.Save();
	}
}
