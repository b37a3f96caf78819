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
		// At launch, so that its callbacks listen (from their Start) before any server answer comes.
		new AppsFlyerPlugin().Init(string.Empty, Jalsarix.CommonDataManager.Instance.CustomerUserId, null);
		// The remote config with the user, whom the server makes on the first start; with the server
		// down the game plays on without them.
		Jalsarix.Network.Client.UpdateUser(output =>
		{
			Singleton<RemoteDataManager>.Instance.FromJson(output.output);
			StartUserServices();
		}, error => StartUserServices());
		StartCoroutine(ShowOfflineEarnings());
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
		MonoSingleton<CurrencyManager>.Instance.UploadDiamond();
	}

	/// <summary>
	/// Over the time since the last save the managed businesses earn at the timed bonuses' average
	/// rates, and the timed bonuses run that time down; the offline view offers what was earned. It
	/// waits a frame for the CSV controllers that the view reads, which start in it.
	/// </summary>
	private System.Collections.IEnumerator ShowOfflineEarnings()
	{
		yield return null;
		long saveTime = Jalsarix.LevelDataManager.Instance.SaveTime;
		long offlineTime = Jalsarix.TimeUtils.GetCurrentUTSeconds() - saveTime;
		if (saveTime == 0 || offlineTime <= 0)
			yield break;
		BonusManager bonusManager = Singleton<InstanceManager>.Instance.BonusManager;
		// Worked out at the timed bonuses' present rates, then scaled to their averages.
		BigNumber revenue = CalculateMoneyUtil.GetEarnedNumberBySeconds(offlineTime, true);
		revenue.Times(bonusManager.AverageSpeedUpBonusRate(0, offlineTime) * bonusManager.PersistenceSpeedBonus / bonusManager.GlobalSpeedBonus);
		revenue.Times(bonusManager.AverageDoubleCashBonusRate(0, offlineTime) * bonusManager.PersistenceRevenueBonus.Divide01(bonusManager.GlobalRevenueBonus));
		bonusManager.UpdateOfflineTime((int)offlineTime);
		if (revenue.isZero())
			yield break;
		Jalsarix.WindowContextData_Offline contextData = new Jalsarix.WindowContextData_Offline { offlineRevenue = revenue, offlineTime = offlineTime };
		Jalsarix.GameUIUtils.OnShowWindow(WindowID.WindowID_OfflineView, new Jalsarix.ShowWindowData { contextData = contextData });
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
		Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.Save();
		PlayerPrefs.Save();
	}
}
