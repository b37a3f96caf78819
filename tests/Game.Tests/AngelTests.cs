/*
 * Drives the whole game through TestGame, clicking UI objects by their hierarchy paths and
 * stepping game time, then checks labels, open windows and the managers' state around claiming
 * angels. Most tests start from StartClaimable, which leaves 150 angels pending. A plain claim
 * adds the 500 first-claim bonus for 650, and an ad or diamond claim multiplies that by 1.2 for
 * 780. The expected preview in the last test is claimed angels times angel_markup plus 1, so 650
 * angels reading x14 implies a markup of 0.02. Claims only land once the reset animation window
 * closes, so tests step until it is gone before reading TotalClaimedAngel.
 */
using System.Collections.Generic;
using Jalsarix;
using Logic.BigNumber;
using Player;
using Xunit;

namespace Game.Tests
{
	public class AngelTests
	{
		private const string AngelBtn = TestGame.Main + "MainTopView/Angel_Parent/Angel_Btn";
		private const string View = TestGame.PopUps + "AngelView/";
		private const string Dialog = TestGame.PopUps + "AdClaimDialog/";
		private const string ResetAnim = TestGame.PopUps + "AngelResetAnimView/";

		/// <summary>
		/// Expression-bodied, so each use fetches the current instance, including the one that
		/// exists after Restart.
		/// </summary>
		private static InstanceManager Game => Singleton<InstanceManager>.Instance;
		private static AngelManager Angels => Game.AngelManager;
		private static CurrencyManager Currency => MonoSingleton<CurrencyManager>.Instance;

		private static void Give(double amount) => Game.MoneyManager.AddUserMoney(new BigNumber().SetNumber(amount));

		private static string Angel(BigNumber number) => number.AngelNumber();

		/// <summary>
		/// Looks up the localized format string for key and fills its placeholders, so label
		/// asserts follow the current text rather than fixed wording.
		/// </summary>
		private static string Text(string key, params object[] args) => string.Format(MonoSingleton<Logic.Localization.LocalizationManager>.Instance.GetLocalizationValue(key), args);

		/// <summary>A game past its first guide with the angels unlocked and 10^15 earned (150 angels to claim),
		/// business 2 bought.</summary>
		private static TestGame StartClaimable()
		{
			TestGame game = TestGame.StartToMainView();
			Singleton<GuideManager>.Instance.OnGuideEnd(102);
			CommonDataManager.Instance.ClaimUnlocked = true;
			Give(1e15);
			// Lets half a second of frames run so the money is in place before the purchase click.
			game.Wait(0.5f);
			game.Click(TestGame.Rows + "2/_LockBtn", 0.5f);
			// Every later count in these tests builds on these 150 pending angels, so a change in
			// the angel formula fails here first.
			Assert.Equal("150", Angel(Angels.CurrentAngel));
			return game;
		}

		/// <summary>Claims through the top bar's view, closing the claim dialog; the reset window then closes itself.</summary>
		private static void ClaimPlainly(TestGame game)
		{
			game.Click(AngelBtn, 1f);
			game.Click(View + "_ClaimBtn", 1f);
			game.Click(Dialog + "_CloseBtn", 1f);
			game.StepUntil(() => !GameUIUtils.IsShowWindow(WindowID.WindowID_AngelResetAnimView), 5f);
		}

		/// <summary>Clicks and sees the shop open over the window, then closes the shop.</summary>
		private static bool OpensTheShop(TestGame game, string path)
		{
			game.Click(path, 1f);
			bool shown = GameUIUtils.IsShowWindow(WindowID.WindowID_ShopView);
			// The shop is closed whether or not it opened, so the caller's window is back on top
			// for the next click.
			game.Click(TestGame.PopUps + "ShopView/_CloseBtn", 1f);
			return shown;
		}

		[Fact]
		public void TheAngelEntryShowsAtBusinessTenAndItsViewShowsTheClaimAndTheBonus()
		{
			TestGame game = TestGame.StartToMainView();
			Singleton<GuideManager>.Instance.OnGuideEnd(102);
			Give(1e15);
			game.Wait(0.5f);
			// Buys businesses 2 through 10 in turn, checking before each purchase that the entry
			// is still hidden; only after the tenth does StepUntil wait for it to appear.
			for (int row = 2; row <= 10; row++)
			{
				Assert.False(TestGame.Shows(AngelBtn), "angel entry before business " + row);
				game.Click(TestGame.Rows + row + "/_LockBtn", 0.2f);
			}
			game.StepUntil(() => TestGame.Shows(AngelBtn), 1f);
			Assert.Equal("150", TestGame.Label(TestGame.Main + "MainTopView/Angel_Parent/Angel_Num"));

			game.Click(AngelBtn, 1f);
			// Each label is compared with its localization key formatted with the value: nothing
			// claimed yet, 150 claimable and a bonus of 2.
			Assert.Equal(Text("AngelView/_TotalAngelLabel:1067", "0"), TestGame.Label(View + "_TotalAngelLabel"));
			Assert.Equal(Text("AngelView/_CurrentAngelLabel:1068", "150"), TestGame.Label(View + "_CurrentAngelLabel"));
			Assert.Equal(Text("AngelView/_BonusLabel:1069", "2"), TestGame.Label(View + "_BonusLabel"));
			Assert.True(TestGame.Shows(View + "_NormalAngelIcon"));
			Assert.False(TestGame.Shows(View + "_GoldenAngelIcon"));
			// 20 is the diamond price the later tests work around: 19 diamonds are one short, and
			// 25 leave 5.
			Assert.Equal("20", TestGame.Label(View + "_DiamondPriceLabel"));
			game.Click(View + "_CloseBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelView));

			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			// Grid children are named by the numeric value of BottomMenuType, so the cast picks
			// the angel entry.
			game.Click(TestGame.PopUps + "BottomMenuView/Grid/" + (int)BottomMenuType.Angels, 1f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelView));
		}

