/*
 * Checks the Cash Express entry, its purchase window, the guide that gives the first charges free
 * and the shop item that uses a charge. The tests start with six businesses so the entry exists.
 * They read the offer model for its price and charge count, and check diamonds and the charge
 * count after each path.
 */
using Jalsarix;
using Logic.BigNumber;
using Xunit;

namespace Game.Tests
{
	public class CashExpressTests
	{
		/// <summary>
		/// The activity entry, the purchase popup, the guide popup and the shop popup.
		/// </summary>
		private const string Entry = TestGame.Main + "Activity/_Grid/04_CashExpress";
		private const string View = TestGame.PopUps + "CashExpressView/";
		private const string Guide = TestGame.PopUps + "GuideView/";
		private const string Shop = TestGame.PopUps + "ShopView/";

		private static CurrencyManager Currency => MonoSingleton<CurrencyManager>.Instance;
		private static CashExpressManager Cash => Singleton<CashExpressManager>.Instance;
		private static bool Showing(WindowID id) => GameUIUtils.IsShowWindow(id);

		[Fact]
		public void TheFirstWindowGivesTwoChargesThroughTheGuideThenChargesAreBoughtAfterTheReminderOrTheShopIsOffered()
		{
			TestGame game = SlotMachineTests.StartWithBusinesses(6, "04_CashExpress");
			// The configured offer gives the expected price, charge count and hours of earnings.
			CashExpressModel offer = Cash.CashExpressModel;
			game.Click(Entry, 0.5f);
			// The guide text only appears after a short delay, so the test waits up to 3 s for
			// that exact line.
			game.StepUntil(() => TestGame.Shows(Guide + "CharactersDialogue_Type1/DialogUILabel")
				&& TestGame.Label(Guide + "CharactersDialogue_Type1/DialogUILabel") == "Your first Cash Express is free!", 3f);
			Assert.True(TestGame.Shows(View + "_FreeConfirmBtn"));
			Assert.False(TestGame.Shows(View + "_ConfirmBtn"));
			// The free first offer shows a free button and two charges instead of the paid button.
			Assert.Equal("x2", TestGame.Label(View + "_PrizeNumber"));
			// The wait lets the guide become clickable; clicking its area completes step 105001,
			// grants two charges and closes both windows.
			game.Wait(1f);
			game.Click(Guide + "GuideClickArea", 1f);
			Assert.Equal(2, Cash.CashExpressFrequency);
			Assert.False(Showing(WindowID.WindowID_CashExpressView));
			Assert.False(Showing(WindowID.WindowID_GuideView));
			Assert.True(Singleton<GuideManager>.Instance.CheckHasFinishedStepGuide(105001));

			// Afterwards the paid offer shows; with enough diamonds the reminder asks, confirming buys.
			game.Click(Entry, 1f);
			Assert.False(Showing(WindowID.WindowID_GuideView));
			Assert.False(TestGame.Shows(View + "_FreeConfirmBtn"));
			Assert.Equal("x" + offer.frequency, TestGame.Label(View + "_PrizeNumber"));
			Assert.Equal(offer.diamond.ToString(), TestGame.Label(View + "_PriceLabel"));
			// The test adds 10 more diamonds than the price, so the leftover shows that exactly
			// the price was spent.
			Currency.AddUserDiamond("test", offer.diamond + 10);
			game.Click(View + "_ConfirmBtn", 0.5f);
			// Nothing is spent on the first tap; only the reminder's confirm takes the diamonds
			// and adds the offer's charges.
			Assert.Equal(offer.diamond + 10, Currency.DiamondCount);
			game.Click(TestGame.PopUps + "GoldCostRemindDialog/WindowAnima/ConfirmBtn", 1f);
			Assert.Equal(10, Currency.DiamondCount);
			Assert.Equal(2 + offer.frequency, Cash.CashExpressFrequency);
			Assert.False(Showing(WindowID.WindowID_CashExpressView));

			// Too few diamonds: the shop is offered, nothing is spent.
			game.Click(Entry, 1f);
			game.Click(View + "_ConfirmBtn", 1f);
			Assert.True(Showing(WindowID.WindowID_ShopView));
			Assert.False(Showing(WindowID.WindowID_GoldCostRemindDialog));
			Assert.Equal(10, Currency.DiamondCount);
			Assert.Equal(2 + offer.frequency, Cash.CashExpressFrequency);
		}

		[Fact]
		public void UsingAChargeInTheShopAddsItsHoursOfEarningsAndShowsThemAndWithNoneLeftOffersMore()
		{
			TestGame game = SlotMachineTests.StartWithBusinesses(6, "04_CashExpress");
			// One charge makes the shop item usable at once.
			Cash.AddFrequency(1);
			MoneyDataManager money = Singleton<InstanceManager>.Instance.MoneyManager;
			game.Click(TestGame.Main + "MainBottomView/_ShopBtn", 1f);
			Assert.Equal("x1", TestGame.Label(Shop + "_CashExpressItem/_CashExpressNum"));
			// The expected gain is the earnings for the offer's hours, which must be non-zero for
			// the check to mean anything.
			BigNumber earnings = CalculateMoneyUtil.GetEarnedNumberByHours(Cash.CashExpressModel.time_hours);
			Assert.False(earnings.isZero());
			// Compared as formatted text, because both the sum and the wallet go through the same
			// three-decimal format.
			string expected = (money.currentUserMoney + earnings).Get3DecimalsNum();

			game.Click(Shop + "_CashExpressItem", 0.5f);
			Assert.Equal(expected, money.currentUserMoney.Get3DecimalsNum());
			// The flying-cash popup shows the earned amount in the short three-length form.
			Assert.Equal(earnings.Get3LengthNum(), TestGame.Label(TestGame.PopUps + "CashParticalView/_MoneyLabel"));
			Assert.Equal(0, Cash.CashExpressFrequency);
			Assert.Equal("x0", TestGame.Label(Shop + "_CashExpressItem/_CashExpressNum"));
			// The popup is waited out before the next tap.
			game.StepUntil(() => !Showing(WindowID.WindowID_CashPartical), 4f);

			// With no charges left, the shop item opens the purchase window and the money stays
			// the same.
			game.Click(Shop + "_CashExpressItem", 1f);
			Assert.True(Showing(WindowID.WindowID_CashExpressView));
			Assert.Equal(expected, money.currentUserMoney.Get3DecimalsNum());
		}

		[Fact]
		public void ChargesReceivedInTheChallengesWindowFlyToTheCashExpressEntry()
		{
			TestGame game = SlotMachineTests.StartWithBusinesses(6, "04_CashExpress");
			// As the challenges window sends the charges its rewards gave when it closes (its prefab comes with the tasks issue).
			NotificationManager.Instance.SendNotification(90u, 3);
			// The money flight popup must appear and then go away within the waits.
			game.StepUntil(() => TestGame.Shows(TestGame.PopUps + "ManyMoneyView"), 1f);
			game.StepUntil(() => !TestGame.Shows(TestGame.PopUps + "ManyMoneyView"), 5f);
			// Only shown: the rewards gave the charges already.
			Assert.Equal(0, Cash.CashExpressFrequency);
		}
	}
}
