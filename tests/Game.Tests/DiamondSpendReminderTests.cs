/*
 * Checks the diamond spend reminder. A spend of 20 opens a dialog and waits for the player's
 * answer before taking anything, while a spend of 19 goes through at once. Each test adds 50
 * diamonds and spends through the currency manager with a callback. It then reads the callback's
 * answer, the balance and whether the dialog window is open.
 */
using Jalsarix;
using Xunit;

namespace Game.Tests
{
	public class DiamondSpendReminderTests
	{
		private const string Dialog = TestGame.PopUps + "GoldCostRemindDialog/WindowAnima/";
		private const string Diamonds = TestGame.Main + "MainTopView/Diamond_Num_Label";

		private static CurrencyManager Currency => MonoSingleton<CurrencyManager>.Instance;

		[Fact]
		public void ATwentyDiamondSpendAsksFirstConfirmSpendsCancelSpendsNothing()
		{
			TestGame game = TestGame.StartToMainView();
			Currency.AddUserDiamond("test", 50);
			game.Wait(1f);
			// Null until the callback runs, so Assert.Null proves the spend is still waiting on
			// the dialog.
			bool? answer = null;

			Currency.MinusUserDiamond("test", 20, confirmed => answer = confirmed);
			game.Wait(0.5f);
			Assert.Contains("20", TestGame.Label(Dialog + "inner/content"));
			Assert.Null(answer);
			Assert.Equal(50, Currency.DiamondCount);
			game.Click(Dialog + "CancelBtn", 1f);
			Assert.False(answer);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_GoldCostRemindDialog));
			Assert.Equal(50, Currency.DiamondCount);

			// The same variable is reused: cancel left it false, and confirm must turn it true.
			Currency.MinusUserDiamond("test", 20, confirmed => answer = confirmed);
			game.Wait(0.5f);
			game.Click(Dialog + "ConfirmBtn", 1f);
			Assert.True(answer);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_GoldCostRemindDialog));
			Assert.Equal(30, Currency.DiamondCount);
			game.StepUntil(() => TestGame.Label(Diamonds) == "30", 5f);
		}

		[Fact]
		public void LessThanTwentyDiamondsIsSpentWithoutAsking()
		{
			TestGame game = TestGame.StartToMainView();
			Currency.AddUserDiamond("test", 50);
			bool? answer = null;
			Currency.MinusUserDiamond("test", 19, confirmed => answer = confirmed);
			game.Wait(0.5f);
			Assert.True(answer);
			// 50 - 19 = 31 with no dialog shown, because 19 is below the amount that asks.
			Assert.Equal(31, Currency.DiamondCount);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_GoldCostRemindDialog));
		}
	}
}