		[Fact]
		public void APlainClaimShowsTheMultipliersThenResetsTheMapAndAddsTheAngelsWithTheFirstClaimBonus()
		{
			TestGame game = StartClaimable();
			game.Click(AngelBtn, 1f);
			game.Click(View + "_ClaimBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelView));
			game.Click(Dialog + "_CloseBtn", 0.5f);
			// Before the animation ends, the multiplier still reads x1 because no angels are
			// claimed. The preview reads x14, that is 650 × 0.02 + 1, and the total stays 0 until
			// the window closes.
			Assert.Equal("x1", TestGame.Label(ResetAnim + "currentBonus"));
			Assert.Equal("x14", TestGame.Label(ResetAnim + "afterBonus"));
			Assert.Equal("0", Angel(Angels.TotalClaimedAngel));
			game.StepUntil(() => !GameUIUtils.IsShowWindow(WindowID.WindowID_AngelResetAnimView), 5f);

			Assert.Equal("650", Angel(Angels.TotalClaimedAngel));
			// A plain claim wipes the money and relocks business 2, and the row's lock button
			// shows again after a short wait.
			Assert.True(Game.MoneyManager.currentUserMoney.isZero());
			Assert.True(Game.ProductManager.GetRuntimeProductDataByID("2").SaveData.locked);
			game.Wait(0.5f);
			Assert.True(TestGame.Shows(TestGame.Rows + "2/_LockBtn"));
			// One purchase of business 1 and two seconds later the money reads 14, matching the
			// x14 multiplier.
			game.Click(TestGame.Rows + "1/_BuyOneBtn", 2f);
			Assert.Equal("14", Game.MoneyManager.currentUserMoney.Get3DecimalsNum());
		}

		/// <summary>The remote config gives the ad-free theme's ad button.</summary>
		[Theory]
		[InlineData("_AdFreeConfirmBtn", 0)]
		[InlineData("_GoldConfirmBtn", 5)]
		public void AClaimWithAnAdOrFiveDiamondsIsTwentyPercentLarger(string button, int diamonds)
		{
			TestGame game = StartClaimable();
			// Gives 0 diamonds for the ad button and exactly the 5 the gold button costs, so both
			// cases end at 0.
			Currency.AddUserDiamond("test", diamonds);
			game.Click(AngelBtn, 1f);
			game.Click(View + "_ClaimBtn", 1f);
			game.Click(Dialog + button, 0.5f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AdClaimDialog));
			Assert.Equal(0, Currency.DiamondCount);
			game.StepUntil(() => !GameUIUtils.IsShowWindow(WindowID.WindowID_AngelResetAnimView), 5f);
			// 650 × 1.2 = 780: the extra 20 percent applies to the 150 angels plus the 500
			// first-claim bonus.
			Assert.Equal("780", Angel(Angels.TotalClaimedAngel));
		}

		[Fact]
		public void TooFewDiamondsOpenTheShopAndClaimNothing()
		{
			TestGame game = StartClaimable();
			// 19 is one below the 20 on the diamond claim button, so the click opens the shop and
			// spends nothing.
			Currency.AddUserDiamond("test", 19);
			game.Click(AngelBtn, 1f);
			Assert.True(OpensTheShop(game, View + "_DiamondClaimBtn"));
			Assert.Equal(19, Currency.DiamondCount);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AdClaimDialog));

