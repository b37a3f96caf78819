/*
 * Checks the daily deal and Christmas offer windows against a TestServer, whose config puts the
 * deal into the activity column. Tests open the deal from its activity item and compare its price,
 * discount, countdown and contents with localized texts built by Text. Pressing buy only shows the
 * unavailable notice. The grant comes from sending notification 20 with the deal id and a paid
 * result, after which the test checks the rewards, the saved buy flag and the server's record. One
 * test switches to the old window style through the function options and a private static field of
 * GameUIUtils.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Jalsarix;
using Logic.BigNumber;
using Logic.Localization;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OfferTests
	{
		private const string DealItem = TestGame.Main + "Activity/_Grid/05_DailyOffer";
		private const string Deal = TestGame.PopUps + "SpecialDealView/";
		private const string DealId = "com.obvabex.tbc.dailydeal04";
		/// <summary>
		/// Read through reflection; the old-style test sets it to WindowID_Invaild both before and
		/// after its click, so no value set elsewhere is left in it.
		/// </summary>
		private static readonly FieldInfo DealWindowID = typeof(GameUIUtils).GetField("_curSpecialDealWindowID", BindingFlags.Static | BindingFlags.NonPublic);

		private static int Diamonds => MonoSingleton<CurrencyManager>.Instance.DiamondCount;

		/// <summary>
		/// Looks up the localized format string for key and fills its placeholders with value,
		/// producing the text the window labels are compared with.
		/// </summary>
		private static string Text(string key, object value) => string.Format(LocalizationManager.Instance.GetLocalizationValue(key), value);

		/// <summary>Starts with the server's config (its daily offer) and waits for the activity column to show the deal.</summary>
		private static TestGame StartToDealItem()
		{
			TestGame game = TestGame.StartToMainView();
			// Waits up to 30 seconds, passing TestServer.Pause to StepUntil, until the server's
			// config has made the deal item appear.
			game.StepUntil(() => TestGame.Shows(DealItem), 30f, TestServer.Pause);
			return game;
		}

		[Fact]
		public void TheDealActivityOpensTheDealWithPricesCountdownAndContents()
		{
			using (new TestServer())
			{
				TestGame game = StartToDealItem();
				game.Click(DealItem, 0.5f);
				Assert.Equal("$19.99", TestGame.Label(Deal + "_priceLabel"));
				Assert.Equal("$99.99", TestGame.Label(Deal + "_oriPirceLabel"));
				Assert.Equal("80%", TestGame.Label(Deal + "_offLabel"));
				// Only the hh:mm:ss shape is checked, since the remaining time keeps changing.
				Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d$"), TestGame.Label(Deal + "_CutDownLabel"));
				Assert.Equal("x300", TestGame.Label(Deal + "_DiamondLabel"));
				Assert.Equal(Text("gift_bonus:1031", 3), TestGame.Label(Deal + "_IncomeBoostTitleLabel"));
				Assert.Equal(Text("skip:1028", 5), TestGame.Label(Deal + "_SkipDayTitle"));
				// The skip description carries five days of earnings as computed by
				// CalculateMoneyUtil.
				Assert.Equal(Text("skip:1030", CalculateMoneyUtil.GetEarnedNumberByDays(5)), TestGame.Label(Deal + "_SkipDayDesc2"));
			}
		}

		[Fact]
		public void BuyingShowsTheNoticeAndOnlyTheStoresSuccessGrantsTheDealClosesItAndEndsTheActivity()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = StartToDealItem();
				CommonDataManager.Instance.LocalUserGroup = "A";
				InstanceManager instances = Singleton<InstanceManager>.Instance;
				game.Click(DealItem, 0.5f);
				int diamonds = Diamonds;
				game.Click(Deal + "_GetBtn", 0.5f);
				// Buying alone shows the notice and grants nothing: diamonds, boost and angel stay
				// as they were, and two seconds later the deal window is still open.
				Assert.True(Object.FindObjectOfType<UnavailableView>() != null, "the unavailable notice shows");
				Assert.Equal(diamonds, Diamonds);
				Assert.Equal("1", instances.BonusManager.IncomeBoostNumStr);
				Assert.False(Singleton<LevelDataManager>.Instance.HasGoldAngel);
				game.Wait(2f);
				Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_SpecialDealView));

				// 50 must not be taken for the angel update (1), which sends 53.
				int angelUpdates = 0;
				NotificationManager.Instance.RegisterListener(53u, n => angelUpdates++);
				// Five days of earnings are added to a clone of the current money; after the
				// grant, the money only has to be at least this much.
				BigNumber expectedMoney = ((BigNumber)instances.MoneyManager.currentUserMoney.Clone()).Add(CalculateMoneyUtil.GetEarnedNumberByDays(5));
				// Sending this notification with the deal id and PurchaseTests.Paid's result is
				// what grants the deal in this test.
				NotificationManager.Instance.SendNotification(20u, DealId, PurchaseTests.Paid(DealId));
				Assert.Equal(diamonds + 300, Diamonds);
				Assert.True(instances.MoneyManager.currentUserMoney >= expectedMoney, "five days of earnings added");
				Assert.Equal("3", instances.BonusManager.IncomeBoostNumStr);
				Assert.True(Singleton<LevelDataManager>.Instance.HasGoldAngel);
				Assert.True(MonoSingleton<DailyOfferManager>.Instance.dailyBuy.isBuy);
				// The buy flag is also written to PlayerPrefs under DailyBuyModel.
				Assert.Contains("\"isBuy\":true", PlayerPrefs.GetString("DailyBuyModel"));
				Assert.Equal(0, angelUpdates);
				game.Wait(1f);
				Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_SpecialDealView));
				Assert.False(TestGame.Shows(DealItem));
				string user = CommonDataManager.Instance.UserID;
				// The server's user record is polled until its ut field reads "m".
				game.StepUntil(() => (string)server.State.GetUserRecord(user).Body["ut"] == "m", 30f, TestServer.Pause);
			}
		}

		[Fact]
		public void TheOldStyleSwitchOpensTheOldDealWindow()
		{
			using (new TestServer())
			{
				TestGame game = StartToDealItem();
				// The option JSON turns on the old style, and SwitchersManager.Init runs again so
				// the new config is read.
				CommonDataManager.Instance.FunctionOptionConfig = "{\"use_old_special_offer_style\": true}";
				Singleton<SwitchersManager>.Instance.Init();
				DealWindowID.SetValue(null, WindowID.WindowID_Invaild);
				try
				{
					game.Click(DealItem, 0.5f);
					Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_SpecialDealView_Old));
					Assert.Equal("$19.99", TestGame.Label(TestGame.PopUps + "SpecialDealView_Old/_priceLabel"));
				}
				finally
				{
					DealWindowID.SetValue(null, WindowID.WindowID_Invaild);
				}
			}
		}

		/// <summary>
		/// The server runs the "Christmas Festival" and switches the Christmas look on; the player enters the
		/// event map from the maps window, where the column holds the Christmas offer.
		/// </summary>
		[Fact]
		public void InTheChristmasEventMapTheOfferItemCountsDownAndItsWindowShowsTheNoticeOnBuying()
		{
			using (new TestServer("Christmas Festival"))
			{
				TestGame game = TestGame.StartToMainView();
				// Ends guide 102 and adds 100 money before clicking business 2's lock button,
				// which is expected to lead to the story window.
				Singleton<GuideManager>.Instance.OnGuideEnd(102);
				Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(new BigNumber().SetNumber(100));
				game.Wait(0.5f);
				game.Click(TestGame.Rows + "2/_LockBtn", 0.5f);
				game.StepUntil(() => GameUIUtils.IsShowWindow(WindowID.WindowID_NewStoryView), 30f, TestServer.Pause);
				Assert.True(CommonDataManager.Instance.XmasUIEnable);
				game.Click(TestGame.PopUps + "NewStoryView/CloseBtn", 1f);
				game.Click(TestGame.Main + "MainBottomView/_MapBtn", 1f);
				game.Click(TestGame.PopUps + "AdventureView/_EventTab", 0.5f);
				game.Click(TestGame.PopUps + "AdventureView/_EventPanel/_EventLaunchBtn");
				game.StepUntil(() => LevelManager.Instance.isEventMap && GameHost.Find(TestGame.Main + "MainTopView") != null);
				game.Wait(0.5f);

				// The offer item's object name is read at run time to build its path in the
				// activity grid.
				XmasOfferItemView item = Object.FindObjectOfType<XmasOfferItemView>();
				Assert.NotNull(item);
				string itemPath = TestGame.Main + "Activity/_Grid/" + item.name;
				string countdown = TestGame.Label(itemPath + "/CutDownLabel");
				game.Wait(2f);
				// Two readings taken two seconds apart must differ, which shows the countdown is
				// ticking.
				Assert.NotEqual(countdown, TestGame.Label(itemPath + "/CutDownLabel"));
				game.Click(itemPath, 0.5f);
				Assert.Equal("$4.99", TestGame.Label(TestGame.PopUps + "XmasOfferView/_PriceLabel"));
				int diamonds = Diamonds;
				game.Click(TestGame.PopUps + "XmasOfferView/_BuyBtn", 0.5f);
				Assert.True(Object.FindObjectOfType<UnavailableView>() != null, "the unavailable notice shows");
				Assert.Equal(diamonds, Diamonds);
				Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_XmasOfferView));
			}
		}
	}
}
