/*
 * Exercises the income-boost popup in a running game. Each test starts at the main view, pins a
 * user group with Group, and opens the popup by clicking the top-bar display. It then clicks buy,
 * confirm or cancel buttons and checks prices, multiplier labels, diamond counts, the revenue
 * bonus and which windows are showing. Every test calls Group before the popup is first opened.
 * Items and ItemLabel read the popup's grid rows by scene path, so the path constants must match
 * the UI hierarchy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Jalsarix;
using Logic.BigNumber;
using Logic.Localization;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class IncomeBoostTests
	{
		/// <summary>
		/// Top-bar display under the main view: a click opens the popup, and its Number child shows
		/// the current multiplier, for example x2 after one buy in group A.
		/// </summary>
		private const string Display = TestGame.Main + "MainTopView/_InomeBoostRoot/IncomeBoostDisplay";
		/// <summary>
		/// Popup root; the trailing slash lets child names such as _Grid or _TotalMultiplier be
		/// appended directly.
		/// </summary>
		private const string Boosts = TestGame.PopUps + "IncomeBoostView/";

		/// <summary>
		/// Read again on every access, so a test can take a value before a click and compare it
		/// with the value after.
		/// </summary>
		private static int Diamonds => MonoSingleton<CurrencyManager>.Instance.DiamondCount;

		/// <summary>
		/// Direct children of the grid in child order, because enumerating a Transform yields its
		/// immediate children. The first row is the 50-diamond boost.
		/// </summary>
		private static Transform[] Items() => GameHost.Find(Boosts + "_Grid").transform.Cast<Transform>().ToArray();

		/// <summary>
		/// Text of the named UILabel child of one grid row, for example _Price.
		/// </summary>
		private static string ItemLabel(Transform item, string label) => item.Find(label).GetComponent<UILabel>().text;

		/// <summary>Pins the group: "A" multiplies boosts, "C" (for new installs) adds them up and locks the last two.</summary>
		private static void Group(string group)
		{
			CommonDataManager.Instance.LocalUserGroup = group;
			// Set together with the group so that the group's numbers apply to this user.
			CommonDataManager.Instance.CanApplyNumericalCategoryForNewUser = true;
		}

		[Fact]
		public void TheDisplayShowsTheBoostsWithPricesAndWithTooFewDiamondsABuyOpensTheShop()
		{
			// Remote data such as the diamond purchase items comes from this TestServer, which is
			// disposed when the block ends.
			using (new TestServer())
			{
				TestGame game = TestGame.StartToMainView();
				// Waits up to 30 seconds for the purchase items to arrive before the popup is
				// opened.
				game.StepUntil(() => Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems != null, 30f, TestServer.Pause);
				Group("A");
				game.Click(Display, 0.5f);
				Transform[] items = Items();
				Assert.Equal(new[] { "50", "150", "400" }, items.Select(item => ItemLabel(item, "_Price")).ToArray());
				// No boost is bought yet, so the total shows x1.
				Assert.Equal("x1", TestGame.Label(Boosts + "_TotalMultiplier"));

				int diamonds = Diamonds;
				// A fresh game holds fewer than 50 diamonds, so even the cheapest boost cannot be
				// paid for.
				Assert.True(diamonds < 50);
				game.Click(Boosts + "_Grid/IncomeBoostItem/_BuyButton", 0.5f);
				// The failed buy spends nothing, IncomeBoostNumStr stays "1", and the shop window
				// opens instead of the confirm dialog.
				Assert.Equal(diamonds, Diamonds);
				Assert.Equal("1", Singleton<InstanceManager>.Instance.BonusManager.IncomeBoostNumStr);
				Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_ShopView));
			}
		}

		[Fact]
		public void BuyingABoostAsksThenSpendsShowsTheRateAndRaisesTheIncomeAndCancellingBuysNothing()
		{
			TestGame game = TestGame.StartToMainView();
			Group("A");
			BonusManager bonuses = Singleton<InstanceManager>.Instance.BonusManager;
			// 500 diamonds cover the 50-diamond boost, so the buy goes to the confirm dialog
			// rather than the shop.
			MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("test", 500);
			int diamonds = Diamonds;
			BigNumber revenue = bonuses.GlobalRevenueBonus;
			game.Click(Display, 0.5f);

			game.Click(Boosts + "_Grid/IncomeBoostItem/_BuyButton", 0.5f);
			// The first click only asks; no diamonds leave until ConfirmBtn is clicked.
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_GoldCostRemindDialog));
			Assert.Equal(diamonds, Diamonds);
			game.Click(TestGame.PopUps + "GoldCostRemindDialog/WindowAnima/ConfirmBtn", 1f);
			Assert.Equal(diamonds - 50, Diamonds);
			// The success text is the localized format string filled in with the new multiplier,
			// 2.
			Assert.Equal(string.Format(LocalizationManager.Instance.GetLocalizationValue("IncomeBoostSuccView/windowAnima/Panel/ProfitText/ProfitLabel:180"), 2),
				TestGame.Label(TestGame.PopUps + "IncomeBoostSuccView/lable"));
			Assert.Equal("x2", TestGame.Label(Display + "/Number"));
			Assert.Equal("x2", TestGame.Label(Boosts + "_TotalMultiplier"));
			// Group A multiplies, so one boost doubles GlobalRevenueBonus. ExactEquals compares
			// the two BigNumbers.
			Assert.True(bonuses.GlobalRevenueBonus.ExactEquals(revenue * 2), "revenue doubled");

			game.Click(Boosts + "_Grid/IncomeBoostItem/_BuyButton", 0.5f);
			// Cancel closes the dialog; the balance stays at diamonds - 50 and the multiplier
			// stays x2.
			game.Click(TestGame.PopUps + "GoldCostRemindDialog/WindowAnima/CancelBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_GoldCostRemindDialog));
			Assert.Equal(diamonds - 50, Diamonds);
			Assert.Equal("x2", TestGame.Label(Display + "/Number"));
		}

		[Fact]
		public void AddedUpBoostsLockTheLastTwoUntilTheOneBeforeIsBoughtAndASingleBoostOpensUnlocked()
		{
			TestGame game = TestGame.StartToMainView();
			Group("C");
			game.Click(Display, 0.5f);
			// In group C only the first row has an active buy button; the second and third are
			// locked.
			Assert.Equal(new[] { true, false, false }, Items().Select(item => item.Find("_BuyButton").gameObject.activeSelf).ToArray());
			// Buying the first unlocks the second: its buy button shows and its lock text goes.
			MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("test", 500);
			game.Click(Boosts + "_Grid/IncomeBoostItem/_BuyButton", 0.5f);
			game.Click(TestGame.PopUps + "GoldCostRemindDialog/WindowAnima/ConfirmBtn", 1f);
			Assert.Equal(new[] { true, true, false }, Items().Select(item => item.Find("_BuyButton").gameObject.activeSelf).ToArray());
			// After the first buy, the second row's lock label hides while the third's still
			// shows.
			Assert.False(TestGame.Shows(Boosts + "_Grid/IncomeBoostItem#2/_LockTag/_LockLabel"));
			Assert.True(TestGame.Shows(Boosts + "_Grid/IncomeBoostItem#3/_LockTag/_LockLabel"));
			// Closes the popup and waits, so the next click rebuilds it from the list replaced
			// below.
			GameUIUtils.OnCloseWindow(WindowID.WindowID_IncomeBoostView, false);
			game.Wait(0.5f);

			// Replaces ShopManager's private incomeBoostViewList through reflection with a
			// one-item list holding PropViewList[0], so the reopened popup has a single boost.
			FieldInfo list = typeof(ShopManager).GetField("incomeBoostViewList", BindingFlags.Instance | BindingFlags.NonPublic);
			list.SetValue(Singleton<ShopManager>.Instance, new List<PropViewModel> { Singleton<ShopManager>.Instance.PropViewList[0] });
			game.Click(Display, 0.5f);
			// A lone boost opens unlocked even in group C, shows a price of 50, and has an active
			// buy button.
			Transform item = Assert.Single(Items());
			Assert.Equal("50", ItemLabel(item, "_Price"));
			Assert.True(item.Find("_BuyButton").gameObject.activeSelf);
		}
	}
}
