/*
 * Checks that bottom props from a wheel win or a task reward are counted and kept across a
 * restart. It also checks that a wheel win counts when the server was stopped before the game
 * started.
 */
using Jalsarix;
using Xunit;

namespace Game.Tests
{
	public class BottomPropTests
	{
		private static BottomPropsManager Props => Singleton<InstanceManager>.Instance.BottomPropsManager;

		/// <summary>
		/// Reports the wheel closed on the free slot type with the given id; the test relies on
		/// this adding one of that prop.
		/// </summary>
		private static void WinPropOnTheWheel(int id) => Singleton<SlotsManager>.Instance.OnSuccClosedSlotView(SlotView.SlotsType.FreeType, id, 3, "");

		[Fact]
		public void APropFromATaskOrTheWheelIsKeptAfterARestart()
		{
			using (new TestServer())
			{
				TestGame game = TestGame.StartToMainView();
				// Waiting for the remote prop list means the wins below land after it exists,
				// unlike the second test.
				game.StepUntil(() => Singleton<RemoteDataManager>.Instance.BottomProps != null, 30f, TestServer.Pause);
				WinPropOnTheWheel(1);
				FreeBonusTask task = new FreeBonusTask();
				// Task 106 of type 10 needs one step and rewards type 3 with number 3; the asserts
				// below show that claiming it adds one prop with id 3.
				task.TaskInit(new TaskModel { id = 106, type = 10, needNumber = 1, des = "{0}" }, 1, new[] { new TaskRewardNumModel { type = 3, number = 3 } });
				task.OnClickReward();
				// The wait lets both rewards settle before they are counted.
				game.Wait(1f);
				Assert.Equal(1, Props.GetPropCount(1));
				Assert.Equal(1, Props.GetPropCount(3));

				game = game.Restart();
				// A restart is ready for checks once the main top view exists again.
				game.StepUntil(() => Player.GameHost.Find(TestGame.Main + "MainTopView") != null);
				Assert.Equal(1, Props.GetPropCount(1));
				Assert.Equal(1, Props.GetPropCount(3));
			}
		}

		[Fact]
		public void BeforeTheRemotePropListAPropIsKept()
		{
			using (TestServer server = new TestServer())
			{
				// With the server stopped before the start, the remote prop list never arrives, so
				// the win is counted without it.
				server.Stop();
				TestGame game = TestGame.StartToMainView();
				TestServer.WaitReal(game, 0.5);
				WinPropOnTheWheel(1);
				Assert.Equal(1, Props.GetPropCount(1));
			}
		}
	}
}