			// Leaves 4 diamonds, under the 5 the dialog's gold button needs, so that button also
			// opens the shop and the dialog stays open. The payment callback is ignored.
			Currency.MinusUserDiamond("test", 15, paid => { });
			game.Click(View + "_ClaimBtn", 1f);
			Assert.True(OpensTheShop(game, Dialog + "_GoldConfirmBtn"));
			Assert.Equal(4, Currency.DiamondCount);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_AdClaimDialog));
			Assert.Equal("0", Angel(Angels.TotalClaimedAngel));
		}

		[Fact]
		public void ADiamondPaidClaimTakesItsPriceAndKeepsTheBusinessesAndTheMoney()
		{
			TestGame game = StartClaimable();
			// 25 minus the price of 20 leaves the 5 checked after confirming in the cost reminder
			// dialog.
			Currency.AddUserDiamond("test", 25);
			string money = Game.MoneyManager.currentUserMoney.Get3DecimalsNum();
			game.Click(AngelBtn, 1f);
			game.Click(View + "_DiamondClaimBtn", 1f);
			game.Click(TestGame.PopUps + "GoldCostRemindDialog/WindowAnima/ConfirmBtn", 1f);
			Assert.Equal(5, Currency.DiamondCount);
			game.Click(Dialog + "_CloseBtn", 1f);
			game.StepUntil(() => !GameUIUtils.IsShowWindow(WindowID.WindowID_AngelResetAnimView), 5f);

			Assert.Equal("650", Angel(Angels.TotalClaimedAngel));
			Assert.False(Game.ProductManager.GetRuntimeProductDataByID("2").SaveData.locked);
			Assert.Equal(money, Game.MoneyManager.currentUserMoney.Get3DecimalsNum());
			// After a plain claim the next test finds this flag true; after a diamond-paid claim
			// it is false.
			Assert.False(CommonDataManager.Instance.isFirstFreeClaim);
		}

		[Fact]
		public void WithNoAngelsToClaimTheNotEnoughToastShowsInsteadOfTheClaim()
		{
			TestGame game = TestGame.StartToMainView();
			Singleton<GuideManager>.Instance.OnGuideEnd(102);
			CommonDataManager.Instance.ClaimUnlocked = true;
			game.Wait(0.5f);
			game.Click(AngelBtn, 1f);
			game.Click(View + "_ClaimBtn", 1f);
			string toast = TestGame.Label(TestGame.PopUps + "AngelNotEnoughtView/toast");
			Assert.Equal(Text("Guide:1066"), toast);
			// The toast must equal the localized string and also differ from the raw key, which
			// fails if the lookup only echoes the key.
			Assert.NotEqual("Guide:1066", toast);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AdClaimDialog));
			game.Click(TestGame.PopUps + "AngelNotEnoughtView/close", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_AngelNotEnoughtView));
		}

		[Fact]
		public void TheClaimedAngelsAndTheirBonusStayAfterARestart()
		{
			TestGame game = StartClaimable();
			ClaimPlainly(game);

			// Restart hands back a new TestGame, and the main top view appears only after loading,
			// so the test waits for it before reading saved values.
			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			game.Wait(0.5f);
			Assert.Equal("650", Angel(Angels.TotalClaimedAngel));
			game.Click(AngelBtn, 1f);
			Assert.Equal(Text("AngelView/_TotalAngelLabel:1067", "650"), TestGame.Label(View + "_TotalAngelLabel"));
			game.Click(View + "_CloseBtn", 1f);
			// The same 14 as right after the claim shows the x14 multiplier survived the restart.
			game.Click(TestGame.Rows + "1/_BuyOneBtn", 2f);
			Assert.Equal("14", Game.MoneyManager.currentUserMoney.Get3DecimalsNum());
		}

		[Fact]
		public void OnlyTheFirstClaimGetsTheFiveHundredBonusAndEachClaimIsCounted()
		{
			TestGame game = StartClaimable();
			ClaimPlainly(game);
			Assert.Equal(1, CommonDataManager.Instance.ClaimTime);
			Assert.True(CommonDataManager.Instance.isFirstFreeClaim);

			// 10^16 more money makes a second, nonzero batch of angels claimable.
			Give(1e16);
			game.Wait(0.5f);
			BigNumber second = Angels.CurrentAngel;
			Assert.False(second.isZero());
			game.Click(AngelBtn, 1f);
			game.Click(View + "_ClaimBtn", 1f);
			game.Click(Dialog + "_CloseBtn", 0.5f);
			// The current multiplier now reflects the 650 already claimed, and the expected
			// preview adds the new batch to them, built from a clone of second.
			Assert.Equal("x14", TestGame.Label(ResetAnim + "currentBonus"));
			Assert.Equal("x" + (((BigNumber)second.Clone()).Add(650) * Game.BonusManager.angel_markup).Add(1).Get3DecimalsNum(), TestGame.Label(ResetAnim + "afterBonus"));
			game.StepUntil(() => !GameUIUtils.IsShowWindow(WindowID.WindowID_AngelResetAnimView), 5f);

			// The total is the second batch plus the first 650, with no second 500 bonus, and
			// ClaimTime counts both claims.
			Assert.Equal(Angel(second.Add(650)), Angel(Angels.TotalClaimedAngel));
			Assert.Equal(2, CommonDataManager.Instance.ClaimTime);
			Assert.False(CommonDataManager.Instance.isFirstFreeClaim);
		}
	}
}
