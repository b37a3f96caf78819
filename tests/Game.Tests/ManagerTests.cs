/*
 * Exercises the Managers window, reached through the bottom menu's entry 1. Static helpers grant
 * cash or angels, read both balances, and read each hire button's sprite. Each test opens the
 * window, clicks hire buttons or the angel cost dialog, then checks balances, which rows remain
 * and which flags turn on. A hire button shows the Lit sprite when the hire can go through and Dim
 * otherwise, and the tests check that a click does exactly what the sprite shows.
 */
using Jalsarix;
using Logic.BigNumber;
using Player;
using Xunit;

namespace Game.Tests
{
	/// <summary>The Managers window: hiring for cash or angels, the hire button, and hires kept over a restart.
	/// The tutorial's free manager (ManagerGuideItemView inside GuideView) is the guide's and not tested here.</summary>
	public class ManagerTests
	{
		/// <summary>
		/// Rows under Table are named by manager id: "1" is the first business's manager, priced
		/// 1,000 in cash, and "7" is the one priced 100 in angels.
		/// </summary>
		private const string List = TestGame.PopUps + "ManagerView/Scroll View/Table/";
		private const string Dialog = TestGame.PopUps + "AngelCostRemindDialog/WindowAnima/";
		private const string Lit = "Manager_Button";
		private const string Dim = "Manager_Button2";

		private static InstanceManager Instances => Singleton<InstanceManager>.Instance;

		/// <summary>
		/// Text form of the current money, for example "203" after 1,000 is paid out of 1203.
		/// </summary>
		private static string Money => Instances.MoneyManager.currentUserMoney.Get3DecimalsNum();

		private static string Angels => Instances.AngelManager.TotalClaimedAngel.Get3DecimalsNum();

		private static void Give(double amount) => Instances.MoneyManager.AddUserMoney(new BigNumber().SetNumber(amount));

		/// <summary>
		/// Every call here passes the same two flags to AddClaimedAngelNumber.
		/// </summary>
		private static void GiveAngels(double amount) => Instances.AngelManager.AddClaimedAngelNumber(new BigNumber().SetNumber(amount), true, false);

		private static string HireSprite(string id) => GameHost.Find(List + id + "/_HireBtn").GetComponent<UISprite>().spriteName;

		private static void OpenManagers(TestGame game)
		{
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			game.Click(TestGame.PopUps + "BottomMenuView/Grid/1", 1f);
		}

		[Fact]
		public void TheMenuListsEachManagerWithNameAndPriceDimWhenUnaffordableOrItsBusinessLocked()
		{
			TestGame game = TestGame.StartToMainView();
			Give(20000);
			OpenManagers(game);
			Assert.Equal(Instances.CSVModelManager.ManagerViewModels.Count, GameHost.Find(List.TrimEnd('/')).transform.childCount);
			Assert.Equal("柠檬汁经理", TestGame.Label(List + "1/_Name"));
			Assert.Equal("1,000", TestGame.Label(List + "1/_Price"));
			Assert.Equal("一键升级经理", TestGame.Label(List + "7/_Name"));
			Assert.Equal("100", TestGame.Label(List + "7/_Price"));
			// With 20,000 in hand only manager 1 is lit. Manager 2 is dim despite enough cash
			// because its business is locked, and manager 7 is dim because no angels are held.
			Assert.Equal(Lit, HireSprite("1"));
			Assert.Equal(Dim, HireSprite("2"));
			Assert.Equal(Dim, HireSprite("3"));
			Assert.Equal(Dim, HireSprite("7"));
			// The poultry farm is locked: its manager is not hired though the cash is there.
			game.Click(List + "2/_HireBtn", 1f);
			Assert.Equal("20,000", Money);
			Assert.True(TestGame.Shows(List + "2"));
		}

