/*
 * Checks the challenge window's main task, daily task, achievement box and daily login tab by
 * buying businesses and clicking the UI. Some tests edit local saves or the test server's record
 * between restarts to force claimed days or a new check-in. Dismiss runs after waits and buys so
 * reward popups do not block later clicks.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Jalsarix;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ChallengeTests
	{
		/// <summary>
		/// The activity entry and paths inside the challenge window: the daily card, the main task
		/// card, the box progress label and the login tab.
		/// </summary>
		private const string Entry = TestGame.Main + "Activity/_Grid/01_Task";
		private const string View = TestGame.PopUps + "ChallengeView/WindowAnima/";
		private const string Grid = View + "Content/TaskView/Scroll View/Grid/";
		private const string Daily = Grid + "c/Progress/";
		private const string MainTask = Grid + "MainTaskItem/Progress/";
		private const string Box = Grid + "a/Giftbox_Achievement/satte_progress/GiftBoxProgess/progress_label";
		private const string Login = View + "Content/LoginView/";
		private const string RewardView = TestGame.PopUps + "TaskRewardView";
		private const string Reward = RewardView + "/";

		private static TaskManager Tasks => Singleton<InstanceManager>.Instance.TaskManager;
		private static int Diamonds => CurrencyManager.Instance.DiamondCount;

		private static string Text(string key) => Logic.Localization.LocalizationManager.Instance.GetLocalizationValue(key);

		private static string Sprite(string path) => GameHost.Find(path).GetComponent<UISprite>().spriteName;

		/// <summary>A game with business 2 unlocked and money to spend, the challenge window open.</summary>
		private static TestGame Open(TestServer server = null)
		{
			// Starts with two businesses so the task entry exists; the server is passed through
			// when a test needs one.
			TestGame game = SlotMachineTests.StartWithBusinesses(2, "01_Task", server);
			Dismiss(game);
			game.Click(Entry, 1f);
			return game;
		}

		/// <summary>After a restart: opens the window once the main screen has its entry.</summary>
		private static void Enter(TestGame game)
		{
			// After a restart the entry can take several seconds to appear, hence the 11 s limit.
			game.StepUntil(() => TestGame.Shows(Entry), 11f);
			Dismiss(game);
			game.Click(Entry, 1f);
		}

		private static void Reopen(TestGame game)
		{
			// Closing and reopening refreshes the shown progress after buys made with the window
			// open.
			game.Click(View + "CloseBtn", 1f);
			game.Click(Entry, 1f);
		}

		/// <summary>Buys units of a business on its row, one tap each (the first unlocks it).</summary>
		private static void Buy(TestGame game, string id, int units)
		{
			for (int i = 0; i < units; i++)
				game.Click(TestGame.Rows + id + (TestGame.Shows(TestGame.Rows + id + "/_LockBtn") ? "/_LockBtn" : "/_BuyCostBtn"), 0.2f);
			Dismiss(game);
		}

		/// <summary>Taps away reward views that came meanwhile (the earnings reaching a map level bring its star).</summary>
		private static void Dismiss(TestGame game)
		{
			// The first wait lets any pending popups appear; the loop then taps each away until
			// none is left.
			game.Wait(1f);
			while (TestGame.Shows(RewardView))
				game.Click(Reward + "_MaskObj", 1f);
		}

		private static int Gild => Singleton<InstanceManager>.Instance.GildManager.CurrentGildNumber;

		/// <summary>Quits with days 1-6 claimed in the save and starts on the next day (check-in number
		/// checkIns + 1): the window open on the login tab, day 7 to claim.</summary>
		private static TestGame ToDaySeven(TestGame game, TestServer server, string user, int checkIns)
		{
			// Quitting first lets the save be edited without the running game writing over it.
			GameHost.Quit();
			LoginRewardProgressRate rate = LitJson.JsonMapper.ToObject<LoginRewardProgressRate>(CommonDataManager.Instance.LoginRewardProgressRate);
			for (int day = 1; day < 7; day++)
				rate.OnReceivedReward(day, 0);
			CommonDataManager.Instance.LoginRewardProgressRate = LitJson.JsonMapper.ToJson(rate);
			PlayerPrefs.Save();
			// Setting the check-in day in the past makes the next start count a new check-in on
			// the server.
			server.State.UserAction(user, new JsonObject { ["action"] = "update_personal_info", ["info"] = new JsonObject { ["check_in_day"] = "2000-01-01" } });
			game = new TestGame(game.SaveFolder);
			// A new game from the same save folder starts and waits until the server counts the
			// new check-in.
			game.StepUntil(() => (int)server.State.GetUserRecord(user).Body["check_in_count"] == checkIns + 1, 30f, TestServer.Pause);
			Enter(game);
			game.Click(View + "DialyLoginBtn", 0.5f);
			return game;
		}

		private static string Business(string id) => Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID(id).DataConfig.name;

		[Fact]
		public void WithBusinessTwoTheWindowShowsTheMainAndTheDailyTaskWithTheirProgress()
		{
			TestGame game = Open();
			Buy(game, "1", 4);
			Reopen(game);
			// One unit owned at start plus four bought gives 5/25 on the first main task.
			Assert.Equal("Own 25 Lemon Juice", TestGame.Label(MainTask + "Des"));
			Assert.Equal("5/25", TestGame.Label(MainTask + "ProgressBar/Label"));
			Assert.Equal("X5", TestGame.Label(MainTask + "Prizes/TaskPrize/Num"));
			string id = Tasks.TaskList[0].curConfig.needProductId;
			Assert.Equal("Buy 10 " + Business(id), TestGame.Label(Daily + "Des"));
			// The daily task draws its business from the task list, so progress is 4/10 only when
			// it drew business 1.
			Assert.Equal(id == "1" ? "4/10" : "0/10", TestGame.Label(Daily + "ProgressBar/Label"));
			// Task_Card_BG is the unclaimable state of the claim button; Task_Tycoon_Btn is used
			// once the task can be claimed.
			Assert.Equal("Task_Card_BG", Sprite(Daily + "ClaimBtn"));
		}

		[Fact]
		public void TheDailyTaskCountsItsClaimGrantsAndShowsTheRewardsBringsTheNextTaskAndFillsTheBox()
		{
			TestGame game = Open();
			string id = Tasks.TaskList[0].curConfig.needProductId;
			Buy(game, id, 3);
			Reopen(game);
			Assert.Equal("3/10", TestGame.Label(Daily + "ProgressBar/Label"));
			Buy(game, id, 7);
			Reopen(game);
			// Three and then seven buys reach the 10 needed.
			Assert.Equal("Task_Tycoon_Btn", Sprite(Daily + "ClaimBtn"));

			int diamonds = Diamonds;
			game.Click(Daily + "ClaimBtn", 0.5f);
			Assert.Equal(diamonds + 5, Diamonds);
			Assert.Equal("x5", TestGame.Label(Reward + "_NumberLabel"));
			// Claiming replaces the card at once with the next daily task at 0/3, while the reward
			// popup is still up.
			Assert.Equal("Buy 3 upgrades", TestGame.Label(Daily + "Des"));
			Assert.Equal("0/3", TestGame.Label(Daily + "ProgressBar/Label"));
			// The next task's countdown runs on its own label.
			string endsIn = TestGame.Label(Daily + "EndsIn");
			game.Wait(1.5f);
			Assert.NotEqual(endsIn, TestGame.Label(Daily + "EndsIn"));

			// The claim gives a second reward of 10 shown after the first; the box then fills to
			// 10 of 100 achievement points.
			game.Click(Reward + "_MaskObj", 1f);
			Assert.Equal("x10", TestGame.Label(Reward + "_NumberLabel"));
			game.Click(Reward + "_MaskObj", 1f);
			Assert.False(TestGame.Shows(RewardView));
			game.StepUntil(() => TestGame.Label(Box) == "10/100", 5f);
			Assert.Equal(10, Singleton<InstanceManager>.Instance.GiftBoxManager.AchievementPoint);
		}

		[Fact]
		public void OwningTwentyFiveOfTheFirstBusinessLetsTheMainTaskBeClaimedAndTheNextComes()
		{
			TestGame game = Open();
			// 24 bought plus the one owned at start reaches 25.
			Buy(game, "1", 24);
			Reopen(game);
			Assert.Equal("25/25", TestGame.Label(MainTask + "ProgressBar/Label"));
			Assert.Equal("Task_Tycoon_Btn", Sprite(MainTask + "ClaimBtn"));
			int diamonds = Diamonds;
			game.Click(MainTask + "ClaimBtn", 0.5f);
			Assert.Equal(diamonds + 5, Diamonds);
			Assert.Equal("x5", TestGame.Label(Reward + "_NumberLabel"));
			Assert.Equal("Own 10 " + Business("2"), TestGame.Label(MainTask + "Des"));
			// The next main task counts business 2, of which one is owned at start.
			Assert.Equal("1/10", TestGame.Label(MainTask + "ProgressBar/Label"));
		}

		[Fact]
		public void ASecondTapWhileTheNextRewardLoadsSkipsNoReward()
		{
			TestGame game = Open();
			// Buys through the product manager with no UI taps, so no popups build up before the
			// claim.
			Singleton<InstanceManager>.Instance.ProductManager.BuyProduct("1", 24);
			Reopen(game);
			game.Click(MainTask + "ClaimBtn", 0.5f);
			// The second tap comes with no wait, while the next reward is loading; the x10 reward
			// must still be the one shown.
			game.Click(Reward + "_MaskObj");
			game.Click(Reward + "_MaskObj", 1f);
			Assert.Equal("x10", TestGame.Label(Reward + "_NumberLabel"));
		}

		[Fact]
		public void AnAngelClaimMainTaskFirstMetAfterAClaimWaitsForTheNextClaim()
		{
			TestGame game = SlotMachineTests.StartWithBusinesses(2, "01_Task");
			GameHost.Quit();
			// Main tasks 1 to 5 are saved as done and one claim is already counted before the
			// restart.
			LevelDataManager.Instance.ClaimTimes = 1;
			LevelDataManager.Instance.MainTaskSaveData = LitJson.JsonMapper.ToJson(new[] { 1, 2, 3, 4, 5 }.Select(id => new MainTaskSaveModel { id = id, isComplete = true }).ToList());
			PlayerPrefs.Save();
			game = new TestGame(game.SaveFolder);
			Enter(game);
			// The angel-claim task then shows 0/1, because the claim came before it.
			Assert.Equal("Claim your angels 1 time", TestGame.Label(MainTask + "Des"));
			Assert.Equal("0/1", TestGame.Label(MainTask + "ProgressBar/Label"));
			Assert.Equal("Task_Card_BG", Sprite(MainTask + "ClaimBtn"));
		}

		[Fact]
		public void OnANewUtcDayTheDailyTasksStartOverAndTheFormerOnesNoLongerCount()
		{
			TestGame game = Open();
			string id = Tasks.TaskList[0].curConfig.needProductId;
			Buy(game, id, 3);
			game.Click(View + "CloseBtn", 1f);
			// Marking the refresh day as yesterday makes the next open start a new day's tasks.
			LevelDataManager.Instance.TaskRefreshDay = (TimeUtils.CurrentUTCDay() - 1).ToString();
			game.Click(Entry, 1f);
			Assert.Equal("0/10", TestGame.Label(Daily + "ProgressBar/Label"));
			// Ten more of the former task's business and ten of the new one's: one task done.
			string next = Tasks.TaskList[0].curConfig.needProductId;
			Buy(game, id, 10);
			Buy(game, next, 10);
			Assert.Equal(1, Tasks.completeCount);

			// A restart the same day brings the tasks back as they were, the drawn business with them.
			string drawn = TestGame.Label(Daily + "Des");
			game = game.Restart();
			Enter(game);
			Assert.Equal(drawn, TestGame.Label(Daily + "Des"));
		}

		[Fact]
		public void TodaysLoginCardIsClaimedOnceAndTheNextOpensAfterTheNextDaysCheckIn()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = Open(server);
				string user = CommonDataManager.Instance.UserID;
				// Day 1's login card only opens once the server has counted the first check-in.
				game.StepUntil(() => (int)server.State.GetUserRecord(user).Body["check_in_count"] == 1, 30f, TestServer.Pause);
				game.Click(View + "DialyLoginBtn", 0.5f);
				Assert.Equal(string.Format(Text("LoginView/SevenDayRewardRoot/SevenDay/Label:198"), 1), TestGame.Label(Login + "Grid/LoginDayItem/Day"));
				int diamonds = Diamonds;
				game.Click(Login + "Grid/LoginDayItem", 0.5f);
				Assert.Equal(diamonds + 10, Diamonds);
				Assert.Equal("x10", TestGame.Label(Reward + "_NumberLabel"));
				Assert.True(TestGame.Shows(Login + "Grid/LoginDayItem/Received"));
				game.Click(Reward + "_MaskObj", 1f);
				// A second tap on the same card gives nothing.
				game.Click(Login + "Grid/LoginDayItem", 0.5f);
				Assert.Equal(diamonds + 10, Diamonds);

				// The same day after a restart: day 1 stays claimed, day 2 waits for the next check-in.
				game = game.Restart();
				TestServer.WaitReal(game, 1);
				Enter(game);
				game.Click(View + "DialyLoginBtn", 0.5f);
				game.Click(Login + "Grid/LoginDayItem", 0.5f);
				// #2 picks the second card of that name; it is not yet open, so no reward view
				// shows.
				game.Click(Login + "Grid/LoginDayItem#2", 0.5f);
				Assert.Equal(diamonds + 10, Diamonds);
				Assert.False(TestGame.Shows(RewardView));

				// Setting the check-in day in the past lets the next restart count check-in 2 and
				// open the day 2 card.
				server.State.UserAction(user, new JsonObject { ["action"] = "update_personal_info", ["info"] = new JsonObject { ["check_in_day"] = "2000-01-01" } });
				game = game.Restart();
				game.StepUntil(() => (int)server.State.GetUserRecord(user).Body["check_in_count"] == 2, 30f, TestServer.Pause);
				Enter(game);
				game.Click(View + "DialyLoginBtn", 0.5f);
				int express = Singleton<CashExpressManager>.Instance.CashExpressFrequency;
				game.Click(Login + "Grid/LoginDayItem#2", 0.5f);
				// Day 2 gives one Cash Express charge.
				Assert.Equal(express + 1, Singleton<CashExpressManager>.Instance.CashExpressFrequency);
				Assert.Equal("x1", TestGame.Label(Reward + "_NumberLabel"));

				// Day 7 grants and shows both its rewards.
				game = ToDaySeven(game, server, user, 2);
				int gild = Gild;
				diamonds = Diamonds;
				game.Click(Login + "SevenDayRewardRoot", 0.5f);
				Assert.Equal(diamonds + 50, Diamonds);
				Assert.Equal(gild + 5, Gild);
				Assert.Equal("x50", TestGame.Label(Reward + "_NumberLabel"));
				game.Click(Reward + "_MaskObj", 1f);
				Assert.Equal("x5", TestGame.Label(Reward + "_NumberLabel"));
			}
		}

		[Fact]
		public void ADaySevenCardClaimsTheDayAndShowsItsReward()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = Open(server);
				string user = CommonDataManager.Instance.UserID;
				game.StepUntil(() => (int)server.State.GetUserRecord(user).Body["check_in_count"] == 1, 30f, TestServer.Pause);
				game = ToDaySeven(game, server, user, 1);
				int gild = Gild;
				// Clicking the second reward of day 7 claims the whole day and shows the gild
				// reward.
				game.Click(Login + "SevenDayRewardRoot/Reward2", 0.5f);
				Assert.Equal(gild + 5, Gild);
				Assert.Equal("x5", TestGame.Label(Reward + "_NumberLabel"));
			}
		}
	}
}
