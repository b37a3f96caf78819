using System;
using System.Collections;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The engine stand-in's rules that the game's animations and clicks rest on.</summary>
	public class EngineRuleTests
	{
		[Fact]
		public void AnEndAnimationNamedInAPlainSerializableFieldFinishesOnTheInstantiatedCopy()
		{
			new TestGame();
			GameObject prefab = Resources.Load<GameObject>(Path.Combine(AppContext.BaseDirectory, "Data", "EndAnimItem"));
			GameObject item = UnityEngine.Object.Instantiate(prefab);
			WindowTweenAnim anim = item.GetComponent<WindowTweenAnim>();
			bool finished = false;
			anim.SetAnimCallback(() => finished = true);
			anim.Play();
			for (int i = 0; i < 30 && !finished; i++)
				GameHost.Step(TestGame.Delta);
			Assert.True(finished);
			Assert.Null(prefab.transform.Find("Body").GetComponent<TweenScale>());
		}

		[Fact]
		public void WhatAClickDestroysIsGoneByTheEndOfTheFrameItIsDeliveredIn()
		{
			new TestGame();
			GameObject box = Prefabs.Spawn("Box", typeof(UIRoot));
			GameObject first = new GameObject("First");
			first.transform.SetParent(box.transform, false);
			new GameObject("Second").transform.SetParent(box.transform, false);
			string seenNextFrame = null;
			UIEventListener.Get(first).onClick = go =>
			{
				UnityEngine.Object.Destroy(go);
				box.GetComponent<UIRoot>().StartCoroutine(NextFrame(() => seenNextFrame = box.transform.GetChild(0).name));
			};
			Assert.True(GameHost.Click("Box/First"));
			for (int i = 0; i < 3; i++)
				GameHost.Step(TestGame.Delta);
			Assert.Equal("Second", seenNextFrame);
		}

		private static IEnumerator NextFrame(Action then)
		{
			yield return null;
			then();
		}
	}
}
