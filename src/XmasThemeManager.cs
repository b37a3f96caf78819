/// <summary>
/// The Christmas look of the art: applied while the remote switch xmas_ui_enable is on.
/// </summary>
public class XmasThemeManager
{
	private static XmasThemeManager instance;

	public static XmasThemeManager GetInstance()
	{
		if (instance == null)
		{
			instance = new XmasThemeManager();
		}
		return instance;
	}

	public bool ShouldApply
	{
		get { return Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.XmasUIEnable; }
	}
}
