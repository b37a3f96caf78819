using Jalsarix;

/// <summary>
/// Whether the bottom menu and its items have something new: a manager or an upgrade that can be
/// bought now (a manager only until its row has been seen), or a reply to the player's feedback.
/// </summary>
public class RedDotController
{
	public bool IsManagerHadNew()
	{
		DirectorManager directorManager = Singleton<InstanceManager>.Instance.DirectorManager;
		foreach (ManagerViewModel model in directorManager.ManagerModelList)
		{
			if (model.IsAfford && model.IsPropertyUnlocked && !directorManager.HasWatched(model.ID))
			{
				return true;
			}
		}
		return false;
	}

	public bool IsUpgradeHadNew()
	{
		return Singleton<InstanceManager>.Instance.ProductUpgradeManager.GetShowUpgradeViewList().Exists(model => !model.islocked);
	}

	public bool IsUpgradeAngelHadNew()
	{
		return Singleton<InstanceManager>.Instance.ProductUpgradeManager.GetShowUpgradeAngelViewList().Exists(model => !model.islocked);
	}

	public bool IsFeedbackMailHadNew()
	{
		return CommonDataManager.Instance.HasNewFeedbackReply;
	}

	public bool IsMenuShowRedDot()
	{
		return IsManagerHadNew() || IsUpgradeHadNew() || IsUpgradeAngelHadNew() || IsFeedbackMailHadNew();
	}
}
