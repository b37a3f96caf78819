using UnityEngine;

/// <summary>
/// Writes the running game's state of the current map to PlayerPrefs and flushes it to disk.
/// </summary>
public class IOManager : MonoSingleton<IOManager>
{
	public void SaveLevelData()
	{
		InstanceManager instanceManager = Singleton<InstanceManager>.Instance;
		instanceManager.MoneyManager.Save();
		instanceManager.ProductManager.SaveProductData();
		instanceManager.BonusManager.Save();
		instanceManager.TaskManager.Save();
		instanceManager.BottomPropsManager.Save();
		Singleton<LoginRewardManager>.Instance.Save();
		Jalsarix.LevelDataManager.Instance.SaveTime = Jalsarix.TimeUtils.GetCurrentUTSeconds();
		PlayerPrefs.Save();
	}
}
