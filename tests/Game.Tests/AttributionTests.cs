/*
 * Sets attribution data and its upload flag locally once the first start has a user ID, then
 * restarts and waits for the flag to clear. The test then checks that the server's user record
 * holds the organic status.
 */
using Jalsarix;
using Xunit;

namespace Game.Tests
{
	public class AttributionTests
	{
		[Fact]
		public void AttributionDataWaitingFromAnEarlierRunIsPostedAfterTheNextStart()
		{
			using TestServer server = new TestServer();
			TestGame game = TestGame.StartToMainView();
			game.StepUntil(() => CommonDataManager.Instance.UserID != "", 30f, TestServer.Pause);
			TestServer.WaitReal(game, 0.5);
			string user = CommonDataManager.Instance.UserID;
			CommonDataManager.Instance.AppflyerInfo = "{\"af_status\":\"Organic\"}";
			Singleton<AppsFlyerManager>.Instance.NeedUpdate = true;

			game = game.Restart();
			game.StepUntil(() => !Singleton<AppsFlyerManager>.Instance.NeedUpdate, 30f, TestServer.Pause);
			Assert.Equal("Organic", (string)server.State.GetUserRecord(user).Body["appsflyer"]["af_status"]);
		}
	}
}
