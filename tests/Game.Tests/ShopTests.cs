/*
 * Covers the diamond shop window and the diamond change log. StartWithConfig waits for the remote
 * pack list and unlocks the poultry farm before any shop click. PackLabels reads one named label
 * from every shop item in child order. The purchase test reuses PurchaseTests.Paid for the store
 * success. The two log tests watch DiamondChangeCache, which empties once the server answers and
 * survives a restart while the server is kept from answering.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using Jalsarix;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		private const string Shop = TestGame.PopUps + "ShopView/";
		private static int Diamonds => MonoSingleton<CurrencyManager>.Instance.DiamondCount;

		private static TestGame StartWithConfig()
		{
			TestGame game = TestGame.StartToMainView();
			// The shop builds its items from this list; without the server it opens empty, as the
			// server-less test shows.
			game.StepUntil(() => Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems != null, 30f, TestServer.Pause);
			game.UnlockPoultryFarm();
			return game;
		}

		private static string[] PackLabels(string label) =>
			GameHost.Find(Shop + "_Grid").transform.Cast<Transform>().Select(item => item.Find(label).GetComponent<UILabel>().text).ToArray();

		[Fact]
		public void TheShopButtonAndTheDiamondCounterListThePacksWithTheirPrices()
		{
			using (new TestServer())
			{
				TestGame game = StartWithConfig();
				game.Click(TestGame.Main + "MainBottomView/_ShopBtn", 0.5f);
				Assert.Equal(new[] { "$0.99", "$4.99", "$9.99", "$19.99", "$49.99", "$99.99" }, PackLabels("Price"));
				Assert.Equal(new[] { "x100", "x550", "x1200", "x2500", "x6500", "x14000" }, PackLabels("Diamond"));
				game.Click(Shop + "_CloseBtn", 1f);
				Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_ShopView));

				game.Click(TestGame.Main + "MainTopView/Diamond_Btn", 0.5f);
				// The diamond counter opens the same window with all six packs.
				Assert.Equal(6, PackLabels("Price").Length);
			}
		}

		[Fact]
		public void WithoutTheServerTheShopOpensWithNoPacks()
		{
			TestGame game = TestGame.StartToMainView();
			game.UnlockPoultryFarm();
			game.Click(TestGame.Main + "MainBottomView/_ShopBtn", 0.5f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_ShopView));
			Assert.Empty(PackLabels("Price"));
		}

		[Fact]
		public void TappingAPackShowsTheNoticeAndOnlyTheStoresSuccessAddsItsDiamonds()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = StartWithConfig();
				game.Click(TestGame.Main + "MainBottomView/_ShopBtn", 0.5f);
				int before = Diamonds;
				// Find returns the first child named ShopItem, the 100-diamond pack at index 0,
				// which matches the +100 checked below.
				game.Click(Shop + "_Grid/ShopItem", 0.5f);
				Assert.True(Object.FindObjectOfType<UnavailableView>() != null, "the unavailable notice shows");
				Assert.Equal(before, Diamonds);

				string pack = Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems[0].product_id;
				NotificationManager.Instance.SendNotification(20u, pack, PurchaseTests.Paid(pack));
				Assert.Equal(before + 100, Diamonds);
				string user = CommonDataManager.Instance.UserID;
				game.StepUntil(() => (string)server.State.GetUserRecord(user).Body["ut"] == "m", 30f, TestServer.Pause);
			}
		}

		[Fact]
		public void TheDiamondLogReachesTheServerOnceTheUserIsKnown()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = StartWithConfig();
				game.StepUntil(() => !string.IsNullOrEmpty(CommonDataManager.Instance.UserID), 30f, TestServer.Pause);
				MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("test", 42);
				string user = CommonDataManager.Instance.UserID;
				// The upload runs on the log's own schedule, hence the 40-second limit; the wait
				// ends when the server's stored count equals the local count including the 42 just
				// added.
				game.StepUntil(() => (int?)server.State.GetUserRecord(user).Body["diamond"] == Diamonds, 40f, TestServer.Pause);
				// The log lets the entry go once the server's answer is in.
				game.StepUntil(() => !CommonDataManager.Instance.DiamondChangeCache.Contains("\"test\""), 5f, TestServer.Pause);
			}
		}

		[Fact]
		public void ADiamondLogStillUnansweredWhenTheGameClosesIsKeptForTheNextStart()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = TestGame.StartToMainView();
				game.StepUntil(() => !string.IsNullOrEmpty(CommonDataManager.Instance.UserID), 30f, TestServer.Pause);
				MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("test", 42);
				// The server holds its answers while the log's next upload is sent and the game closes.
				object answering = typeof(GameServer.ServerState).GetField("_lock", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server.State);
				Monitor.Enter(answering);
				try
				{
					game.Wait(31f);
					game = game.Restart();
					Assert.Contains("\"test\"", CommonDataManager.Instance.DiamondChangeCache);
				}
				finally
				{
					Monitor.Exit(answering);
				}
				// A real-time pause after the release lets the held-back answers go out before the
				// server is disposed.
				TestServer.WaitReal(game, 1);
			}
		}
	}
}
