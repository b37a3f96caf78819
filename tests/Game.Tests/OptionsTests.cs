/*
 * Opens the options window through the bottom menu once the TestServer has set the user id, then
 * checks rate-us and rename. StoreCalls reads the list of calls recorded on the store bridge's
 * private static object, so a test counts the calls before and after a click. Rename types into
 * the rename input and confirms, and each test then polls the server's user record until it
 * matches.
 */
using System.Collections.Generic;
using System.Reflection;
using Jalsarix;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OptionsTests
	{
		private const string Options = TestGame.PopUps + "OptionsView/";
		private const string ReName = TestGame.PopUps + "ReNameView/";
		private static string User => CommonDataManager.Instance.UserID;

		/// <summary>The calls made on the device's store bridge.</summary>
		private static List<string> StoreCalls()
		{
			// The field is private and static, so it is read through reflection with a null
			// target.
			FieldInfo bridge = typeof(AppRating.RateAndroidApp).GetField("_javaObject", BindingFlags.Static | BindingFlags.NonPublic);
			return ((AndroidJavaObject)bridge.GetValue(null)).Calls;
		}

		private static TestGame OpenOptions()
		{
			TestGame game = TestGame.StartToMainView();
			// The user id starts empty and is filled in through the server; the record lookups
			// later in each test need it.
			game.StepUntil(() => User != "", 30f, TestServer.Pause);
			game.Click(TestGame.Main + "MainBottomView/_MenuBtn", 1f);
			game.Click(TestGame.PopUps + "BottomMenuView/Grid/6", 1f);
			Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_OptionsView));
			return game;
		}

		private static void Rename(TestGame game, string name)
		{
			game.Click(Options + "_RenameBtn", 1f);
			// Asserting Type's result makes the test fail at this point if the text cannot be
			// typed into the input.
			Assert.True(GameHost.Type(ReName + "_Input", name));
			game.Click(ReName + "_ConfirmBtn", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_ReNameView));
		}

		[Fact]
		public void RateUsCallsTheStoreAndTellsTheServerAndTheLinkOpens()
		{
			using TestServer server = new TestServer();
			TestGame game = OpenOptions();
			int calls = StoreCalls().Count;
			game.Click(Options + "_RateUsBtn");
			Assert.Equal(calls + 1, StoreCalls().Count);
			Assert.Equal("goToGooglePlayStore", StoreCalls()[calls]);
			Assert.True(CommonDataManager.Instance.HasRateUs);
			game.StepUntil(() => (int)server.State.GetUserRecord(User).Body["rate_us"] == 1, 30f, TestServer.Pause);

			game.Click(Options + "_FacebookBtn");
			Assert.Equal(GameConst.FACKBOOK_URL, Application.OpenedUrls[Application.OpenedUrls.Count - 1]);
		}

		[Fact]
		public void ATypedNameIsKeptAndReachesTheServerAndAnEmptyOneChangesNothing()
		{
			using TestServer server = new TestServer();
			TestGame game = OpenOptions();
			Rename(game, "Ada");
			Assert.Equal("Ada", CommonDataManager.Instance.UserName);
			Assert.Equal("Ada", TestGame.Label(Options + "_NameLabel"));
			game.StepUntil(() => (string)server.State.GetUserRecord(User).Body["user_name"] == "Ada", 30f, TestServer.Pause);

			// An empty name is confirmed as well; half a second of real time is then waited,
			// giving any request time to reach the server before the record is checked.
			Rename(game, "");
			Assert.Equal("Ada", CommonDataManager.Instance.UserName);
			Assert.Equal("Ada", TestGame.Label(Options + "_NameLabel"));
			TestServer.WaitReal(game, 0.5);
			Assert.Equal("Ada", (string)server.State.GetUserRecord(User).Body["user_name"]);
		}
	}
}
