/*
 * Follows a cold start from the loading screen into the main scene, then a restart. It also checks
 * that every way of naming a singleton gives the same object. The step callback appends the
 * loading label's text only when it differs from the last entry, so shown holds each distinct
 * value once and in order. That list must end at 100% and have more than ten entries.
 */
using System.Collections.Generic;
using Jalsarix;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void LoadingScreenCountsToFullThenMainSceneLoadsAndVersionIsSaved()
		{
			TestGame game = new TestGame();
			List<string> shown = new List<string>();
			game.StepUntil(() => TestGame.SceneIs(GameHost.MainScene), 30f, () =>
			{
				GameObject label = GameHost.Find("InitView/loadingLabel");
				// Skips ticks where InitView is already gone or the text has not changed since the
				// last recorded value.
				if (label != null && (shown.Count == 0 || shown[shown.Count - 1] != label.GetComponent<UILabel>().text))
					shown.Add(label.GetComponent<UILabel>().text);
			});
			Assert.Equal("100%", shown[shown.Count - 1]);
			Assert.True(shown.Count > 10, "the label counts up");
			Assert.NotNull(GameHost.Find("GameManager"));
			Assert.Null(GameHost.Find("InitView"));
			Assert.Equal(Application.version, CommonDataManager.Instance.VersopnCode);
			Assert.True(Singleton<CommonDataManager>.Instance.CanApplyMapLevelForNewUser);

			// A later start keeps the saved version and does not set the first-install options again.
			CommonDataManager.Instance.CanApplyMapLevelForNewUser = false;
			game = game.Restart();
			Assert.Equal(Application.version, CommonDataManager.Instance.VersopnCode);
			game.StepUntil(() => TestGame.SceneIs(GameHost.MainScene));
			Assert.False(CommonDataManager.Instance.CanApplyMapLevelForNewUser);
		}

		[Fact]
		public void EveryNameOfASingletonGivesOneInstance()
		{
			new TestGame();
			// global:: and Jalsarix. pick the two generic singleton types sharing a name; both
			// must resolve to the same CommonDataManager and LocalizationManager instances.
			Assert.Same(CommonDataManager.Instance, global::Singleton<CommonDataManager>.Instance);
			Assert.Same(Jalsarix.Singleton<CommonDataManager>.Instance, CommonDataManager.Instance);
			Assert.Same(global::MonoSingleton<Logic.Localization.LocalizationManager>.Instance, Jalsarix.MonoSingleton<Logic.Localization.LocalizationManager>.Instance);
		}
	}
}
