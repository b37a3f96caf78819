/*
 * Drives the first businesses through the main view's rows and checks the money they cost and
 * earn. A row's buttons take money through the money manager. The asserts read both the manager's
 * balance as a three-decimal string and the labels the row and top bar show. The costs traced here
 * start at 4.28 for business 1 and 60 for unlocking business 2. The last test restarts the game to
 * check that the counts and balance are read back.
 */
using Jalsarix;
using Logic.BigNumber;
using Player;
using Xunit;

namespace Game.Tests
{
	public class EconomyTests
	{
		private static MoneyDataManager Money => Singleton<InstanceManager>.Instance.MoneyManager;

		private static RuntimeProductData Product(string id) => Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID(id);

		private static void Give(double amount) => Money.AddUserMoney(new BigNumber().SetNumber(amount));

		[Fact]
		public void TappingABusinessRunsOneCycleAndPaysItsRevenue()
		{
			TestGame game = TestGame.StartToMainView();
			// Nothing is paid at the tap. The revenue of 1 comes when the one-second cycle ends,
			// and with no manager no second cycle starts, so the balance stays 1.
			game.Click(TestGame.Rows + "1/_BuyOneBtn", 0.5f);
			Assert.True(Money.currentUserMoney.isZero());
			game.Wait(1f);
			Assert.Equal("1", Money.currentUserMoney.Get3DecimalsNum());
			game.Wait(2f);
			Assert.Equal("1", Money.currentUserMoney.Get3DecimalsNum());
			Assert.Equal("1", TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label"));
		}

		[Fact]
		public void BuyingOneMoreTakesItsCostAndRaisesTheCountAndTheNextCost()
		{
			TestGame game = TestGame.StartToMainView();
			Give(10);
			game.Wait(0.5f);
			// Business 1 starts with one owned. After the buy, 10 - 4.28 = 5.72, and the next unit
			// costs 4.58.
			Assert.Equal("4.28", TestGame.Label(TestGame.Rows + "1/_ItemCost"));
			game.Click(TestGame.Rows + "1/_BuyCostBtn", 0.5f);
			Assert.Equal("2", TestGame.Label(TestGame.Rows + "1/_ItemCount"));
			Assert.Equal("5.72", Money.currentUserMoney.Get3DecimalsNum());
			Assert.Equal("4.58", TestGame.Label(TestGame.Rows + "1/_ItemCost"));

			game.Click(TestGame.Rows + "1/_BuyCostBtn", 0.5f);
			// 5.72 - 4.58 = 1.14, which is below the next cost.
			Assert.Equal("1.14", Money.currentUserMoney.Get3DecimalsNum());
			// Too little money: the buy does nothing.
			game.Click(TestGame.Rows + "1/_BuyCostBtn", 0.5f);
			Assert.Equal("3", TestGame.Label(TestGame.Rows + "1/_ItemCount"));
			Assert.Equal("1.14", Money.currentUserMoney.Get3DecimalsNum());
		}

		[Fact]
		public void APurchaseAtExactlyTheBalanceIsPaidFor()
		{
			TestGame game = TestGame.StartToMainView();
			// Exactly the 60 that the unlock of business 2 costs, so a check that needed more than
			// the cost would leave it locked.
			Give(60);
			game.Wait(0.5f);
			game.Click(TestGame.Rows + "2/_LockBtn", 0.5f);
			Assert.True(Money.currentUserMoney.isZero());
			Assert.False(Product("2").SaveData.locked);
		}

		[Fact]
		public void UnlockingALockedBusinessShowsItsRow()
		{
			TestGame game = TestGame.StartToMainView();
			Assert.Equal("60", TestGame.Label(TestGame.Rows + "2/_LockProductCost"));
			// With no money, the first tap leaves the business locked.
			game.Click(TestGame.Rows + "2/_LockBtn", 0.5f);
			Assert.True(Product("2").SaveData.locked);
			Give(100);
			game.Wait(0.5f);
			game.Click(TestGame.Rows + "2/_LockBtn", 0.5f);
			// 100 - 60 = 40, and the unlocked business starts with a count of one.
			Assert.Equal("40", Money.currentUserMoney.Get3DecimalsNum());
			Assert.False(TestGame.Shows(TestGame.Rows + "2/_LockBtn"));
			Assert.Equal("1", TestGame.Label(TestGame.Rows + "2/_ItemCount"));
		}

		[Fact]
		public void TheBuyRateToggleChangesTheCostAndCountShown()
		{
			TestGame game = TestGame.StartToMainView();
			Give(100);
			game.Wait(0.5f);
			string toggle = TestGame.Main + "MainTopView/Expand_Btn";
			// Each tap steps the rate through x1, x10, x100, max and back to x1. With 100 money,
			// the x10 price of business 1 is 59.134.
			game.Click(toggle, 0.5f);
			Assert.Equal("x10", TestGame.Label(TestGame.Rows + "1/_ExpandNum"));
			Assert.Equal("59.134", TestGame.Label(TestGame.Rows + "1/_ItemCost"));
			game.Click(toggle, 0.5f);
			Assert.Equal("x100", TestGame.Label(TestGame.Rows + "1/_ExpandNum"));
			game.Click(toggle, 0.5f);
			// Max: as many as the money pays for.
			Assert.Equal("x14", TestGame.Label(TestGame.Rows + "1/_ExpandNum"));
			game.Click(TestGame.Rows + "1/_BuyCostBtn", 0.5f);
			// One owned plus the 14 that max bought gives 15.
			Assert.Equal("15", TestGame.Label(TestGame.Rows + "1/_ItemCount"));
			game.Click(toggle, 0.5f);
			Assert.Equal("x1", TestGame.Label(TestGame.Rows + "1/_ExpandNum"));
		}

		[Fact]
		public void AMilestoneFillsTheBarAndSpeedsTheBusinessUp()
		{
			TestGame game = TestGame.StartToMainView();
			Give(1000);
			game.Wait(0.5f);
			Assert.Equal(1d, Product("1").NeedTime, 3);
			// Eight buys take the count to 9, and the bar is then 0.9 full. The ninth buy's count
			// of 10 halves the cycle time from 1 to 0.5 s and empties the bar.
			for (int i = 0; i < 8; i++)
				game.Click(TestGame.Rows + "1/_BuyCostBtn", 0.1f);
			game.Wait(0.5f);
			Assert.Equal(0.9f, GameHost.Find(TestGame.Rows + "1/_BreakProgressSprite").GetComponent<UISprite>().fillAmount, 3);
			game.Click(TestGame.Rows + "1/_BuyCostBtn", 0.5f);
			Assert.Equal(0.5d, Product("1").NeedTime, 3);
			Assert.Equal(0f, GameHost.Find(TestGame.Rows + "1/_BreakProgressSprite").GetComponent<UISprite>().fillAmount, 3);
		}

		[Fact]
		public void AtTheLastMilestoneTheBarIsFull()
		{
			TestGame game = TestGame.StartToMainView();
			Give(1e12);
			game.Wait(0.5f);
			string toggle = TestGame.Main + "MainTopView/Expand_Btn";
			// At x10 the first nine buys make 1 + 90 = 91. Three more taps pass x100 and max to
			// come back to x1, and nine single buys reach 100, where the bar stays full.
			game.Click(toggle);
			for (int i = 0; i < 9; i++)
				game.Click(TestGame.Rows + "1/_BuyCostBtn");
			game.Click(toggle);
			game.Click(toggle);
			game.Click(toggle);
			for (int i = 0; i < 9; i++)
				game.Click(TestGame.Rows + "1/_BuyCostBtn");
			game.Wait(0.5f);
			Assert.Equal(100, Product("1").SaveData.total_number);
			Assert.Equal(1f, GameHost.Find(TestGame.Rows + "1/_BreakProgressSprite").GetComponent<UISprite>().fillAmount);
		}

		[Fact]
		public void BigAmountsShowWithTheirSuffix()
		{
			TestGame game = TestGame.StartToMainView();
			Give(1.5e6);
			// The label is polled because it may not show the new balance at once.
			game.StepUntil(() => TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label") == "1.5 million", 10f);
			Assert.Equal("1.244 million", TestGame.Label(TestGame.Rows + "6/_LockProductCost"));
		}

		[Fact]
		public void BusinessesCountsAndMoneyAreReadBackAfterAQuit()
		{
			TestGame game = TestGame.StartToMainView();
			Give(100);
			game.Wait(0.5f);
			game.Click(TestGame.Rows + "1/_BuyCostBtn", 0.2f);
			game.Click(TestGame.Rows + "2/_LockBtn", 0.5f);
			// Kept as text to compare with the balance read back after the restart.
			string money = Money.currentUserMoney.Get3DecimalsNum();

			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(0.5f);
			// Business 1 was bought up to 2, business 2 unlocked to 1, and business 3 never
			// touched, so it must come back locked.
			Assert.Equal("2", TestGame.Label(TestGame.Rows + "1/_ItemCount"));
			Assert.Equal("1", TestGame.Label(TestGame.Rows + "2/_ItemCount"));
			Assert.True(Product("3").SaveData.locked);
			Assert.Equal(money, Money.currentUserMoney.Get3DecimalsNum());
		}
	}
}
