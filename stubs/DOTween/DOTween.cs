// Stand-in for DOTween (DG.Tweening): the game runs DOPath on the engine's frames and calls OnComplete at its end;
// the other members serve only DOTween's own examples (Sequences, Basics) and are plain.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public enum LogBehaviour
	{
		Default,
		Verbose,
		ErrorsOnly
	}

	public enum PathType
	{
		Linear,
		CatmullRom
	}

	public enum PathMode
	{
		Ignore,
		Full3D,
		TopDown2D,
		Sidescroller2D
	}

	public abstract class Tween
	{
		internal float duration;
		internal TweenCallback onComplete;
	}

	/// <summary>A tween of one value, run by the hidden runner: each frame applies the 0..1 position; at the end OnComplete runs.</summary>
	public class Tweener : Tween
	{
		private readonly Action<float> mApply;
		internal float elapsed;

		internal Tweener(float duration, Action<float> apply)
		{
			this.duration = duration;
			mApply = apply;
		}

		/// <summary>Advances by deltaTime; true once the end is reached.</summary>
		internal bool Advance(float deltaTime)
		{
			elapsed += deltaTime;
			float t = duration > 0f ? Mathf.Min(elapsed / duration, 1f) : 1f;
			// DOTween's default ease, OutQuad.
			mApply(1f - (1f - t) * (1f - t));
			if (t < 1f)
				return false;
			if (onComplete != null)
				onComplete();
			return true;
		}
	}

	public sealed class Sequence : Tween
	{
		public Sequence Append(Tween t) => this;

		public Sequence Join(Tween t) => this;

		public Sequence Insert(float atPosition, Tween t) => this;
	}

	public static class DOTween
	{
		private static readonly List<Tweener> s_tweens = new List<Tweener>();
		private static Runner s_runner;

		/// <summary>The hidden object whose Update advances the tweens.</summary>
		private class Runner : MonoBehaviour
		{
			void Update()
			{
				foreach (Tweener t in s_tweens.ToArray())
					if (t.Advance(Time.deltaTime))
						s_tweens.Remove(t);
			}
		}

		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
		}

		internal static Tweener Run(float duration, Action<float> apply)
		{
			if (s_runner == null)
			{
				// A destroyed runner (a reset of the engine) takes its tweens with it.
				s_tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_runner = go.AddComponent<Runner>();
			}
			Tweener tweener = new Tweener(duration, apply);
			s_tweens.Add(tweener);
			return tweener;
		}

		public static Sequence Sequence() => new Sequence();

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) => new Tweener(duration, t => { });
	}

	public static class TweenSettingsExtensions
	{
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween => t;

		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween => t;

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static float Duration(this Tween t, bool includeLoops = true) => t.duration;
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => new Tweener(duration, t => { });

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) => new Tweener(duration, t => { });

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) => new Tweener(duration, t => { });

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) => new Tweener(duration, t => { });

		public static Tweener DOScaleY(this Transform target, float endValue, float duration) => new Tweener(duration, t => { });

		/// <summary>Moves from the current position through the waypoints along straight lines at an even speed.</summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
			PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			List<Vector3> points = new List<Vector3> { target.position };
			points.AddRange(path);
			float length = 0f;
			for (int i = 1; i < points.Count; i++)
				length += Vector3.Distance(points[i - 1], points[i]);
			return DOTween.Run(duration, t =>
			{
				float left = t * length;
				for (int i = 1; i < points.Count; i++)
				{
					float segment = Vector3.Distance(points[i - 1], points[i]);
					if (left <= segment || i == points.Count - 1)
					{
						target.position = Vector3.LerpUnclamped(points[i - 1], points[i], segment > 0f ? left / segment : 1f);
						return;
					}
					left -= segment;
				}
			});
		}
	}
}
