/*
 * Drives the free bonus offer, both the activity entry that opens the bonus window and the flying
 * offer that crosses the screen. Tests unlock businesses from 1e13 money and preset the saved
 * bonus state in PlayerPrefs with SetSaved, which re-inits the manager. They then empty the
 * balance so the paid cash can be compared exactly. Claims are counted by daily tasks built with
 * NewTask, which count the claims made while the test holds them.
 */
using Jalsarix;
using Logic.BigNumber;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FreeBonusTests
	{
		private const string Entry = TestGame.Main + "Activity/_Grid/02_FreeBonus";
		private const string ViewRoot = TestGame.PopUps + "FreeBonusView";
		private const string View = ViewRoot + "/";
		private const string Fly = TestGame.PopUps + "FreeBonusAnimView";
		private const string Effects = TestGame.PopUps + "ManyMoneyView";

		private static FreeBonusManager Bonus => MonoSingleton<FreeBonusManager>.Instance;
		private static MoneyDataManager Money => Singleton<InstanceManager>.Instance.MoneyManager;
		private static CurrencyManager Currency => MonoSingleton<CurrencyManager>.Instance;

		/// <summary>A new game past its first guide, with the businesses up to <paramref name="last"/> unlocked.</summary>
		internal static TestGame StartWithBusinesses(int last)
		{
			TestGame game = TestGame.StartToMainView();
			Singleton<GuideManager>.Instance.OnGuideEnd(102);
			game.Wait(0.1f);
			Money.AddUserMoney(new BigNumber().SetNumber(1e13));
			for (int row = 2; row <= last; row++)
				Unlock(game, row);
			return game;
		}

		/// <summary>Unlocks a business and closes the map star it may bring.</summary>
		internal static void Unlock(TestGame game, int row)
		{
			game.Click(TestGame.Rows + row + "/_LockBtn", 0.5f);
			if (TestGame.Shows(TestGame.PopUps + "TaskRewardView"))
				game.Click(TestGame.PopUps + "TaskRewardView/_MaskObj", 1f);
		}

		/// <summary>The saved free bonus state, as a former run left it.</summary>
		private static void SetSaved(int currentIndex, long lastShowTime)
		{
			// The state is an index into the offer sequence, the UTC second the last offer showed
			// and a watched flag. Init reads it back.
			PlayerPrefs.SetString("FreeBonusSaveModel", "{\"currentIndex\":" + currentIndex + ",\"lastShowTime\":" + lastShowTime + ",\"hasWatch\":false}");
			Bonus.Init();
		}

		/// <summary>
		/// Subtracts the whole current balance, leaving zero.
		/// </summary>
		private static void EmptyMoney() => Money.MinusUserMoney((BigNumber)Money.currentUserMoney.Clone());

		/// <summary>A daily task of that type, listening as the task list's would.</summary>
		internal static T NewTask<T>(int type) where T : TaskBase, new()
		{
			T task = new T();
			// A need of 100 keeps the task unfinished through these tests. The des format has one
			// placeholder.
			task.TaskInit(new TaskModel { id = 100 + type, type = type, needNumber = 100, des = "{0}" });
			return task;
		}

		[Fact]
		public void TheEntryAtItsPositionOffersCashThenDiamondsForAVideoAndEachClaimCounts()
		{
			TestGame game = StartWithBusinesses(6);
			// Offer 0 showed just now. With only six businesses the entry stays away, and the
			// seventh business brings it.
			SetSaved(0, TimeUtils.RealCurrentUTCSeconds());
			game.Wait(11f);
			Assert.False(TestGame.Shows(Entry));
			Unlock(game, 7);
			game.StepUntil(() => TestGame.Shows(Entry), 11f);
			EmptyMoney();
			FreeBonusTask task = NewTask<FreeBonusTask>(10);
			// The cash offer pays 30 minutes of earnings at the current rates.
			BigNumber cash = CalculateMoneyUtil.GetEarnedNumberBySeconds(30 * 60d);

			game.Click(Entry, 0.5f);
			Assert.Equal(cash.Get3LengthNum(), TestGame.Label(View + "_RewardLabel"));
			game.Click(View + "_RewardGoodBtn", 0.5f);
			Assert.False(TestGame.Shows(ViewRoot));
			Assert.False(TestGame.Shows(Entry));
			game.StepUntil(() => TestGame.Shows(Effects), 1f);
			game.StepUntil(() => !TestGame.Shows(Effects), 5f);
			Assert.Equal(cash.Get3DecimalsNum(), Money.currentUserMoney.Get3DecimalsNum());
			Assert.Equal(1, task.curProgress);

			int diamonds = Currency.DiamondCount;
			// The next offer in turn is the diamond one, paying 5 diamonds for a video. After it
			// the sequence is back at a cash offer.
			game.StepUntil(() => TestGame.Shows(Entry), 11f);
			game.Click(Entry, 0.5f);
			Assert.Equal("x5", TestGame.Label(View + "_RewardLabel"));
			game.Click(View + "_moneyRewarGoodBtn", 0.5f);
			Assert.Equal(diamonds + 5, Currency.DiamondCount);
			Assert.Equal(2, task.curProgress);
			Assert.Equal("cash", Bonus.FreeBonusViewModel_NormalMode.name);

			// With no money after a restart no business is affordable: the entry waits.
			EmptyMoney();
			GameHost.Quit();
			TestGame.StartToMainView(game.SaveFolder).Wait(1f);
			Assert.False(TestGame.Shows(Entry));
		}

		[Fact]
		public void DiamondsPayFiveTimesTheCashAndTooFewOfferTheShopAndSpendNothing()
		{
			TestGame game = StartWithBusinesses(6);
			SetSaved(0, TimeUtils.RealCurrentUTCSeconds());
			Unlock(game, 7);
			game.StepUntil(() => TestGame.Shows(Entry), 11f);
			EmptyMoney();
			// Nine diamonds is one short: the option costs 10, as the later spend from 10 to 0
			// shows.
			CommonDataManager.Instance.DiamondCurrentCount = 9;
			BigNumber cash = CalculateMoneyUtil.GetEarnedNumberBySeconds(30 * 60d);
			game.Click(Entry, 0.5f);

			game.Click(View + "_GoldRewardBtn", 0.5f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_ShopView));
			Assert.Equal(9, Currency.DiamondCount);
			// Nothing was paid while the shop was up, so the balance stays under the cash amount.
			Assert.True(Money.currentUserMoney < cash);
			Assert.True(TestGame.Shows(ViewRoot));
			game.Click(TestGame.PopUps + "ShopView/_CloseBtn", 1f);

			Currency.AddUserDiamond("test", 1);
			game.Click(View + "_GoldRewardBtn", 0.5f);
			Assert.Equal(0, Currency.DiamondCount);
			Assert.False(TestGame.Shows(ViewRoot));
			game.StepUntil(() => !TestGame.Shows(Effects), 5f);
			// The businesses of the test's money may have earned a little on the way.
			Assert.True(Money.currentUserMoney >= cash * 5 && Money.currentUserMoney < cash * 6);
		}

		[Fact]
		public void TheFlyingOfferEndsItsPathAndGivesTheTurnToTheNextOfferWhichATapOpens()
		{
			TestGame game = StartWithBusinesses(7);
			// With no preset state, the first flying offer shows within 3 s and is a cash offer,
			// marked by the money icon.
			game.StepUntil(() => TestGame.Shows(Fly), 3f);
			long shown = TimeUtils.RealCurrentUTCSeconds();
			Assert.True(TestGame.Shows(Fly + "/_Item/_AdRoot/_Money"));
			Assert.False(TestGame.Shows(Fly + "/_Item/_AdRoot/_Gold"));
			Assert.Equal("cash", Bonus.FreeBonusViewModel_NormalMode.name);
			game.Wait(8f);
			Assert.True(TestGame.Shows(Fly));
			// It is still flying after 8 s and gone within 2 s more. Leaving moves the sequence on
			// to index 1, the diamond offer.
			game.StepUntil(() => !TestGame.Shows(Fly), 2f);
			Assert.Equal("diamond", Bonus.FreeBonusViewModel_NormalMode.name);
			Assert.Contains("\"currentIndex\":1", PlayerPrefs.GetString("FreeBonusSaveModel"));
			// Not again before the interval since it showed.
			game.Wait(3f);
			Assert.False(TestGame.Shows(Fly));

			// Backdating the last showing by 300 s lets the next flying offer show at once. It
			// carries the gold icon, and a tap opens the bonus window on the x5 reward.
			SetSaved(1, shown - 300);
			game.StepUntil(() => TestGame.Shows(Fly), 2f);
			Assert.True(TestGame.Shows(Fly + "/_Item/_AdRoot/_Gold"));
			game.Click(Fly + "/_Item", 0.5f);
			Assert.False(TestGame.Shows(Fly));
			Assert.Equal("x5", TestGame.Label(View + "_RewardLabel"));
		}

		[Fact]
		public void ADirectOfferPaysOnATapAndCountsThenTheNextShowingOffersTheNextOne()
		{
			TestGame game = StartWithBusinesses(6);
			// Index 2 is a direct offer, and a last showing at second 0 lies far back. It
			// therefore flies as soon as business 7 is unlocked, and it has no ad icon.
			SetSaved(2, 0);
			GetBounsTimesTask task = NewTask<GetBounsTimesTask>(13);
			Unlock(game, 7);
			EmptyMoney();
			// A direct offer pays 10 minutes of earnings, not 30.
			BigNumber cash = CalculateMoneyUtil.GetEarnedNumberBySeconds(10 * 60d);
			game.StepUntil(() => TestGame.Shows(Fly), 3f);
			Assert.False(TestGame.Shows(Fly + "/_Item/_AdRoot"));

			game.Click(Fly + "/_Item", 0.2f);
			Assert.False(TestGame.Shows(Fly));
			Assert.False(TestGame.Shows(ViewRoot));
			// The tap pays at once with no bonus window. The flying label shows the amount after a
			// plus and two spaces.
			Assert.Equal("+  " + cash.Get3DecimalsNum(), TestGame.Label(TestGame.PopUps + "FlyMoneyNumView/Content/NumLabel"));
			game.StepUntil(() => !TestGame.Shows(Effects), 5f);
			Assert.Equal(cash.Get3DecimalsNum(), Money.currentUserMoney.Get3DecimalsNum());
			Assert.Equal(1, task.curProgress);

			// The cash reached the first map level: its star reward is closed.
			game.StepUntil(() => GameUIUtils.IsShowWindow(WindowID.WindowID_TaskRewardView), 2f);
			GameUIUtils.OnCloseWindow(WindowID.WindowID_TaskRewardView);
			game.Wait(1.5f);
			// Once the reward window is closed the next showing is due, and the saved index has
			// moved on to 3, a non-direct offer.
			Assert.False(Bonus.FreeBonusViewModel_NormalMode.direct);
			Assert.Contains("\"currentIndex\":3", PlayerPrefs.GetString("FreeBonusSaveModel"));
		}

		[Fact]
		public void TheRemoteConfigSetsTheTimeBetweenTwoFlyingOffers()
		{
			using (new TestServer())
			{
				TestGame game = StartWithBusinesses(6);
				game.StepUntil(() => Singleton<RemoteDataManager>.Instance.FreeBonusConfigFlyStr != null, 30f, TestServer.Pause);
				// The flying offer shows with the last one 250 s back, once the remote config has
				// come.
				SetSaved(0, TimeUtils.RealCurrentUTCSeconds() - 250);
				Unlock(game, 7);
				game.StepUntil(() => TestGame.Shows(Fly), 3f);
			}
		}
	}
}