		[Fact]
		public void HiringWithCashTakesThePriceRemovesTheManagerAndItsBusinessRunsByItself()
		{
			TestGame game = TestGame.StartToMainView();
			// 1203 minus the 1,000 price leaves 203.
			Give(1203);
			OpenManagers(game);
			game.Click(List + "1/_HireBtn");
			Assert.Equal("203", Money);
			game.Wait(1f);
			Assert.False(TestGame.Shows(List + "1"));
			// One unit of Lemon Juice earns 1 a second.
			string before = Money;
			game.Wait(3f);
			// The text is parsed as double so that three seconds at 1 a second can be checked as
			// before + 3.
			Assert.Equal(double.Parse(before) + 3, double.Parse(Money));
			Assert.Equal(Money, TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label"));
		}

		[Fact]
		public void WithTheWindowOpenTheHireButtonFollowsTheMoneyAndAClickDoesWhatItShows()
		{
			TestGame game = TestGame.StartToMainView();
			Give(60);
			game.Wait(0.5f);
			// Unlocks business 2, so its manager can be hired once cash arrives.
			game.Click(TestGame.Rows + "2/_LockBtn", 0.5f);
			OpenManagers(game);
			// Too little cash: the button is dim and the click leaves the row in place.
			Assert.Equal(Dim, HireSprite("1"));
			game.Click(List + "1/_HireBtn", 1f);
			Assert.True(TestGame.Shows(List + "1"));

			// Past a second, so the menu's red dot has read the managers meanwhile.
			Give(15500);
			game.Wait(1.5f);
			Assert.Equal(Lit, HireSprite("1"));
			Assert.Equal(Lit, HireSprite("2"));
			// Hiring manager 2 leaves 500, which is below manager 1's 1,000, so manager 1 turns
			// dim and its click spends nothing.
			game.Click(List + "2/_HireBtn", 1.5f);
			Assert.Equal("500", Money);
			Assert.False(TestGame.Shows(List + "2"));
			Assert.Equal(Dim, HireSprite("1"));
			game.Click(List + "1/_HireBtn", 1f);
			Assert.Equal("500", Money);
			Assert.True(TestGame.Shows(List + "1"));
		}

		[Fact]
		public void TheAngelPricedManagerUnderAQuarterOfTheAngelsIsBoughtAtOnceAndTurnsOnBuyAll()
		{
			TestGame game = TestGame.StartToMainView();
			// With 401 angels a quarter is 100.25, so the 100-angel price is under a quarter and
			// no reminder opens.
			GiveAngels(401);
			OpenManagers(game);
			Assert.Equal(Lit, HireSprite("7"));
			game.Click(List + "7/_HireBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelCostRemind));
			// 401 minus 100 leaves 301.
			Assert.Equal("301", Angels);
			Assert.False(TestGame.Shows(List + "7"));
			// Manager 7 turns on AllUpgradeEnable in both LevelDataManager and
			// ProductUpgradeManager.
			Assert.True(Singleton<LevelDataManager>.Instance.AllUpgradeEnable);
			Assert.True(Instances.ProductUpgradeManager.AllUpgradeEnable);
		}

		[Fact]
		public void AQuarterOfTheAngelsOrMoreAsksFirstCancelSpendsNothingAndConfirmBuys()
		{
			TestGame game = TestGame.StartToMainView();
			// At exactly 400, the price of 100 is 25%, which counts as a quarter or more and opens
			// the reminder first.
			GiveAngels(400);
			OpenManagers(game);
			game.Click(List + "7/_HireBtn", 1f);
			Assert.Equal("这将花费100", TestGame.Label(Dialog + "inner/content_1"));
			Assert.Equal("即你天使投资人的25%，确定吗？", TestGame.Label(Dialog + "inner/content_3"));
			game.Click(Dialog + "CancelBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelCostRemind));
			Assert.Equal("400", Angels);
			Assert.True(TestGame.Shows(List + "7"));

			game.Click(List + "7/_HireBtn", 1f);
			game.Click(Dialog + "ConfirmBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelCostRemind));
			Assert.Equal("300", Angels);
			Assert.False(TestGame.Shows(List + "7"));
			Assert.True(Instances.ProductUpgradeManager.AllUpgradeEnable);
		}

		[Fact]
		public void TheReminderOpenedForAnAngelUpgradeConfirmsThatUpgrade()
		{
			TestGame game = TestGame.StartToMainView();
			GiveAngels(200);
			object confirmed = null;
			// Captures the first parameter of the next OnAngelUpgradeConfirm notification.
			NotificationManager.Instance.RegisterListener(NotifyTypes.OnAngelUpgradeConfirm, n => confirmed = n.param[0]);
			// Opens the reminder directly with upgrade context: a cost of 50 and the value 5. With
			// 200 angels, 50 is again 25%.
			GameUIUtils.OnShowWindow(WindowID.WindowID_AngelCostRemind, new ShowWindowData
			{
				contextData = WindowContextData_AngelCost.UpgradeCostContextData(new BigNumber().SetNumber(50), 5)
			});
			game.Wait(1f);
			Assert.Equal("即你天使投资人的25%，确定吗？", TestGame.Label(Dialog + "inner/content_3"));
			game.Click(Dialog + "ConfirmBtn", 1f);
			// Confirm sends back the 5 from the context and closes the dialog.
			Assert.Equal(5, confirmed);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelCostRemind));
		}

		[Fact]
		public void WithFewerAngelsThanThePriceNothingIsSpent()
		{
			TestGame game = TestGame.StartToMainView();
			// 99 is below the 100 price: the button is dim, no dialog opens, nothing is spent, and
			// buy-all stays off.
			GiveAngels(99);
			OpenManagers(game);
			Assert.Equal(Dim, HireSprite("7"));
			game.Click(List + "7/_HireBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelCostRemind));
			Assert.Equal("99", Angels);
			Assert.True(TestGame.Shows(List + "7"));
			Assert.False(Instances.ProductUpgradeManager.AllUpgradeEnable);
		}

		[Fact]
		public void AfterARestartAHiredManagerIsNotListedAndStillRunsItsBusiness()
		{
			TestGame game = TestGame.StartToMainView();
			Give(1000);
			OpenManagers(game);
			game.Click(List + "1/_HireBtn", 1f);

			// After a Restart, the hire must still show: manager 1 is not listed, manager 2 still
			// is.
			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(0.5f);
			string before = Money;
			OpenManagers(game);
			Assert.False(TestGame.Shows(List + "1"));
			Assert.True(TestGame.Shows(List + "2"));
			game.Wait(3f);
			// Money changes over three seconds, so business 1 still runs without clicks.
			Assert.NotEqual(before, Money);
		}
	}
}
