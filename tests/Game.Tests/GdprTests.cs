/*
 * Runs the demo scene and opens the consent dialog twice, closing it once by confirm and once by
 * cancel. It then checks the manager's log messages in order.
 */
using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GdprTests
	{
		[Fact]
		public void TheDemoShowsTheDialogWhoseConfirmAndCancelRaiseTheirEventsAndCloseIt()
		{
			TestGame game = new TestGame(scene: GameHost.DemoScene);
			List<string> logs = new List<string>();
			System.Action<string, string, LogType> log = (message, stack, type) => logs.Add(message);
			// The handler is removed in the finally block so that later tests in the process do
			// not keep adding to this list.
			Application.logMessageReceived += log;
			try
			{
				game.Wait(0.1f);
				foreach (string button in new[] { "_ConfirmBtn", "_CancelBtn" })
				{
					game.Click("Demo/show");
					Assert.True(TestGame.Shows("gdpr(Clone)/" + button));
					game.Click("gdpr(Clone)/" + button);
					Assert.False(TestGame.Shows("gdpr(Clone)"));
				}
				Assert.Equal(new[] { "GdprManagerOnOnShow", "GdprManagerOnOnConfirm", "GdprManagerOnOnShow", "GdprManagerOnOnCancel" },
					logs.FindAll(l => l.StartsWith("GdprManager")).ToArray());
			}
			finally
			{
				Application.logMessageReceived -= log;
			}
		}
	}
}
