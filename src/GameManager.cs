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
		Singleton<SoundManager>.Instance.ChangeBGM(Singleton<SoundManager>.Instance.mainBGM);
		Singleton<InstanceManager>.Instance.InitUserBaseData();
		_state = GameState.Playing;
		Jalsarix.GameUIUtils.OnShowWindow(WindowID.WindowID_MainView, null);
		Singleton<GuideManager>.Instance.TryStartGuide(GuideCheckType.FirstInGame, "");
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
