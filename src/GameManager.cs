using UnityEngine;

/// <summary>
/// MainScene's root: starts the game once MainScene has loaded, and saves on quit and on pause.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
	public void ChangeStateToLoading()
	{
	}

	private void OnApplicationQuit()
	{
		PlayerPrefs.Save();
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause)
			PlayerPrefs.Save();
	}
}
