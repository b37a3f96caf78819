/*
 * Checks the main view after a fresh start: the top-bar counters, one business row per product,
 * the bottom menu and the two ways it closes, and hide callbacks. It also covers the managers red
 * dot, money, diamonds and version surviving a Restart, the activity column, the buttons that
 * appear with the poultry farm, and the table controllers. Every test begins with
 * TestGame.StartToMainView and reads the scene by path through TestGame and GameHost.
 */
using Jalsarix;
using Logic.BigNumber;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MainScreenTests
	{
		[Fact]
		public void MainSceneOpensTheTopBarTheBusinessRowsAndTheBottomBar()
		{
			TestGame.StartToMainView();
			// A fresh save shows 0 money and 0 diamonds.
			Assert.Equal("0", TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label"));
			Assert.Equal("0", TestGame.Label(TestGame.Main + "MainTopView/Diamond_Num_Label"));
			int rows = Singleton<InstanceManager>.Instance.ProductManager.ProductDatas.Count;
			// TrimEnd drops the trailing slash of the Rows path so that Find returns the container
			// itself; it holds one child per ProductDatas entry.
			Assert.Equal(rows, GameHost.Find(TestGame.Rows.TrimEnd('/')).transform.childCount);
			// Row 1 starts with one unit owned.
			Assert.Equal("1", TestGame.Label(TestGame.Rows + "1/_ItemCount"));
			Assert.True(TestGame.Shows(TestGame.Main + "MainBottomView/_MenuBtn"));
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_MainView));
		}

		[Fact]
		public void TheMenuButtonOpensTheMenuWhichItsCloseButtonAndBackgroundClose()
		{
			TestGame game = TestGame.StartToMainView();
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_BottomMenuView));
			// Entry 1 opens the Managers window; with no money, its red dot is off.
			Assert.True(GameHost.Find(TestGame.PopUps + "BottomMenuView/Grid").transform.childCount >= 4);
			Assert.False(TestGame.Shows(TestGame.PopUps + "BottomMenuView/Grid/1/_RedDot"));
			game.Click(TestGame.PopUps + "BottomMenuView/CloseButton", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_BottomMenuView));

			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			// A click on the background closes the menu just as CloseButton does.
			game.Click(TestGame.PopUps + "BottomMenuView/Background", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_BottomMenuView));
		}

		[Fact]
		public void AWindowHiddenWithAFollowUpRunsItOnceHidden()
		{
			TestGame game = TestGame.StartToMainView();
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			bool followedUp = false;
			// The callback records whether the window is already hidden at the moment it runs, and
			// the test polls that flag for up to 1 second.
			UICenterMasterManager.Instance.HideWindow(WindowID.WindowID_BottomMenuView, () => followedUp = !GameUIUtils.IsShowWindow(WindowID.WindowID_BottomMenuView));
			game.StepUntil(() => followedUp, 1f);
		}

		[Fact]
		public void AnAffordableManagerPutsARedDotOnTheMenu()
		{
			TestGame game = TestGame.StartToMainView();
			// 1e9 money makes a manager affordable. The 1.5-second wait lets the red dot refresh,
			// which happens about once a second, before the menu is opened.
			Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(new BigNumber().SetNumber(1e9));
			game.Wait(1.5f);
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			Assert.True(TestGame.Shows(TestGame.PopUps + "BottomMenuView/Grid/1/_RedDot"));
		}

		[Fact]
		public void MoneyDiamondsAndVersionAreReadBackAfterAQuit()
		{
			TestGame game = TestGame.StartToMainView();
			// Buying one unit starts income, so the money is no longer 0 when the save is taken.
			game.Click(TestGame.Rows + "1/_BuyOneBtn", 1.5f);
			MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("test", 7);
			game.Wait(1f);
			string money = TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label");
			Assert.NotEqual("0", money);

			// Restart reloads the same save; the money label, the 7 added diamonds and the version
			// code must come back.
			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(1f);
			Assert.Equal(money, TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label"));
			Assert.Equal("7", TestGame.Label(TestGame.Main + "MainTopView/Diamond_Num_Label"));
			// VersopnCode holds the saved app version and must equal Application.version.
			Assert.Equal(Application.version, CommonDataManager.Instance.VersopnCode);
		}

		[Fact]
		public void TheActivityColumnShowsWhatItsCheckersAllowAndTakesAParameterlessNotification()
		{
			TestGame game = TestGame.StartToMainView();
			Transform column = GameHost.Find(TestGame.Main + "Activity/_Grid").transform;
			// At start the quest entry is listed and the free bonus entry is not.
			Assert.NotNull(column.Find("06_Quest"));
			Assert.Null(column.Find("02_FreeBonus"));
			// The window-closed message always names its window; the star view also takes it bare.
			MainTopStars stars = GameHost.Find(TestGame.Main + "MainTopView/MainTopStars").GetComponent<MainTopStars>();
			// Calls the private HandleNoti through reflection with a notification that carries a
			// null parameter; the main view must still be showing half a second later.
			typeof(MainTopStars).GetMethod("HandleNoti", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(stars, new object[] { new Notification(NotificationDefine.HAS_UNPLAY_TASKCELEBRATE, null) });
			game.Wait(0.5f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_MainView));
		}

		[Fact]
		public void TheVideoShopAndMapButtonsShowFromThePoultryFarmsUnlockOn()
		{
			string[] buttons = { "_VideoBtn", "_ShopBtn", "_MapBtn" };
			TestGame game = TestGame.StartToMainView();
			// None of the three buttons shows before UnlockPoultryFarm. After it all of them show,
			// and they still do after a Restart.
			Assert.DoesNotContain(buttons, b => TestGame.Shows(TestGame.Main + "MainBottomView/" + b));
			game.UnlockPoultryFarm();
			Assert.All(buttons, b => Assert.True(TestGame.Shows(TestGame.Main + "MainBottomView/" + b)));

			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(0.5f);
			Assert.All(buttons, b => Assert.True(TestGame.Shows(TestGame.Main + "MainBottomView/" + b)));
		}

		[Fact]
		public void TheTableControllersStartAndReset()
		{
			TestGame game = TestGame.StartToMainView();
			// Fetches the pay shortcut controller by its enum key, then calls ResetControllers
			// without checking anything further.
			PayShortcutModelController controller = MonoSingleton<CSVModelControllerCenter>.Instance.GetController<PayShortcutModelController>(CSVModelControllerEnum.PayShortcutModelController);
			Assert.NotNull(controller);
			MonoSingleton<CSVModelControllerCenter>.Instance.ResetControllers();
		}
	}
}
