/*
 * Checks gild, the currency bought with money or diamonds and spent to raise a business's profit
 * multiplier. Tests open the exchange view, the gild mode buttons on business 1's row and an event
 * map's gild dialog. They then read the gild count, the diamond count and the row's labels.
 */
using Jalsarix;
using Logic.BigNumber;
using Player;
using Xunit;

namespace Game.Tests
{
	public class GildTests
	{
		private const string Exchange = TestGame.PopUps + "GildExchangeView/WindowAnima/";
		private const string Row = TestGame.Rows + "1/";
		private const string GildBtn = TestGame.Main + "MainBottomView/_GildBtn";

		private static GildManager Gild => Singleton<InstanceManager>.Instance.GildManager;

		private static MoneyDataManager Money => Singleton<InstanceManager>.Instance.MoneyManager;

		private static CurrencyManager Currency => MonoSingleton<CurrencyManager>.Instance;

		[Fact]
		public void MoneyBuysGildAtAnHourOfEarningsATicketAndTwentyFiveDiamondsBuyFive()
		{
			TestGame game = TestGame.StartToMainView();
			// Set directly so the exchange view opens on its unlocked panel without earning the
			// threshold.
			CommonDataManager.Instance.GildUnlocked = true;
			BigNumber hour = CalculateMoneyUtil.GetEarnedNumberByHours(1);
			// Three hours of earnings, enough for the two exchanges bought below.
			Money.AddUserMoney(hour * 3d);
			game.Click(TestGame.Main + "MainTopView/_GildRoot/GildDisplay", 1f);
			Assert.Equal(hour.Get3DecimalsNum(), TestGame.Label(Exchange + "UnlockedRoot/_ExchangeCostNumber"));

			// The add button raises the count from 1 to 2, so confirming costs two hours of
			// earnings.
			game.Click(Exchange + "UnlockedRoot/_ExchangeAddBtn");
			Assert.Equal("x2", TestGame.Label(Exchange + "UnlockedRoot/_CurrentExchangeCount"));
			BigNumber left = ((BigNumber)Money.currentUserMoney.Clone()).Minus(hour * 2d);
			game.Click(Exchange + "UnlockedRoot/_ExchangeConfirmBtn", 1f);
			Assert.Equal(2, Gild.CurrentGildNumber);
			Assert.Equal(left.Get3DecimalsNum(), Money.currentUserMoney.Get3DecimalsNum());

			Currency.AddUserDiamond("test", 30);
			// The ticket costs 25 diamonds, over the 20 that asks first, so the reminder dialog
			// must be confirmed. It adds 5 gild (2 + 5 = 7) and leaves 30 - 25 = 5 diamonds.
			game.Click(Exchange + "PropBuyTicket/_ExchangeWithGoldBtn", 0.5f);
			game.Click(TestGame.PopUps + "GoldCostRemindDialog/WindowAnima/ConfirmBtn", 1f);
			Assert.Equal((7, 5), (Gild.CurrentGildNumber, Currency.DiamondCount));
			game.StepUntil(() => TestGame.Label(Exchange + "_GildDisplayRoot/GildDisplay/Number") == "7", 5f);
		}

		[Fact]
		public void InGildModeGildingABusinessRaisesItsProfitAndSpendsGildWithTooLittleTheExchangeOpens()
		{
			TestGame game = TestGame.StartToMainView();
			Gild.AddGildNumber(10);
			Assert.False(TestGame.Shows(Row + "BuyProfitRoot"));
			// The gild button enters gild mode, which shows the row's buy-profit button with its
			// cost of 10.
			game.Click(GildBtn);
			Assert.Equal("10", TestGame.Label(Row + "BuyProfitRoot/BuyProfitButton/BuyProfitCostNumLabel"));
			game.Click(Row + "BuyProfitRoot/BuyProfitButton", 1f);
			// All 10 gild are spent, the multiplier doubles the revenue from 1 to 2, and the mode
			// ends.
			Assert.Equal(0, Gild.CurrentGildNumber);
			Assert.Equal("x2", TestGame.Label(Row + "ProfitNumLabel"));
			Assert.Equal("2", TestGame.Label(Row + "_ItemRevenue"));
			Assert.False(TestGame.Shows(Row + "BuyProfitRoot"));

			// The next level costs 30.
			game.Click(GildBtn);
			Assert.Equal("30", TestGame.Label(Row + "BuyProfitRoot/BuyProfitButton/BuyProfitCostNumLabel"));
			// With 0 gild the 30 cannot be paid, so the exchange view opens and the level stays 1.
			game.Click(Row + "BuyProfitRoot/BuyProfitButton", 1f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_GildExchangeView));
			Assert.Equal(1, Gild.GildLevelOfProduct("1"));
		}

		[Fact]
		public void OnAnEventMapABusinesssGildEntryOpensTheDialogAndConfirmingSpendsDiamonds()
		{
			using (new TestServer())
			{
				// As the event tests enter the event: the first guide ended, the second business bought, the
				// event launched from the maps window.
				TestGame game = TestGame.StartToMainView();
				Singleton<GuideManager>.Instance.OnGuideEnd(102);
				Money.AddUserMoney(new BigNumber().SetNumber(100));
				game.Wait(0.5f);
				game.Click(TestGame.Rows + "2/_LockBtn", 0.5f);
				game.StepUntil(() => GameUIUtils.IsShowWindow(WindowID.WindowID_NewStoryView), 30f, TestServer.Pause);
				game.Click(TestGame.PopUps + "NewStoryView/CloseBtn", 1f);
				game.Click(TestGame.Main + "MainBottomView/_MapBtn", 1f);
				game.Click(TestGame.PopUps + "AdventureView/_EventTab", 0.5f);
				game.Click(TestGame.PopUps + "AdventureView/_EventPanel/_nextEventBtn", 0.5f);
				game.Click(TestGame.PopUps + "AdventureView/_EventPanel/_EventLaunchBtn");
				game.StepUntil(() => LevelManager.Instance.isEventMap && GameHost.Find(TestGame.Main + "MainTopView") != null);
				game.Wait(0.5f);

				Currency.AddUserDiamond("test", 50);
				// On an event map the row has its own gild area, whose dialog names the diamond
				// cost.
				game.Click(Row + "EventBuyProfitButtonClickArea", 0.5f);
				string dialog = TestGame.PopUps + "EventGildDialog/WindowAnima/";
				Assert.Equal("花费 10 ", TestGame.Label(dialog + "whitebackground/Desc1"));
				game.Click(dialog + "_ConfirmBtn", 1f);
				Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_EventGildDialog));
				// The dialog's price is 10 diamonds, taken from 50, and it raises the level to 1.
				Assert.Equal((40, 1), (Currency.DiamondCount, Gild.GildLevelOfProduct("1")));
				Assert.Equal("x2", TestGame.Label(Row + "ProfitNumLabel"));
			}
		}
	}
}
