/*
 * Drives the challenge window's gift boxes in the running game: each test makes a box ready by
 * saved preferences and a restart or by achievement points, opens the window through its activity
 * entry, and lets OpenBox open the box and read the cards. Currencies, points and labels are
 * checked afterwards, so the poultry farm must be unlocked before OpenChallenges.
 */
using Jalsarix;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GiftBoxTests
	{
		private const string Boxes = TestGame.PopUps + "ChallengeView/WindowAnima/Content/TaskView/Scroll View/Grid/a/";
		private const string Reward = TestGame.PopUps + "GiftBoxRewardView/";
		/// <summary>
		/// Reward cards are copies under this container, so their names carry the (Clone) suffix
		/// Unity gives instantiated objects.
		/// </summary>
		private const string Cards = Reward + "WindowAnima/Container/";

		private static GiftBoxManager GiftBoxes => Singleton<InstanceManager>.Instance.GiftBoxManager;

		private static int Diamonds => MonoSingleton<CurrencyManager>.Instance.DiamondCount;

		private static int Gild => Singleton<InstanceManager>.Instance.GildManager.CurrentGildNumber;

		/// <summary>The challenge window from its entry (shown from the second business on).</summary>
		private static void OpenChallenges(TestGame game)
		{
			// Waits up to 11 s of game time for the entry, failing the test if it never shows.
			game.StepUntil(() => TestGame.Shows(TestGame.Main + "Activity/_Grid/01_Task"), 11f);
			game.Click(TestGame.Main + "Activity/_Grid/01_Task", 1f);
		}

		/// <summary>Opens a box, steps through its reveal and reads each card's count, then closes the window.</summary>
		private static void OpenBox(TestGame game, string box, params (string card, string count)[] cards)
		{
			// The 5 s wait covers the reveal, so each card's count is set before it is read.
			game.Click(Boxes + box + "/box_background", 5f);
			foreach ((string card, string count) in cards)
				Assert.Equal(count, TestGame.Label(Cards + card + "(Clone)/Num"));
			game.Click(Reward + "CloseArea", 1f);
			Assert.False(GameUIUtils.IsShowWindow(WindowID.WindowID_GiftBoxRewardView));
		}

		[Fact]
		public void TheTimeBoxOpensOnceItsTimeHasPassedGivesAndShowsItsRewardsAndTheNextWaitStarts()
		{
			TestGame game = TestGame.StartToMainView();
			game.UnlockPoultryFarm();
			// As a former run left it today: the first box's ten minutes over.
			long now = TimeUtils.RealCurrentUTCSeconds();
			// At 86400 seconds a day this stores today's UTC day number, as a run from earlier
			// today would.
			PlayerPrefs.SetInt("GiftBoxDay", (int)(now / 86400));
			// An open time one second in the past makes the time box ready on the restart that
			// reads these preferences.
			PlayerPrefs.SetString("TimeGiftBoxOpenTime", (now - 1).ToString());
			game = game.Restart();
			game.StepUntil(() => GameHost.Find(TestGame.Main + "MainTopView") != null);
			OpenChallenges(game);
			Assert.True(TestGame.Shows(Boxes + "Giftbox_Time/box_open_label"));
			int diamonds = Diamonds;

			OpenBox(game, "Giftbox_Time", ("RewardItem_Gold", "x5"), ("RewardItem_Glid", "x1"));
			Assert.Equal((diamonds + 5, 1), (Diamonds, Gild));
			Assert.False(TestGame.Shows(Boxes + "Giftbox_Time/box_open_label"));
			// The next wait is an hour; the pattern lets the timer have ticked down as far as
			// 00:59:50 while the test stepped.
			Assert.Matches("^(01:00:00|00:59:5.)$", TestGame.Label(Boxes + "Giftbox_Time/satte_progress/time_label"));

			// The top bar's counters, held while the challenge window is open, take them as it closes.
			game.Click(TestGame.PopUps + "ChallengeView/WindowAnima/CloseBtn");
			game.StepUntil(() => TestGame.Label(TestGame.Main + "MainTopView/Diamond_Num_Label") == (diamonds + 5).ToString()
				&& TestGame.Label(TestGame.Main + "MainTopView/_GildRoot/GildDisplay/Number") == "1", 10f);
		}

		[Fact]
		public void TaskRewardPointsFillTheAchievementBoxAtItsRequirementItOpensAndSpendsThem()
		{
			TestGame game = TestGame.StartToMainView();
			game.UnlockPoultryFarm();
			// 90 of the box's 100 points; the task's 10 bring it to exactly its requirement.
			GiftBoxes.ChangeAchieventPoint(90);
			// The first main task, own 25 of the first business, gives 10 points.
			Singleton<InstanceManager>.Instance.ProductManager.BuyProduct("1", 24);
			OpenChallenges(game);
			string bar = Boxes + "Giftbox_Achievement/satte_progress/GiftBoxProgess/";
			Assert.Equal("90/100", TestGame.Label(bar + "progress_label"));

			// Claiming the task opens the reward window that the next two taps step through.
			game.Click(TestGame.PopUps + "ChallengeView/WindowAnima/Content/TaskView/Scroll View/Grid/MainTaskItem/Progress/ClaimBtn", 1f);
			// The reward window shows the diamonds, then the points; its close sends the points flying to the bar.
			game.Click(TestGame.PopUps + "TaskRewardView/_MaskObj", 1f);
			Assert.Equal("x10", TestGame.Label(TestGame.PopUps + "TaskRewardView/_NumberLabel"));
			// The flying box landing pulses the bar's icon once.
			int pulses = 0;
			// Hooked up before the tap that starts the flight, so the pulse cannot be missed.
			GameHost.Find(bar + "icon").GetComponent<TweenScale>().onFinished.Add(new EventDelegate(() => pulses++));
			game.Click(TestGame.PopUps + "TaskRewardView/_MaskObj");
			game.StepUntil(() => pulses == 1, 3f);
			game.StepUntil(() => TestGame.Shows(Boxes + "Giftbox_Achievement/box_open_label"), 3f);
			Assert.Equal(100, GiftBoxes.AchievementPoint);
			int diamonds = Diamonds;

			OpenBox(game, "Giftbox_Achievement", ("RewardItem_Gold", "x10"), ("RewardItem_Glid", "x2"));
			// Opening spends the points, 100 down to 0, and this box's x2 gild card leaves the
			// gild at 2.
			Assert.Equal((diamonds + 10, 2, 0), (Diamonds, Gild, GiftBoxes.AchievementPoint));
			// With the points spent, the bar shows the next requirement, 300.
			Assert.Equal("0/300", TestGame.Label(bar + "progress_label"));
		}

		[Fact]
		public void ABoxWithPointsFirstRevealsEachCardAndItsTimeCardCountsOne()
		{
			TestGame game = TestGame.StartToMainView();
			game.UnlockPoultryFarm();
			// Set before the points arrive, so the box draws from this reward list when opened.
			GiftBoxes.AchievemntGiftBoxViewModel.config.rewards = "5-10|1-5|3-3";
			GiftBoxes.ChangeAchieventPoint(100);
			OpenChallenges(game);
			OpenBox(game, "Giftbox_Achievement", ("RewardItem_Gold", "x5"), ("RewardItem_Time", "x1"));
		}

		[Fact]
		public void TheAchievementBarAnimatesDownToALowerValueToo()
		{
			TestGame game = TestGame.StartToMainView();
			game.UnlockPoultryFarm();
			GiftBoxes.ChangeAchieventPoint(90);
			OpenChallenges(game);
			string bar = Boxes + "Giftbox_Achievement/satte_progress/GiftBoxProgess";
			// Called on the bar directly, from 90 down to 40; the label must follow within 2 s.
			GameHost.Find(bar).GetComponent<GiftBoxProgess>().SetValueAnim(40);
			game.StepUntil(() => TestGame.Label(bar + "/progress_label") == "40/100", 2f);
		}
	}
}
