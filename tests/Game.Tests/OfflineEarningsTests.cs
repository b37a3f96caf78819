/*
 * Simulates time away by quitting the game, moving LevelDataManager.SaveTime back and restarting
 * from the same save folder, then checks the offline window's time, earnings and claim options.
 * With a single managed lemon juice the earnings follow directly from the shown time. The restart
 * can add a few seconds, and ShownSecondsAway allows for them. Further tests cover the diamond
 * claim, unmanaged businesses, timed bonuses and an offline view queued over the guide.
 */
using System;
using System.Globalization;
using System.Linq;
using Jalsarix;
using Logic.BigNumber;
using Player;
using Xunit;

namespace Game.Tests
{
	public class OfflineEarningsTests
	{
		private const string View = TestGame.PopUps + "OfflineView/";

		private static InstanceManager Instances => Singleton<InstanceManager>.Instance;

		private static RuntimeProductData Product(string id) => Instances.ProductManager.GetRuntimeProductDataByID(id);

		private static BigNumber Money => Instances.MoneyManager.currentUserMoney;

		/// <summary>Quits, moves the saved time the given seconds back, and starts again.</summary>
		private static TestGame ComeBackAfter(TestGame game, long seconds, Action whileAway = null)
		{
			// The first guide, which holds the offline view back, is done.
			Singleton<GuideManager>.Instance.OnGuideEnd(102);
			GameHost.Quit();
			// whileAway runs after Quit and before SaveTime moves, so anything it changes in the
			// saved data is in place when the game starts again.
			whileAway?.Invoke();
			// Lowering SaveTime by seconds makes the next start see that much time passed;
			// PlayerPrefs.Save writes it out before the restart reads it.
			LevelDataManager.Instance.SaveTime -= seconds;
			UnityEngine.PlayerPrefs.Save();
			return TestGame.StartToMainView(game.SaveFolder);
		}

		/// <summary>The seconds away the view shows: the restart itself may add one.</summary>
		private static long ShownSecondsAway(long movedBack)
		{
			// The label is parsed as a TimeSpan, so 01:00:01 gives 3601, which must fall between
			// movedBack and movedBack + 3.
			long seconds = (long)TimeSpan.Parse(TestGame.Label(View + "_OfflineTimeLabel"), CultureInfo.InvariantCulture).TotalSeconds;
			Assert.InRange(seconds, movedBack, movedBack + 3);
			return seconds;
		}

		private static TestGame LemonJuiceManagedTenMinutesAwayWith(int diamonds)
		{
			TestGame game = TestGame.StartToMainView();
			// isAuto marks lemon juice as managed, which is the condition for earning while away.
			Product("1").SaveData.isAuto = true;
			MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("test", diamonds);
			return ComeBackAfter(game, 600);
		}

		/// <summary>
		/// The Number style with invariant culture accepts group separators, so 3,600.000 parses as
		/// 3600.
		/// </summary>
		private static double Number(string label) => double.Parse(label, NumberStyles.Number, CultureInfo.InvariantCulture);

		[Fact]
		public void AManagedBusinessEarnsWhileAwayAndTheClaimAddsItAndCountsTheOfflineTask()
		{
			TestGame game = TestGame.StartToMainView();
			Product("1").SaveData.isAuto = true;
			// Today's daily task is the offline one (the tasks before it in its chain are done).
			game = ComeBackAfter(game, 3600, () =>
			{
				CommonDataManager.Instance.CareerUnlocked = true;
				CommonDataManager.Instance.DailyTaskSaveData = LitJson.JsonMapper.ToJson(new[] { new TaskSaveModel { id = 3 } });
				LevelDataManager.Instance.TaskRefreshDay = TimeUtils.CurrentUTCDay().ToString();
			});
			long away = ShownSecondsAway(3600);
			// One lemon juice earns 1 a second.
			Assert.Equal(away, Number(TestGame.Label(View + "_RevenueLabel")));
			Assert.Equal("10", TestGame.Label(View + "_DiamondCostLabel"));
			double before = Number(Money.Get3DecimalsNum());
			GetOfflineTask task = Instances.TaskManager.TaskList.OfType<GetOfflineTask>().Single();
			Assert.Equal(0d, task.curProgress);

			game.Click(View + "_ClaimBtn", 0.2f);
			Assert.False(TestGame.Shows(View.TrimEnd('/')));
			// The amount added may exceed the shown revenue by up to one.
			Assert.InRange(Number(Money.Get3DecimalsNum()) - before, away, away + 1);
			Assert.Equal(1d, task.curProgress);
		}

