/// <summary>
/// Holds the game's managers. The tables are loaded once; the managers that keep a map's data are
/// made anew for the current map by InitUserBaseData, each loading its saved data as it is made.
/// </summary>
public class InstanceManager : Singleton<InstanceManager>
{
	public CSVModelManager CSVModelManager { get; private set; }

	public UserDataManager UserDataManager { get; private set; }

	public MoneyDataManager MoneyManager { get; private set; }

	public BonusManager BonusManager { get; private set; }

	public ProductManager ProductManager { get; private set; }

	public ProductUpgradeManager ProductUpgradeManager { get; private set; }

	public AngelManager AngelManager { get; private set; }

	public DirectorManager DirectorManager { get; private set; }

	public TaskManager TaskManager { get; private set; }

	public BottomPropsManager BottomPropsManager { get; private set; }

	public GiftBoxManager GiftBoxManager { get; private set; }

	public GildManager GildManager { get; private set; }

	public SuitManager SuitManager { get; private set; }

	public InstanceManager()
	{
		CSVModelManager = new CSVModelManager();
	}

	/// <summary>
	/// Makes the managers of the map LevelManager is on now; LevelManager calls it after each map
	/// load, and the start calls it once before the first frame.
	/// </summary>
	public void InitUserBaseData()
	{
		UserDataManager = new UserDataManager();
		MoneyManager = new MoneyDataManager();
		BonusManager = new BonusManager();
		ProductManager = new ProductManager();
		ProductManager.Init();
		// The angel bonus must be in BonusManager before the upgrades and the suits add to its markup.
		AngelManager = new AngelManager();
		ProductUpgradeManager = new ProductUpgradeManager();
		DirectorManager = new DirectorManager();
		GildManager = new GildManager();
		SuitManager = new SuitManager();
		GiftBoxManager = new GiftBoxManager();
		BottomPropsManager = new BottomPropsManager();
		TaskManager = new TaskManager();
	}
}
