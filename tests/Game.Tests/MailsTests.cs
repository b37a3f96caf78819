/*
 * Tests reward mails handed out by the TestServer. Each test seeds the server's BonusFeedList,
 * starts the game, and waits for RewardMailManager to load the expected number of items. It then
 * checks the unread count on the menu's first entry, the mail view's text and reward, claiming,
 * and ordering. Feeds builds the JSON entries and WaitForMails steps the game until the count
 * matches.
 */
using System.Text.Json.Nodes;
using DataBase.DataManager;
using Jalsarix;
using Player;
using Xunit;

namespace Game.Tests
{
	public class MailsTests
	{
		private const string Menu = TestGame.PopUps + "BottomMenuView/Grid/";
		private const string Mails = TestGame.PopUps + "MailsView/";

		/// <summary>
		/// Each tuple becomes one feed entry with a millisecond timestamp and a fixed reward of 50
		/// diamonds, which the tests read back as x50 and +50.
		/// </summary>
		private static JsonArray Feeds(params (long timestamp, string message)[] feeds)
		{
			JsonArray list = new JsonArray();
			foreach ((long timestamp, string message) in feeds)
				list.Add(new JsonObject { ["timestamp"] = timestamp, ["message"] = message, ["reward_type"] = "diamond", ["reward_detail"] = "50" });
			return list;
		}

		private static void WaitForMails(TestGame game, int count)
		{
			// Waits up to 30 seconds for the loaded list to reach exactly count items.
			game.StepUntil(() => RewardMailManager.Instance.BonusFeedItems.Count == count, 30f, TestServer.Pause);
		}

		[Fact]
		public void AMailFromTheServerShowsInTheMenuWithItsCountAndIsClaimedOnce()
		{
			using TestServer server = new TestServer();
			server.State.BonusFeedList = Feeds((TimeUtils.GetCurrentUTCMilliSeconds(), "Sorry for the outage"));
			TestGame game = TestGame.StartToMainView();
			WaitForMails(game, 1);
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			Assert.Equal("1", TestGame.Label(Menu + "0/_RedDot/unreadMsgCountLabel"));
			game.Click(Menu + "0", 1f);
			Assert.Equal("Sorry for the outage", TestGame.Label(Mails + "_MessageLabel"));
			Assert.Equal("x50", TestGame.Label(Mails + "_RewardLabel"));

			int diamonds = MonoSingleton<CurrencyManager>.Instance.DiamondCount;
			// The claim button is clicked twice in a row, and both clicks find it; the balance
			// check below shows that only one 50-diamond reward lands.
			Assert.True(GameHost.Click(Mails + "_ClaimBtn"));
			Assert.True(GameHost.Click(Mails + "_ClaimBtn"));
			game.Wait(1f);
			Assert.Equal(diamonds + 50, MonoSingleton<CurrencyManager>.Instance.DiamondCount);
			// The top-bar label can lag behind the stored count, so it is polled for up to 10
			// seconds.
			game.StepUntil(() => TestGame.Label(TestGame.Main + "MainTopView/Diamond_Num_Label") == (diamonds + 50).ToString(), 10f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_MailsView));
			Assert.Empty(RewardMailManager.Instance.BonusFeedItems);
			// Once the only mail is claimed, the saved MailBonus is an empty JSON array.
			Assert.Equal("[]", CommonDataManager.Instance.MailBonus);

			// The server hands a mail once: after the next start it does not come back.
			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			TestServer.WaitReal(game, 1);
			Assert.Empty(RewardMailManager.Instance.BonusFeedItems);
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			// With no mail left, the menu has no entry 0.
			Assert.Null(GameHost.Find(Menu + "0"));
		}

		[Fact]
		public void MailsSortNewestFirstEvenMonthsApart()
		{
			long now = TimeUtils.GetCurrentUTCMilliSeconds();
			using TestServer server = new TestServer();
			// 30L * 24 * 3600 * 1000 is 2,592,000,000, which is past the int range; the L keeps
			// the arithmetic in long. The older mail is deliberately listed first.
			server.State.BonusFeedList = Feeds((now - 30L * 24 * 3600 * 1000, "last month"), (now, "today"));
			TestGame game = TestGame.StartToMainView();
			WaitForMails(game, 2);
			// The list is sorted newest first, so "today" moves to index 0 even though the server
			// sent it second.
			Assert.Equal("today", RewardMailManager.Instance.BonusFeedItems[0].message);
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			Assert.Equal("2", TestGame.Label(Menu + "0/_RedDot/unreadMsgCountLabel"));
			game.Click(Menu + "0", 1f);
			Assert.Equal("today", TestGame.Label(Mails + "_MessageLabel"));
		}
	}
}