		[Fact]
		public void TheDiamondOptionTakesItsPriceAndAddsThreeTimesTheEarnings()
		{
			TestGame game = LemonJuiceManagedTenMinutesAwayWith(25);
			long away = ShownSecondsAway(600);
			Assert.Equal(3 * away, Number(TestGame.Label(View + "_DiamondRevenueLabel")));
			double before = Number(Money.Get3DecimalsNum());

			game.Click(View + "_DiamondClaimBtn", 0.2f);
			// 25 diamonds minus the price of 10 leaves 15, and three times the shown revenue is
			// added.
			Assert.Equal(15, MonoSingleton<CurrencyManager>.Instance.DiamondCount);
			Assert.InRange(Number(Money.Get3DecimalsNum()) - before, 3 * away, 3 * away + 1);
			Assert.False(TestGame.Shows(View.TrimEnd('/')));
		}

		[Fact]
		public void WithTooFewDiamondsTheDiamondOptionTakesAndAddsNothing()
		{
			// 9 is one below the price of 10, so the diamond claim leaves diamonds, money and the
			// view as they were.
			TestGame game = LemonJuiceManagedTenMinutesAwayWith(9);
			string before = Money.Get3DecimalsNum();

			game.Click(View + "_DiamondClaimBtn", 0.2f);
			Assert.Equal(9, MonoSingleton<CurrencyManager>.Instance.DiamondCount);
			Assert.Equal(before, Money.Get3DecimalsNum());
			Assert.True(TestGame.Shows(View + "_ClaimBtn"));
		}

		[Fact]
		public void WithNoManagedBusinessNothingIsEarnedAndNoViewShows()
		{
			TestGame game = TestGame.StartToMainView();
			game = ComeBackAfter(game, 3600);
			game.Wait(0.5f);
			// With no managed business there are no earnings and no offline view object at all.
			Assert.Null(GameHost.Find(View.TrimEnd('/')));
			Assert.True(Money.isZero());
		}

		[Fact]
		public void OnlyTheManagedBusinessesEarnWhileAway()
		{
			TestGame game = TestGame.StartToMainView();
			Product("1").SaveData.isAuto = true;
			// The poultry farm is bought but has no manager.
			Product("2").SaveData.locked = false;
			Product("2").SaveData.total_number = 1;
			game = ComeBackAfter(game, 3600);
			long away = ShownSecondsAway(3600);
			Assert.Equal(away, Number(TestGame.Label(View + "_RevenueLabel")));
		}

		[Fact]
		public void ATimedBonusThatRunsOutWhileAwayCountsForItsPartAndOneThatLastsForAll()
		{
			TestGame game = TestGame.StartToMainView();
			Product("1").SaveData.isAuto = true;
			// Double cash for the first half hour of the hour away; speed up for all of it.
			Instances.BonusManager.UpdateDoubleCashBonus(2, 1800);
			Instances.BonusManager.UpdateSpeedUpBonus(7200);
			game = ComeBackAfter(game, 3600);
			long away = ShownSecondsAway(3600);
			Assert.Equal(2 * away + 3600, Number(TestGame.Label(View + "_RevenueLabel")), 3);
			Assert.Equal(0, Instances.BonusManager.Double_Cash_TimeLength);
			Assert.InRange(Instances.BonusManager.SpeedUpLeftTimeLength, 7200 - away - 2, 7200 - away);
		}

		[Fact]
		public void AnOfflineViewQueuedOverTheGuideIsPassedOverAndTheNextQueuedWindowShows()
		{
			TestGame game = TestGame.StartToMainView();
			// Once the guide window shows, an offline view for 60 seconds and 60 revenue is
			// queued, followed by the options view; the offline one is passed over and options
			// opens, then is closed.
			game.StepUntil(() => GameUIUtils.IsShowWindow(WindowID.WindowID_GuideView));
			WindowContextData_Offline offline = new WindowContextData_Offline { offlineRevenue = new BigNumber().SetNumber(60), offlineTime = 60 };
			GameUIUtils.OnShowWindowToQueue(WindowID.WindowID_OfflineView, new ShowWindowData { contextData = offline });
			GameUIUtils.OnShowWindowToQueue(WindowID.WindowID_OptionsView);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_OfflineView));
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_OptionsView));
			GameUIUtils.OnCloseWindow(WindowID.WindowID_OptionsView);
		}
	}
}
