/*
 * Exercises the upgrade window: its cash and angel tabs, its buy-all button and its diamond boost
 * item. The helpers wrap the managers held by InstanceManager. GiveMoney and GiveAngels add
 * amounts as BigNumber, and Listed returns the names of a table's children in display order.
 * Revenue and CycleTime read a business row's labels, which the tests check after closing the
 * window. Start ends guide 102 and waits half a second. Open reaches the window through the bottom
 * menu.
 */
using System.Linq;
using Jalsarix;
using Logic.BigNumber;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UpgradeTests
	{
		private const string View = TestGame.PopUps + "ProuctUpgradeView/";
		private const string Cash = View + "_UpgradeListView/Scroll View/Table/";
		private const string Angel = View + "_AngelUpgradeListView/Scroll View/Table/";
		private const string BuyAll = View + "BuyAllRoot/BuyAllUpgradeBtn";
		private const string Reminder = TestGame.PopUps + "AngelCostRemindDialog/WindowAnima/";
		private const string DiamondReminder = TestGame.PopUps + "GoldCostRemindDialog/WindowAnima/";

		private static InstanceManager Instances => Singleton<InstanceManager>.Instance;

		private static BigNumber Money => Instances.MoneyManager.currentUserMoney;

		private static BigNumber Angels => Instances.AngelManager.TotalClaimedAngel;

		/// <summary>
		/// Both sides go through Get3DecimalsNum, so this compares those rounded values;
		/// ExactEquals is used below where the exact money amount matters.
		/// </summary>
		private static bool AngelsAre(double count) => Angels.Get3DecimalsNum() == new BigNumber().SetNumber(count).Get3DecimalsNum();

		private static void GiveMoney(double amount) => Instances.MoneyManager.AddUserMoney(new BigNumber().SetNumber(amount));

		private static void GiveAngels(double amount) => Instances.AngelManager.AddClaimedAngelNumber(new BigNumber().SetNumber(amount), true, false);

		/// <summary>
		/// TrimEnd drops the trailing slash of the table path constants, so Find returns the table
		/// itself.
		/// </summary>
		private static string[] Listed(string table) => GameHost.Find(table.TrimEnd('/')).transform.Cast<Transform>().Select(item => item.name).ToArray();

		private static string Sprite(string path) => GameHost.Find(path).GetComponent<UISprite>().spriteName;

		private static string Revenue(string row) => TestGame.Label(TestGame.Rows + row + "/_ItemRevenue");

		private static string CycleTime(string row) => TestGame.Label(TestGame.Rows + row + "/_LeftTime");

		/// <summary>A new game, its first guide done.</summary>
		private static TestGame Start()
		{
			TestGame game = TestGame.StartToMainView();
			Singleton<GuideManager>.Instance.OnGuideEnd(102);
			game.Wait(0.5f);
			return game;
		}

		private static void Open(TestGame game)
		{
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			// Grid item 2 of the bottom menu is the one that opens ProuctUpgradeView.
			game.Click(TestGame.PopUps + "BottomMenuView/Grid/2", 1f);
		}

		[Fact]
		public void TheCashTabListsTheUpgradesWithPricesDimWhereTheyCannotBePaidAndTheTabsSwitch()
		{
			TestGame game = Start();
			GiveMoney(300000);
			Open(game);
			// The list follows table order, not id order: upgrade 9 sits between 6 and 7.
			Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "9", "7", "8", "10", "11", "12" }, Listed(Cash));
			Assert.Equal("250,000", TestGame.Label(Cash + "1/_Price"));
			Assert.Equal("Lemon Juice profit x3", TestGame.Label(Cash + "1/_Description"));
			// With 300,000 money, upgrade 1 at 250,000 is payable and shows Manager_Button.
			// Upgrade 2 costs 500,000 (see the buy-all test), so it cannot be paid and shows the
			// dim Manager_Button2.
			Assert.Equal("Manager_Button", Sprite(Cash + "1/_BuyBtn"));
			Assert.Equal("Manager_Button2", Sprite(Cash + "2/_BuyBtn"));
			// Leaderboard_Btn1 marks the selected tab and Leaderboard_Btn2 the other one.
			Assert.Equal("Leaderboard_Btn1", Sprite(View + "_UpgradeTab"));

			game.Click(View + "_AngelUpgradeTab", 1.5f);
			Assert.Equal("Leaderboard_Btn1", Sprite(View + "_AngelUpgradeTab"));
			Assert.Equal("Leaderboard_Btn2", Sprite(View + "_UpgradeTab"));
			Assert.Equal(new[] { "101", "102", "103", "104", "105" }, Listed(Angel));
			Assert.Equal("10,000", TestGame.Label(Angel + "102/_Price"));
			// With no angels, even the cheapest angel upgrade shows dim.
			Assert.Equal("Manager_Button2", Sprite(Angel + "101/_BuyBtn"));

			game.Click(View + "_UpgradeTab", 1.5f);
			Assert.Equal("Leaderboard_Btn1", Sprite(View + "_UpgradeTab"));
			Assert.Equal(12, Listed(Cash).Length);
		}

		[Fact]
		public void BuyingACashUpgradeSpendsItsPriceDropsItFromTheListAndTriplesItsRowAlsoAfterARestart()
		{
			TestGame game = Start();
			GiveMoney(300000);
			Assert.Equal("1", Revenue("1"));
			Open(game);
			game.Click(Cash + "1/_BuyBtn", 0.5f);
			// 300,000 − 250,000 = 50,000 left.
			Assert.True(Money.ExactEquals(new BigNumber().SetNumber(50000)), "the price is paid");
			Assert.Equal("2", Listed(Cash)[0]);
			game.Click(View + "_CloseBtn", 1f);
			// Upgrade 1 is "Lemon Juice profit x3", so row 1's revenue goes from 1 to 3.
			Assert.Equal("3", Revenue("1"));

			game = game.Restart();
			// After the restart the test waits for the main top view, then a further second before
			// reading the rows.
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(1f);
			Assert.Equal("3", Revenue("1"));
			Open(game);
			Assert.DoesNotContain("1", Listed(Cash));
		}

		[Fact]
		public void AnUpgradeOfAllBusinessesChangesEveryRowAndItsSpeedUpgradeHalvesTheCycle()
		{
			TestGame game = Start();
			Instances.ProductManager.BuyProduct("6", 1);
			// The money is enough for both upgrades 7 and 8.
			GiveMoney(1.5e9);
			game.Wait(0.5f);
			Assert.Equal("00:01:36", CycleTime("6"));
			Assert.Equal("622.08 thousand", Revenue("6"));
			Open(game);
			// Upgrade 7 triples every row (row 1: 1 → 3; row 6: 622.08 thousand → 1.866 million),
			// and upgrade 8 halves row 6's cycle from 1:36 to 0:48.
			game.Click(Cash + "7/_BuyBtn", 0.5f);
			game.Click(Cash + "8/_BuyBtn", 0.5f);
			game.Click(View + "_CloseBtn", 1f);
			Assert.Equal("3", Revenue("1"));
			Assert.Equal("1.866 million", Revenue("6"));
			Assert.Equal("00:00:48", CycleTime("6"));
		}

		private static void OpenAngelTab(TestGame game)
		{
			Open(game);
			game.Click(View + "_AngelUpgradeTab", 1.5f);
		}

		[Fact]
		public void AnAngelUpgradeOfAQuarterOrMoreOfTheAngelsAsksFirstCancelSpendsNothingAndConfirmBuys()
		{
			TestGame game = Start();
			GiveAngels(19000);
			OpenAngelTab(game);
			game.Click(Angel + "102/_BuyBtn", 1f);
			// Upgrade 102 costs 10,000, and 10,000 / 19,000 ≈ 52.6%, shown rounded to 53 in the
			// dialog text.
			Assert.Equal("即你天使投资人的53%，确定吗？", TestGame.Label(Reminder + "inner/content_3"));
			Assert.True(AngelsAre(19000), "nothing spent before the answer");
			game.Click(Reminder + "CancelBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelCostRemindDialog));
			Assert.True(AngelsAre(19000), "cancel spends nothing");
			Assert.Contains("102", Listed(Angel));

			game.Click(Angel + "102/_BuyBtn", 1f);
			game.Click(Reminder + "ConfirmBtn", 1f);
			// 19,000 − 10,000 = 9,000 left.
			Assert.True(AngelsAre(9000), "confirm pays the price");
			Assert.Equal(new[] { "101", "103", "104", "105" }, Listed(Angel));
			// The row is read after closing: 3 × (1 + 9,000 × 0.02) = 3 × 181 = 543.
			game.Click(View + "_CloseBtn", 1f);
			// Lemon juice: 1 unit × 3, times the bonus of the 9,000 angels left at 2% each.
			Assert.Equal("543", Revenue("1"));
		}

		[Fact]
		public void TheReminderAsksFromExactlyAQuarterAndNotWithTooFewAngelsToPay()
		{
			TestGame game = Start();
			// Upgrade 101 costs 1,000, so 999 cannot pay, and no reminder opens when the player
			// cannot pay.
			GiveAngels(999);
			OpenAngelTab(game);
			game.Click(Angel + "101/_BuyBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelCostRemindDialog));
			Assert.True(AngelsAre(999), "too few angels, nothing spent");

			GiveAngels(3001);
			// 999 + 3,001 = 4,000 angels; the 1,000 price is exactly a quarter, and that boundary
			// still asks.
			game.Click(Angel + "101/_BuyBtn", 1f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelCostRemindDialog), "1,000 is a quarter of 4,000");
			game.Click(Reminder + "CancelBtn", 1f);

			GiveAngels(1);
			// With 4,001 angels the price is under a quarter, so the upgrade is bought at once,
			// leaving 3,001.
			game.Click(Angel + "101/_BuyBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelCostRemindDialog));
			Assert.True(AngelsAre(3001), "under a quarter it is bought at once");
			Assert.DoesNotContain("101", Listed(Angel));
		}

		[Fact]
		public void AngelUpgradesGiveUnitsSpeedAndAngelBonus()
		{
			TestGame game = Start();
			Instances.ProductManager.BuyProduct("6", 1);
			// 1e8 angels puts every price far under a quarter, so none of the three purchases
			// asks.
			GiveAngels(1e8);
			OpenAngelTab(game);
			game.Click(Angel + "101/_BuyBtn", 0.5f);
			game.Click(Angel + "104/_BuyBtn", 0.5f);
			game.Click(Angel + "105/_BuyBtn", 0.5f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelCostRemindDialog));
			game.Click(View + "_CloseBtn", 1f);
			// Together the three upgrades give row 1 ten more units (1 → 11), halve row 6's cycle
			// from 1:36 to 0:48 and set angel_markup to 0.03.
			Assert.Equal("11", TestGame.Label(TestGame.Rows + "1/_ItemCount"));
			Assert.Equal("00:00:48", CycleTime("6"));
			Assert.Equal(0.03, Instances.BonusManager.angel_markup, 6);
		}

		[Fact]
		public void BuyAllShowsOnceItsManagerIsHiredIsDimWithNothingAffordableAndBuysOnlyWhatIsAffordable()
		{
			TestGame game = Start();
			Open(game);
			// Buy-all stays hidden until AllUpgradeEnable is set and the upgrade state is
			// refreshed.
			Assert.False(TestGame.Shows(BuyAll));
			game.Click(View + "_CloseBtn", 1f);

			Singleton<LevelDataManager>.Instance.AllUpgradeEnable = true;
			// The refresh comes after setting the flag, so the window opened next shows the
			// button.
			Instances.ProductUpgradeManager.RefreshAllUpgradeState();
			Open(game);
			Assert.True(TestGame.Shows(BuyAll));
			Assert.Equal("Manager_Button2", Sprite(BuyAll));
			GiveMoney(1000000);
			game.Wait(0.2f);
			Assert.Equal("Manager_Button", Sprite(BuyAll));
			game.Click(BuyAll, 0.5f);
			// 1,000,000 − 250,000 (upgrade 1) − 500,000 (upgrade 2) = 250,000, which pays none of
			// the remaining upgrades, so the button dims again.
			Assert.True(Money.ExactEquals(new BigNumber().SetNumber(250000)), "the first two paid, the third too dear");
			Assert.Equal(new[] { "3", "4", "5", "6", "9", "7", "8", "10", "11", "12" }, Listed(Cash));
			Assert.Equal("Manager_Button2", Sprite(BuyAll));

			GiveAngels(12000);
			game.Click(View + "_AngelUpgradeTab", 1.5f);
			Assert.Equal("Manager_Button", Sprite(BuyAll));
			game.Click(BuyAll, 0.5f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelCostRemindDialog));
			// 12,000 − 1,000 (101) − 10,000 (102) = 1,000. Buy-all never opens the quarter
			// reminder, even though 10,000 is well over a quarter of the 11,000 left after 101.
			Assert.True(AngelsAre(1000), "101 and 102 paid in angels");
			Assert.Equal(new[] { "103", "104", "105" }, Listed(Angel));
			Assert.Equal("Manager_Button2", Sprite(BuyAll));
		}

		/// <summary>Pins the group: with "A" this window offers the third boost, with "C" the first above the highest bought.</summary>
		private static void Group(string group)
		{
			CommonDataManager.Instance.LocalUserGroup = group;
			CommonDataManager.Instance.CanApplyNumericalCategoryForNewUser = true;
		}

		[Fact]
		public void ABoostBoughtHereAsksThenSpendsTheDiamondsAndRaisesIncomeAndWithTooFewNothingIsSpent()
		{
			TestGame game = Start();
			Group("A");
			MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("test", 500);
			Open(game);
			// Group A offers the 400-diamond boost here, which the 500 diamonds just added can
			// pay.
			Assert.Equal("400", TestGame.Label(View + "ShopItem/_ShopItemPrice"));
			Assert.Equal("所有收益永久x5", TestGame.Label(View + "ShopItem/_ShopItemDesc"));
			game.Click(View + "ShopItem/_ShopBuyBtn", 0.5f);
			// Nothing is spent until the reminder is confirmed; confirming takes the balance from
			// 500 to 100.
			Assert.Equal(500, MonoSingleton<CurrencyManager>.Instance.DiamondCount);
			game.Click(DiamondReminder + "ConfirmBtn", 1f);
			Assert.Equal(100, MonoSingleton<CurrencyManager>.Instance.DiamondCount);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_IncomeBoostSuccView));
			// After the boost, MaxIncomeBoostBuyNum is 5 and row 1's revenue goes from 1 to 5.
			Assert.Equal(5, Singleton<LevelDataManager>.Instance.MaxIncomeBoostBuyNum);
			game.Wait(3f);
			game.Click(View + "_CloseBtn", 1f);
			Assert.Equal("5", Revenue("1"));

			Open(game);
			// Only 100 diamonds remain, which is under the 400 price, so no reminder opens and
			// neither the diamonds nor the revenue change.
			game.Click(View + "ShopItem/_ShopBuyBtn", 0.5f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_GoldCostRemindDialog));
			// The shop opens instead when the server has handed out its diamond packs.
			Assert.Equal(Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems != null, GameUIUtils.IsShowWindow(WindowID.WindowID_ShopView));
			Assert.Equal(100, MonoSingleton<CurrencyManager>.Instance.DiamondCount);
			Assert.Equal("5", Revenue("1"));
		}

		[Fact]
		public void ACheaperBoostAfterADearerOneKeepsTheHighestSoTheLastBoostStaysOpenAndIsOffered()
		{
			TestGame game = Start();
			Group("C");
			// 250 diamonds covers the three purchases below exactly: 50 + 150 + 50, leaving 0.
			MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("test", 250);
			string display = TestGame.Main + "MainTopView/_InomeBoostRoot/IncomeBoostDisplay";
			string boosts = TestGame.PopUps + "IncomeBoostView/_Grid";
			// Opens the boost list from the top display, buys its first item, confirms the diamond
			// reminder and closes the list.
			void BuyFirstBoost()
			{
				game.Click(display, 0.5f);
				game.Click(boosts + "/IncomeBoostItem/_BuyButton", 0.5f);
				game.Click(DiamondReminder + "ConfirmBtn", 3f);
				game.Click(TestGame.PopUps + "IncomeBoostView/_CloseBtn", 1f);
			}
			BuyFirstBoost();
			Open(game);
			// With group C and the first boost already bought, this window offers the next one up,
			// at 150.
			Assert.Equal("150", TestGame.Label(View + "ShopItem/_ShopItemPrice"));
			game.Click(View + "ShopItem/_ShopBuyBtn", 0.5f);
			game.Click(DiamondReminder + "ConfirmBtn", 3f);
			game.Click(View + "_CloseBtn", 1f);
			BuyFirstBoost();
			Assert.Equal(0, MonoSingleton<CurrencyManager>.Instance.DiamondCount);
			// Buying the cheaper first boost again leaves MaxIncomeBoostBuyNum at 3, so the later
			// purchase did not lower the highest.
			Assert.Equal(3, Singleton<LevelDataManager>.Instance.MaxIncomeBoostBuyNum);

			game.Click(display, 0.5f);
			// Every item's buy button is still active, the last boost included.
			Assert.All(GameHost.Find(boosts).transform.Cast<Transform>(), item => Assert.True(item.Find("_BuyButton").gameObject.activeSelf));
			game.Click(TestGame.PopUps + "IncomeBoostView/_CloseBtn", 1f);
			Open(game);
			// Group C again offers the first boost above the highest bought, which is now the 400
			// one.
			Assert.Equal("400", TestGame.Label(View + "ShopItem/_ShopItemPrice"));
		}
	}
}
