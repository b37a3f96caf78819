/*
 * Checks the skip entry in the activity grid. With six businesses it stays hidden, and it appears
 * within 11 seconds of unlocking the seventh. A click on it moves the business list's scroll bar
 * from 0 to 1. The challenges window is then spawned directly, and its private HandleNoti is
 * invoked by reflection with an UpdateSkipItemNumber notification carrying 2. ManyMoneyView
 * appears only after that window is destroyed, and closes again within 5 seconds.
 */
using Jalsarix;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SkipTests
	{
		private const string Entry = TestGame.Main + "Activity/_Grid/08_Skip";

		[Fact]
		public void TheSkipEntryAtItsPositionScrollsTheBusinessesToTheirEndAndSkipsReceivedFlyToIt()
		{
			TestGame game = FreeBonusTests.StartWithBusinesses(6);
			game.Wait(11f);
			Assert.False(TestGame.Shows(Entry));
			FreeBonusTests.Unlock(game, 7);
			game.StepUntil(() => TestGame.Shows(Entry), 11f);
			// TrimEnd drops the trailing slash of the Rows path, so Find returns the scroll object
			// itself rather than failing on an empty child name.
			UIScrollBar bar = GameHost.Find(TestGame.Rows.TrimEnd('/')).GetComponent<UIScrollBar>();
			Assert.Equal(0f, bar.value);

			game.Click(Entry, 0.1f);
			game.StepUntil(() => bar.value == 1f, 1f);

			// The challenges window (its prefab comes with the tasks issue) adds up the skips received and sends them at its close.
			ChallengesView challenges = Prefabs.Spawn("ChallengesView", typeof(ChallengesView)).GetComponent<ChallengesView>();
			typeof(ChallengesView).GetMethod("HandleNoti", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(challenges, new object[] { new Notification(NotifyTypes.UpdateSkipItemNumber, new object[] { 2 }) });
			Assert.False(TestGame.Shows(TestGame.PopUps + "ManyMoneyView"));
			challenges.DestroyWindow();
			game.StepUntil(() => TestGame.Shows(TestGame.PopUps + "ManyMoneyView"), 1f);
			game.StepUntil(() => !TestGame.Shows(TestGame.PopUps + "ManyMoneyView"), 5f);
		}
	}
}
