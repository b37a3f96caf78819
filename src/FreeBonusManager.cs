using System.Collections.Generic;
using Jalsarix;
using LitJson;
using UnityEngine;

/// <summary>
/// The free bonus offers: the normal ones (cash or diamonds) and the cash ones of pure-ad mode,
/// from CSV/free_bonus or, once the remote config has sent its free_bonus list, from that. The
/// offers take turns: UpdateCurrentID moves to the next one. The turn is saved.
/// </summary>
public class FreeBonusManager : MonoSingleton<FreeBonusManager>
{
	private const string SAVE_KEY = "FreeBonusSaveModel";

	/// <summary>
	/// Set while the offer window is opened from the editor, so closing it does not count as the
	/// offer's end.
	/// </summary>
	public bool editorShow;

	private List<FreeBonusModel> normalModels;

	private List<FreeBonusModel> crazyModels;

	private FreeBonusSaveModel saveModel;

	private FlyFreeBonusConfig flyConfig;

	private float lastCheckTime;

	public FreeBonusViewModel FreeBonusViewModel_NormalMode
	{
		get { return normalModels[saveModel.currentIndex % normalModels.Count]; }
	}

	public FreeBonusViewModel FreeBonusViewModel_CrazyMode
	{
		get { return crazyModels[saveModel.currentIndex % crazyModels.Count]; }
	}

	protected override void Awake()
	{
		base.Awake();
		Init();
	}

	/// <summary>
	/// Runs when the manager is made and again after each remote config.
	/// </summary>
	public void Init()
	{
		FreeBonusModel[] remoteModels = RemoteDataManager.Instance.mFreeBonus;
		List<FreeBonusModel> models = remoteModels != null ? new List<FreeBonusModel>(remoteModels) : Singleton<InstanceManager>.Instance.CSVModelManager.FreeBonusModels;
		normalModels = models.FindAll(model => model.mode == FreeBonusModel.MODE_NORMAL);
		crazyModels = models.FindAll(model => model.mode == FreeBonusModel.MODE_CRAZY);
		string saveJson = PlayerPrefs.GetString(SAVE_KEY, "");
		saveModel = string.IsNullOrEmpty(saveJson) ? new FreeBonusSaveModel() : JsonMapper.ToObject<FreeBonusSaveModel>(saveJson);
		string flyJson = RemoteDataManager.Instance.FreeBonusConfigFlyStr;
		flyConfig = string.IsNullOrEmpty(flyJson) ? new FlyFreeBonusConfig() : JsonMapper.ToObject<FlyFreeBonusConfig>(flyJson);
	}

	/// <summary>
	/// Once a second: from the free bonus position on, the flying offer comes over the main screen
	/// when no pop-up is over it and the fly_free_bonus interval has passed since an offer last
	/// showed.
	/// </summary>
	private void Update()
	{
		if (Time.time - lastCheckTime < 1f)
		{
			return;
		}
		lastCheckTime = Time.time;
		if (FeaturePosition.Reached(GameConst.SHOW_FREE_BONUS_POSITION) && GameUIUtils.IsShowWindow(WindowID.WindowID_MainView) && !GameUIUtils.IsHasPopUpWindow() && FlyBonusAvalid())
		{
			GameUIUtils.OnShowWindow(WindowID.WindowID_FreeBonusAnimView, null);
		}
	}

	/// <summary>
	/// An offer claimed on the flying item (hasWatch, which closes no offer window) gives its turn
	/// to the next one first.
	/// </summary>
	private bool FlyBonusAvalid()
	{
		if (saveModel.hasWatch)
		{
			UpdateCurrentID();
		}
		return TimeUtils.RealCurrentUTCSeconds() - saveModel.lastShowTime >= flyConfig.interval;
	}

	public void UpdateShowTime()
	{
		saveModel.lastShowTime = TimeUtils.RealCurrentUTCSeconds();
		Save();
	}

	public void UpdateHasWatch()
	{
		saveModel.hasWatch = true;
		Save();
	}

	public void UpdateCurrentID()
	{
		saveModel.currentIndex++;
		saveModel.hasWatch = false;
		Save();
	}

	public void ShowFreebonusView()
	{
		GameUIUtils.OnShowWindow(WindowID.WindowID_FreeBonusView, null);
	}

	/// <summary>
	/// Pays the offer in effect, extra times over. Diamonds are added at once; cash is added when
	/// its effect reaches the money counter: the flying item's drop (it hears 108 with the amount)
	/// while that item is on screen, the money fly-in otherwise. Pure-ad mode always pays cash.
	/// </summary>
	public void Cliam(string reason, int extra = 1)
	{
		bool pureAdMode = SwitchersManager.Instance.PureAdMode;
		FreeBonusViewModel viewModel = pureAdMode ? FreeBonusViewModel_CrazyMode : FreeBonusViewModel_NormalMode;
		if (!pureAdMode && viewModel.name == "diamond")
		{
			int diamond = viewModel.number * extra;
			MonoSingleton<CurrencyManager>.Instance.AddUserDiamond(reason, diamond);
			Singleton<ManyMoneyManager>.Instance.ShowDiamond(diamond, reason);
		}
		else
		{
			BigNumber cash = CalculateMoneyUtil.GetEarnedNumberBySeconds(viewModel.time_minute * 60d) * extra;
			if (GameUIUtils.IsShowWindow(WindowID.WindowID_FreeBonusAnimView))
			{
				NotificationManager.Instance.SendNotification(108u, cash);
			}
			else
			{
				Singleton<ManyMoneyManager>.Instance.ShowMoney(cash, reason);
			}
		}
		Singleton<InstanceManager>.Instance.UserDataManager.AddFreeBonusSuccessTimes();
	}

	private void Save()
	{
		PlayerPrefs.SetString(SAVE_KEY, JsonMapper.ToJson(saveModel));
	}
}
