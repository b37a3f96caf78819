/*
 * Drives the milestone list and the single-business milestone window with TestGame clicks, then
 * reads their labels to check current counts, next targets, rewards and the overall progress out
 * of 43. Each test starts a fresh game at the main view. Some tests buy with added money before
 * opening the list. Others write SaveData.total_number directly, and the window builds its rows
 * from those counts when it opens.
 */
using Jalsarix;
using Logic.BigNumber;
using Player;
using Xunit;

namespace Game.Tests
{
	public class MilestonesTests
	{
		/// <summary>
		/// List, Rows and Single end in '/' so child names can be appended to them; where a test
		/// needs the object itself, it trims that last slash.
		/// </summary>
		private const string List = TestGame.PopUps + "UnlocksView/";
		private const string Rows = List + "UnlockTable/";
		private const string Single = TestGame.PopUps + "UnlocksSingleView/";

		private static ProductManager Products => Singleton<InstanceManager>.Instance.ProductManager;

		/// <summary>
		/// Clicks the quest item in the main view's activity column and waits half a second for the
		/// list window to open.
		/// </summary>
		private static void OpenFromQuestItem(TestGame game) => game.Click(TestGame.Main + "Activity/_Grid/06_Quest", 0.5f);

		[Fact]
		public void TheListOpensFromTheQuestItemAndTheMenuWithTheAllBusinessesRowFirst()
		{
			TestGame game = TestGame.StartToMainView();
			OpenFromQuestItem(game);
			Assert.Equal("0/43", TestGame.Label(List + "UnlockProgress"));
			// The all-businesses row, named 99, must be the table's first child, ahead of business
			// 1.
			Assert.Equal("99", GameHost.Find(Rows.TrimEnd('/')).transform.GetChild(0).name);
			Assert.Equal("所有产业", TestGame.Label(Rows + "99/ItemName"));
			Assert.Equal("柠檬汁", TestGame.Label(Rows + "1/ItemName"));
			Assert.Equal("1", TestGame.Label(Rows + "1/CurNumberLabel"));
			Assert.Equal("10", TestGame.Label(Rows + "1/NeedRow/NeedNumberLabel"));
			Assert.Equal("速度 x2", TestGame.Label(Rows + "1/BonusRow/ItemProfit"));
			// With one lemon juice against a target of 10, the row is not yet marked cleared.
			Assert.False(TestGame.Shows(Rows + "1/ExpendClear"));

			game.Click(List + "CloseButton", 0.5f);
			Assert.False(TestGame.Shows(List));
			// The menu's fifth grid entry opens the same list, which still reads 0/43.
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 0.5f);
			game.Click(TestGame.PopUps + "BottomMenuView/Grid/4", 0.5f);
			Assert.Equal("0/43", TestGame.Label(List + "UnlockProgress"));
		}

		[Fact]
		public void OneBusinessShowsEachMilestoneAndDescribesTheSelectedOne()
		{
			TestGame game = TestGame.StartToMainView();
			OpenFromQuestItem(game);
			// Row 2's view button opens that business's single view, whose table holds four
			// milestones indexed 0 to 3.
			game.Click(Rows + "2/ViewBtn", 0.5f);
			Assert.Equal("养鸡场", TestGame.Label(Single + "UnlocTitile"));
			Assert.Equal("0/4", TestGame.Label(Single + "UnlockProgress"));
			Assert.Equal("25", TestGame.Label(Single + "UnlockTable/1/ItemNum"));
			Assert.Equal("收益 x3", TestGame.Label(Single + "UnlockTable/2/SpeedNum"));
			Assert.True(TestGame.Shows(Single + "UnlockTable/0/LockIcon"));
			Assert.False(TestGame.Shows(Single + "UnlockTable/0/HookIcon"));
			Assert.Equal("养鸡场的速度 x2", TestGame.Label(Single + "UnlockDes"));

			// The 100 milestone of the poultry farm raises the lemon juice's profit.
			game.Click(Single + "UnlockTable/3", 0.2f);
			Assert.Equal("100 养鸡场", TestGame.Label(Single + "UnlockName"));
			Assert.Equal("柠檬汁的收益 x3", TestGame.Label(Single + "UnlockDes"));
			// After the click, the selected entry is expected to hold an UnlockFrame object.
			Assert.NotNull(GameHost.Find(Single + "UnlockTable/3/UnlockFrame"));
		}

		[Fact]
		public void TenLemonJuiceReachTheFirstMilestoneAndTheRowShowsTheNext()
		{
			TestGame game = TestGame.StartToMainView();
			// The game starts with one lemon juice, so nine buys make 10, the first target; the
			// added 1000 pays for them.
			Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(new BigNumber().SetNumber(1000));
			game.Wait(0.5f);
			for (int i = 0; i < 9; i++)
				game.Click(TestGame.Rows + "1/_BuyCostBtn", 0.1f);
			OpenFromQuestItem(game);
			// Reaching 10 clears one milestone of the 43, and the row moves on to 10 against the
			// next target of 25.
			Assert.Equal("1/43", TestGame.Label(List + "UnlockProgress"));
			Assert.Equal("10", TestGame.Label(Rows + "1/CurNumberLabel"));
			Assert.Equal("25", TestGame.Label(Rows + "1/NeedRow/NeedNumberLabel"));

			game.Click(Rows + "1/ViewBtn", 0.5f);
			Assert.Equal("1/4", TestGame.Label(Single + "UnlockProgress"));
			Assert.True(TestGame.Shows(Single + "UnlockTable/0/HookIcon"));
			Assert.False(TestGame.Shows(Single + "UnlockTable/0/LockIcon"));
			Assert.True(TestGame.Shows(Single + "UnlockTable/1/LockIcon"));
		}

		[Fact]
		public void PastItsLastMilestoneARowHidesTheNextAndTheRewardAndShowsItCleared()
		{
			TestGame game = TestGame.StartToMainView();
			// Setting the count straight to 100 passes all four lemon juice milestones without
			// buying, so the list opens with the row cleared and 4/43.
			Products.GetRuntimeProductDataByID("1").SaveData.total_number = 100;
			OpenFromQuestItem(game);
			Assert.Equal("100", TestGame.Label(Rows + "1/CurNumberLabel"));
			Assert.False(TestGame.Shows(Rows + "1/NeedRow"));
			Assert.False(TestGame.Shows(Rows + "1/BonusRow"));
			Assert.True(TestGame.Shows(Rows + "1/ExpendClear"));
			Assert.True(TestGame.Shows(Rows + "1/ItemName"));
			Assert.Equal("4/43", TestGame.Label(List + "UnlockProgress"));
		}

		[Fact]
		public void TheAllBusinessesRowCountsAMilestoneOnlyWhenEveryBusinessHasIt()
		{
			TestGame game = TestGame.StartToMainView();
			// Every business gets 25, then business 6 drops to 12, so the all-businesses row shows
			// the lowest count, 12, against its target of 25.
			foreach (RuntimeProductData data in Products.ProductDatas)
				data.SaveData.total_number = 25;
			Products.GetRuntimeProductDataByID("6").SaveData.total_number = 12;
			OpenFromQuestItem(game);
			Assert.Equal("12", TestGame.Label(Rows + "99/CurNumberLabel"));
			Assert.Equal("25", TestGame.Label(Rows + "99/NeedRow/NeedNumberLabel"));
			// Nine businesses with two each, the sixth with one, and the first of all businesses.
			Assert.Equal("20/43", TestGame.Label(List + "UnlockProgress"));
		}
	}
}
