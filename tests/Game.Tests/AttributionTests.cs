using Jalsarix;
using Xunit;

namespace Game.Tests
{
	public class AttributionTests
	{
		[Fact]
		public void AttributionDataWaitingFromAnEarlierRunIsPostedOnceTheServerKnowsTheUser()
		{
			using TestServer server = new TestServer();
			TestGame game = TestGame.StartToMainView();
			CommonDataManager.Instance.UserID = "attributed-user";
			CommonDataManager.Instance.AppflyerInfo = "{\"af_status\":\"Organic\"}";
			Singleton<AppsFlyerManager>.Instance.NeedUpdate = true;
			// Until the start does it (shared parts): the attribution SDK and the user's record.
			new AppsFlyerPlugin().Init("dev-key", "device", null);
			game.Wait(0.1f);
			Singleton<RemoteDataManager>.Instance.LoadRemoteUserInfo();
			TestServer.Until(game, () => !Singleton<AppsFlyerManager>.Instance.NeedUpdate);
			Assert.Equal("Organic", (string)server.User("attributed-user")["appsflyer"]["af_status"]);
		}
	}
}
