using System.Linq;
using System.Text.Json.Nodes;
using Jalsarix;
using Jalsarix.Event;
using Logic.BigNumber;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EventTests
	{
		private const string Adventure = TestGame.PopUps + "AdventureView/";
		private const string Board = TestGame.PopUps + "LeaderboardView/WindowAnima/";
		private const string Preview = TestGame.PopUps + "TierRewardPreview/";
		private const string Rewards = TestGame.PopUps + "TierRewardsView/";

		private static EventManager Events => MonoSingleton<EventManager>.Instance;

		private static string UserID => CommonDataManager.Instance.UserID;

		private static string Sprite(string path) => GameHost.Find(path).GetComponent<UISprite>().spriteName;

		/// <summary>A score of number × 1000^unit posted to the server by another player.</summary>
		private static void Rival(TestServer server, string eventId, string user, string number, string unit)
		{
			server.State.PostScore(user, new JsonObject { ["event_id"] = eventId, ["score_number_part"] = number, ["score_unit_part"] = unit });
		}

		/// <summary>A new game with the server: the first guide ended, the second business bought (which opens events).</summary>
		private static TestGame StartWithEvents()
		{
			TestGame game = TestGame.StartToMainView();
			Singleton<GuideManager>.Instance.OnGuideEnd(102);
			Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(new BigNumber().SetNumber(100));
			game.Wait(0.5f);
			game.Click(TestGame.Rows + "2/_LockBtn", 0.5f);
			Assert.True(CommonDataManager.Instance.EventUnlocked);
			return game;
		}

		/// <summary>The rows of a leaderboard grid as "rank name score" (a medal's sprite for the top three).</summary>
		private static string[] Rows(string grid)
		{
			Transform t = GameHost.Find(grid).transform;
			return Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(row => row.gameObject.activeSelf).Select(row =>
			{
				Transform rank = row.Find("RankLabel");
				string shown = rank.gameObject.activeSelf ? rank.GetComponent<UILabel>().text : row.Find("TopThreeSprite").GetComponent<UISprite>().spriteName;
				return shown + " " + row.Find("NameLabel").GetComponent<UILabel>().text + " " + row.Find("ScoreLabel").GetComponent<UILabel>().text;
			}).ToArray();
		}

		[Fact]
		public void ANewPlayerSeesTheEventEntersItAndTheLeaderboardShowsTheRanksTiersAndATiersRewards()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = StartWithEvents();
				game.StepUntil(() => GameUIUtils.IsShowWindow(WindowID.WindowID_NewStoryView), 30f, TestServer.Pause);
				Assert.StartsWith("AnTBC3", UserID);
				Assert.Equal("Carnival", Events.CurrentActiveEventModel.Title);
				Assert.True(TestGame.Shows(TestGame.Main + "MainBottomView/_MapNew"));
				string eventId = Events.activeEventID;
				Rival(server, eventId, "AnTBC3rival1", "5", "1");
				Rival(server, eventId, "AnTBC3rival2", "2", "0");

				// The maps window's event panel: the carousel goes on to the running event, open with its
				// countdown and no rank yet.
				game.Click(TestGame.PopUps + "NewStoryView/CloseBtn", 1f);
				game.Click(TestGame.Main + "MainBottomView/_MapBtn", 1f);
				game.Click(Adventure + "_EventTab", 0.5f);
				game.Click(Adventure + "_EventPanel/_nextEventBtn", 0.5f);
				Assert.Equal("--", TestGame.Label(Adventure + "_EventPanel/RankRoot/RankLabel"));
				Assert.Matches(@"^\d\d:\d\d:\d\d$", TestGame.Label(Adventure + "_EventPanel/TimeRoot/TimeLabel"));
				game.Click(Adventure + "_EventPanel/_EventLaunchBtn");
				game.StepUntil(() => LevelManager.Instance.isEventMap && GameHost.Find(TestGame.Main + "MainTopView") != null);
				game.Wait(0.5f);
				Assert.False(TestGame.Shows(TestGame.Main + "MainBottomView/_MapNew"));

				// Play: the score is posted at once and every 30 s; the panel's rank follows the leaderboard.
				Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(new BigNumber().SetNumber(300));
				game.Click(TestGame.Main + "MainBottomView/_MapBtn", 1f);
				game.Click(Adventure + "_EventTab", 0.5f);
				Assert.True(TestGame.Shows(Adventure + "_EventPanel/_CurrentEventTag"));
				game.StepUntil(() => Events.MyRankShowPos == 2, 60f, TestServer.Pause);
				Assert.Equal("2", TestGame.Label(Adventure + "_EventPanel/RankRoot/RankLabel"));
				game.Click(Adventure + "_CloseBtn", 1f);
				LeaderboardItemView item = Object.FindObjectOfType<LeaderboardItemView>();
				game.Click(TestGame.Main + "Activity/_Grid/" + item.name, 1f);

				Assert.Equal(new[] { "Leaderboard_Icon_1 Userrival1 5,000", "Leaderboard_Icon_2 " + UserID.Replace("AnTBC3", "User") + " 300", "Leaderboard_Icon_3 Userrival2 2" },
					Rows(Board + "MyRank/Scroll View/Grid"));
				game.Click(Board + "Top50RankBtn", 0.5f);
				Assert.Equal(3, Rows(Board + "Top50Rank/Scroll View/Grid").Length);
				game.Click(Board + "RewardTiersBtn", 0.5f);
				string tiers = Board + "RankReward/Scroll View/Grid/";
				Assert.Equal("1-1", TestGame.Label(tiers + "LeaderRewardItem/RankRangeLabel"));
				Assert.Equal("Badge_Carnival_Gold", Sprite(tiers + "LeaderRewardItem/RewardItemIcon"));

				game.Click(tiers + "LeaderRewardItem/ViewRewardBtn", 0.5f);
				Assert.Equal("1-1", TestGame.Label(Preview + "RankLabel"));
				Assert.Equal("x100", TestGame.Label(Preview + "DiamondLabel"));
				Assert.Equal("Badge_Carnival_Gold", Sprite(Preview + "BadgeSprite"));
				Assert.Equal("Suit_Icon_4", Sprite(Preview + "SuitSprite"));
			}
		}

		private static int Diamonds => MonoSingleton<CurrencyManager>.Instance.DiamondCount;

		private static int GoldTrophies => Singleton<CrossDataManager>.Instance.TotalGoldTrophyObtainedTimes;

		private static int Suits => Singleton<InstanceManager>.Instance.SuitManager.AllOwnedSuit().Count(suit => suit.saveModel.uniqueID == 4);

		/// <summary>Restarts and steps past the start's event query, 5 s in, and its answers.</summary>
		private static TestGame RestartPastTheQuery(TestGame game)
		{
			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			float queried = Time.time + 6f;
			game.StepUntil(() => Time.time >= queried, 10f, TestServer.Pause);
			TestServer.WaitReal(game, 0.5);
			return game;
		}

		[Fact]
		public void TheFinishedEventsRewardIsClaimedOnceShownAndGivenAndAShowingAgainGivesNothing()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = TestGame.StartToMainView();
				Singleton<GuideManager>.Instance.OnGuideEnd(102);
				game.StepUntil(() => UserID != "", 30f, TestServer.Pause);
				// The player played the event that has just finished, and came first in it.
				string finished = (string)server.State.EventFeeds().Body["finished_event"]["event_id"];
				Rival(server, finished, "AnTBC3rival1", "2", "0");
				Rival(server, finished, UserID, "5", "1");
				NewStoryUtil.OnEnterEvent(finished);

				game.StepUntil(() => GameUIUtils.IsShowWindow(WindowID.WindowID_TierRewardsView), 30f, TestServer.Pause);
				Assert.Equal("1", TestGame.Label(Rewards + "RankLabel"));
				Assert.Equal("x100", TestGame.Label(Rewards + "DiamondLabel"));
				Assert.Equal("Badge_Carnival_Gold", Sprite(Rewards + "BadgeSprite"));
				Assert.True(TestGame.Shows(Rewards + "BadgeSprite/Star2"));
				Assert.Equal("Suit_Icon_4", Sprite(Rewards + "SuitSprite"));
				Assert.Equal("x1", TestGame.Label(Rewards + "SuitSprite/SuitLabel"));
				game.Click(Rewards + "CloseBtn", 0.5f);
				Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_TierRewardsView));
				game.StepUntil(() => TestGame.Label(TestGame.Main + "MainTopView/Diamond_Num_Label") == "100", 10f);
				Assert.Equal((100, 1, 1), (Diamonds, GoldTrophies, Suits));

				game = RestartPastTheQuery(game);
				Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_TierRewardsView));
				Assert.Equal((100, 1, 1), (Diamonds, GoldTrophies, Suits));

				// Entered once more after the claim (the map switch of a finished event's id): the kept
				// reward is shown again and gives nothing.
				NewStoryUtil.OnEnterEvent(finished);
				game = RestartPastTheQuery(game);
				Assert.True(GameUIUtils.IsShowWindow(WindowID.WindowID_TierRewardsView));
				Assert.Equal("x100", TestGame.Label(Rewards + "DiamondLabel"));
				Assert.Equal((100, 1, 1), (Diamonds, GoldTrophies, Suits));
			}
		}

		[Fact]
		public void TheEventAndTheLeaderboardSavedAtQuitAreThereAtTheNextStartWithoutTheServer()
		{
			using (TestServer server = new TestServer())
			{
				TestGame game = StartWithEvents();
				game.StepUntil(() => UserID != "", 30f, TestServer.Pause);
				Rival(server, (string)server.State.EventFeeds().Body["current_event"]["event_id"], "AnTBC3rival1", "5", "1");
				game.StepUntil(() => Events.UsefulTopListNum == 1, 30f, TestServer.Pause);
				server.Stop();

				game = game.Restart();
				game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
				game.Wait(0.5f);
				Assert.Equal("Carnival", Events.CurrentActiveEventModel.Title);
				Assert.Equal("Userrival1", Events.TopList[0].user_name);
			}
		}

		/// <summary>
		/// A player (the id made at an earlier start) starts with the server down: the event query 5 s
		/// in fails, and so do the checks that follow, each after twice the wait of the one before
		/// (30 s, 60 s, 120 s). The server back at 65 s, the event comes with the check at 120 s.
		/// </summary>
		[Fact]
		public void WithTheServerDownAtStartTheGamePlaysOnAndTheEventComesWithTheBackedOffCheckOnceTheServerIsBack()
		{
			string save;
			using (new TestServer())
			{
				TestGame first = TestGame.StartToMainView();
				first.StepUntil(() => UserID != "", 30f, TestServer.Pause);
				GameHost.Quit();
				save = first.SaveFolder;
			}
			using (TestServer down = new TestServer())
			{
				down.Stop();
				TestGame game = TestGame.StartToMainView(save);
				float start = Time.time;
				Singleton<GuideManager>.Instance.OnGuideEnd(102);
				game.Click(TestGame.Rows + "1/_BuyOneBtn", 1.5f);
				Assert.Equal("1", TestGame.Label(TestGame.Main + "MainTopView/Money_Num_Label"));
				game.StepUntil(() => Time.time - start >= 65f, 70f);
				Assert.Null(Events.CurrentActiveEventModel);

				using (new TestServer())
				{
					game.StepUntil(() => Events.CurrentActiveEventModel != null, 70f, TestServer.Pause);
					Assert.InRange(Time.time - start, 118f, 123f);
				}
			}
		}
	}
}
