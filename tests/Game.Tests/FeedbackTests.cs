/*
 * Sends a feedback message through the menu's feedback window against a local test server. It
 * checks the message's status, its saved record and the reply's red dots. Each test first waits
 * until the server has given the game a user ID.
 */
using DataBase.DataManager;
using Jalsarix;
using Player;
using Xunit;

namespace Game.Tests
{
	public class FeedbackTests
	{
		private const string Menu = TestGame.PopUps + "BottomMenuView/Grid/";
		private const string Feedback = TestGame.PopUps + "FeedbackView/";
		private const string MenuDot = TestGame.Main + "MainBottomView/_RedDot";

		/// <summary>Starts with the server, until the user is known.</summary>
		private static TestGame Start()
		{
			TestGame game = TestGame.StartToMainView();
			game.StepUntil(() => CommonDataManager.Instance.UserID != "", 30f, TestServer.Pause);
			return game;
		}

		private static void Send(TestGame game, string message)
		{
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			game.Click(Menu + "7", 1f);
			// Menu entry 7 opens the feedback window. The sent message is shown first in the list,
			// and the input is emptied.
			Assert.True(GameHost.Type(Feedback + "_Input", message));
			game.Click(Feedback + "_SendBtn");
			Assert.Equal(message, TestGame.Label(Feedback + "_Grid/0/_msgTabel"));
			Assert.Equal("", GameHost.Find(Feedback + "_Input").GetComponent<UIInput>().value);
		}

		/// <summary>
		/// The status of the first record, which is the message just sent.
		/// </summary>
		private static string Status() => MonoSingleton<FeedbackMailManager>.Instance.FeedbackRecords[0].record_status;

		[Fact]
		public void ATypedMessageIsSentAndTheReplyShowsAfterTheNextStartWithRedDotsUntilOpened()
		{
			using TestServer server = new TestServer();
			TestGame game = Start();
			Send(game, "The game is great");
			game.StepUntil(() => Status() == "succeed", 30f, TestServer.Pause);
			game.Wait(0.2f);
			Assert.False(TestGame.Shows(Feedback + "_Grid/0/_errorNotification"));
			// The saved records hold the status text too.
			Assert.Contains("succeed", CommonDataManager.Instance.FeedbackMailRecords);
			game.Click(Feedback + "_CloseBtn", 1f);

			game = game.Restart();
			// After the restart the records are the message and the server's reply, which quotes
			// the message text.
			game.StepUntil(() => MonoSingleton<FeedbackMailManager>.Instance.FeedbackRecords.Count == 2, 30f, TestServer.Pause);
			game.Wait(1.5f);
			Assert.True(TestGame.Shows(MenuDot));
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			Assert.True(TestGame.Shows(Menu + "7/_RedDot"));
			game.Click(Menu + "7", 1f);
			Assert.Equal("The game is great", TestGame.Label(Feedback + "_Grid/0/_msgTabel"));
			Assert.Contains("The game is great", TestGame.Label(Feedback + "_Grid/1/_msgTabel"));
			// Opening the window marks the reply read, so closing it takes the dot off the menu
			// button.
			Assert.False(CommonDataManager.Instance.HasNewFeedbackReply);
			game.Click(Feedback + "_CloseBtn", 1.5f);
			Assert.False(TestGame.Shows(MenuDot));
		}

		[Fact]
		public void AMessageSentWithTheServerStoppedIsMarkedFailed()
		{
			using TestServer server = new TestServer();
			TestGame game = Start();
			// Stopped after the user ID came, so only the send fails.
			server.Stop();
			Send(game, "Anyone there?");
			game.StepUntil(() => Status() == "failed", 30f, TestServer.Pause);
			game.Wait(0.2f);
			Assert.True(TestGame.Shows(Feedback + "_Grid/0/_errorNotification"));
			Assert.Contains("failed", CommonDataManager.Instance.FeedbackMailRecords);
		}
	}
}
