using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Starts the game as the player does, in a save folder of its own, and steps fixed frames.</summary>
	public sealed class TestGame
	{
		public const float Delta = 1f / 60f;

		public string SaveFolder { get; }

		public TestGame(string saveFolder = null, string scene = GameHost.LoadingScene)
		{
			SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Debug.Verbose = false;
			ClearSingletons();
			GameHost.Start(SaveFolder, scene);
		}

		/// <summary>Steps frames until the condition holds; fails after the given seconds of game time.</summary>
		public void StepUntil(Func<bool> condition, float seconds = 30f, Action eachFrame = null)
		{
			for (float t = 0f; t < seconds; t += Delta)
			{
				if (condition())
					return;
				GameHost.Step(Delta);
				eachFrame?.Invoke();
			}
			Assert.True(condition(), "condition not reached in " + seconds + " s");
		}

		public const string Main = "UI Root/FixedRoot/MainView/";
		public const string Rows = Main + "Products/Scroll View/Table/";
		public const string PopUps = "UI Root/PopUpRoot/";

		/// <summary>Starts the game and steps until the main screen shows.</summary>
		public static TestGame StartToMainView(string saveFolder = null)
		{
			TestGame game = new TestGame(saveFolder);
			game.StepUntil(() => GameHost.Find(Main + "MainTopView") != null);
			game.Wait(0.5f);
			return game;
		}

		/// <summary>Unlocks the poultry farm (business 2), which opens the bottom bar's video, shop and map buttons.</summary>
		public void UnlockPoultryFarm()
		{
			Jalsarix.Singleton<InstanceManager>.Instance.ProductManager.BuyProduct(GameConst.POULTRY_FARMING, 1);
			Wait(0.1f);
		}

		public static string Label(string path)
		{
			GameObject go = GameHost.Find(path);
			Assert.True(go != null && go.activeInHierarchy, "no active object at " + path);
			return go.GetComponent<UILabel>().text;
		}

		public static bool Shows(string path)
		{
			GameObject go = GameHost.Find(path);
			return go != null && go.activeInHierarchy;
		}

		public void Click(string path, float thenWait = 0.1f)
		{
			Assert.True(GameHost.Click(path), "no active object at " + path);
			Wait(thenWait);
		}

		public void Wait(float seconds)
		{
			for (float t = 0f; t < seconds; t += Delta)
				GameHost.Step(Delta);
		}

		/// <summary>Quits (saving) and starts again on the same save folder.</summary>
		public TestGame Restart()
		{
			GameHost.Quit();
			return new TestGame(SaveFolder);
		}

		public static bool SceneIs(string name) => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == name;

		/// <summary>A new process has no singletons yet; a test in the same process gets the same.</summary>
		private static void ClearSingletons()
		{
			// The ad SDK's static callbacks would still call a former test's AdRewardManager.
			DalbeBex.DalbeBexAds.RewardedVideoAdDidLoad = null;
			DalbeBex.DalbeBexAds.RewardedVideoAdDidClose = null;
			Assembly game = typeof(InitView).Assembly;
			foreach (Type t in game.GetTypes().Where(t => t.IsClass && !t.IsGenericTypeDefinition))
			{
				foreach (Type generic in new[] { typeof(Jalsarix.Singleton<>), typeof(Jalsarix.MonoSingleton<>) })
				{
					Type closed;
					try { closed = generic.MakeGenericType(t); } catch (ArgumentException) { continue; }
					closed.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
				}
			}
		}
	}
}
