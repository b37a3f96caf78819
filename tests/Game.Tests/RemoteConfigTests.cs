/*
 * Checks start-up with and without the test server. With it, the game gets a user id and the
 * remote config: the pack list, the daily offer and the cash-express model. After the server
 * stops, a fresh start still lets the player buy but leaves the user id empty and the pack list
 * null. The second test restarts against a running server and expects the same id back instead of
 * a new one.
 */
using Jalsarix;
using Player;
using Xunit;

namespace Game.Tests
{
	public class RemoteConfigTests
	{
		private static RemoteDataManager Remote => Singleton<RemoteDataManager>.Instance;

		private static string UserID => CommonDataManager.Instance.UserID;

		[Fact]
		public void WithTheServerANewStartGetsAUserAndTheConfigAndWithoutItTheGameStillPlays()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = TestGame.StartToMainView();
				game.StepUntil(() => Remote.DiamondPurchaseItems != null, 30f, TestServer.Pause);
				Assert.StartsWith("AnTBC3", UserID);
				Assert.Equal(100, Remote.DiamondPurchaseItems[0].diamond);
				Assert.NotNull(Remote.mDailyOffer);
				Assert.Equal(10, Remote.CashExpressModel.frequency);
				// Once the id is known, the start checks in for the day.
				game.StepUntil(() => (int)server.State.GetUserRecord(UserID).Body["check_in_count"] == 1, 30f, TestServer.Pause);
				Assert.NotNull(GameHost.Find("AppsFlyerTrackerCallbacks"));
				// The server is stopped inside the using block, so the offline start below runs
				// before the server object is disposed.
				server.Stop();

				game = TestGame.StartToMainView();
				TestServer.WaitReal(game, 0.5);
				// Buying one unit of row 1 still works offline; the money label reads 1 once the
				// cycle has paid out.
				game.Click(TestGame.Rows + "1/_BuyOneBtn", 1.5f);
				Assert.Equal("1", TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label"));
				Assert.Equal("", UserID);
				Assert.Null(Remote.DiamondPurchaseItems);
			}
		}

		[Fact]
		public void ARestartAsksForItsSavedUserAndGetsNoNewOne()
		{
			using (new TestServer())
			{
				TestGame game = TestGame.StartToMainView();
				game.StepUntil(() => Remote.DiamondPurchaseItems != null, 30f, TestServer.Pause);
				string first = UserID;

				game = game.Restart();
				game.StepUntil(() => Remote.DiamondPurchaseItems != null, 30f, TestServer.Pause);
				Assert.Equal(first, UserID);
			}
		}
	}
}
