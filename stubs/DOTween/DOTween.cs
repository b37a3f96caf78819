// Stand-in for DOTween (DG.Tweening): tweens and sequences advanced on the engine's frames by a hidden runner, calling OnComplete when done.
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
		internal int loops = 1;
		internal LoopType loopType;
		internal bool isRelative;
		internal TweenCallback onComplete;
		internal bool started;
		internal bool complete;
		internal bool nested;
		internal float elapsed;

		/// <summary>Length with all loops; infinite loops (-1) never end.</summary>
		internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

		/// <summary>Moves to time seconds from the start (loops included): the start values are taken on the first
		/// call, the value of that moment is applied, and OnComplete runs once the end is reached.</summary>
		internal void Goto(float time)
		{
			if (!started)
			{
				started = true;
				Startup();
			}
			time = Mathf.Min(time, FullDuration);
			int loop = duration > 0f ? (int)(time / duration) : 0;
			float t = duration > 0f ? (time - loop * duration) / duration : 1f;
			if (loops >= 0 && loop >= loops)
			{
				loop = loops - 1;
				t = 1f;
			}
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
				t = 1f - t;
			Apply(t);
			if (!complete && time >= FullDuration)
			{
				complete = true;
				if (onComplete != null)
					onComplete();
			}
		}

		internal abstract void Startup();

		/// <summary>Applies the value at position t (0..1) of one loop.</summary>
		internal abstract void Apply(float t);
	}

	/// <summary>A tween of one value: at startup it reads the start value and builds the setter of a 0..1 position.</summary>
	public class Tweener : Tween
	{
		private readonly Func<bool, Action<float>> mSetup;
		private Action<float> mApply;

		internal Tweener(float duration, Func<bool, Action<float>> setup)
		{
			this.duration = duration;
			mSetup = setup;
			DOTween.Add(this);
		}

		internal override void Startup()
		{
			mApply = mSetup(isRelative);
		}

		// DOTween's default ease, OutQuad.
		internal override void Apply(float t)
		{
			mApply(1f - (1f - t) * (1f - t));
		}
	}

	/// <summary>Tweens placed on one timeline; the tweens put in it stop running on their own.</summary>
	public sealed class Sequence : Tween
	{
		private readonly List<(float at, Tween tween)> mItems = new List<(float, Tween)>();
		private float mLastAt;

		internal Sequence()
		{
			DOTween.Add(this);
		}

		public Sequence Append(Tween t) => Insert(duration, t);

		public Sequence Join(Tween t) => Insert(mLastAt, t);

		public Sequence Insert(float atPosition, Tween t)
		{
			t.nested = true;
			mItems.Add((atPosition, t));
			mLastAt = atPosition;
			duration = Mathf.Max(duration, atPosition + t.FullDuration);
			return this;
		}

		internal override void Startup()
		{
		}

		internal override void Apply(float t)
		{
			float time = t * duration;
			foreach ((float at, Tween tween) in mItems)
				if (tween.started || time >= at)
					tween.Goto(Mathf.Clamp(time - at, 0f, tween.FullDuration));
		}
	}

	public static class DOTween
	{
		private static readonly List<Tween> s_tweens = new List<Tween>();
		private static Runner s_runner;

		/// <summary>The hidden object whose Update advances the tweens.</summary>
		private class Runner : MonoBehaviour
		{
			void Update()
			{
				foreach (Tween t in s_tweens.ToArray())
				{
					if (t.nested)
						continue;
					t.elapsed += Time.deltaTime;
					t.Goto(t.elapsed);
				}
				s_tweens.RemoveAll(t => t.nested || t.complete);
			}
		}

		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			EnsureRunner();
		}

		private static void EnsureRunner()
		{
			if (s_runner != null)
				return;
			// A destroyed runner (a reset of the engine) takes its tweens with it.
			s_tweens.Clear();
			GameObject go = new GameObject("[DOTween]");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_runner = go.AddComponent<Runner>();
		}

		internal static void Add(Tween t)
		{
			EnsureRunner();
			s_tweens.Add(t);
		}

		public static Sequence Sequence() => new Sequence();

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return new Tweener(duration, relative =>
			{
				Vector3 from = getter();
				Vector3 to = relative ? from + endValue : endValue;
				return t => setter(Vector3.LerpUnclamped(from, to, t));
			});
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new Tweener(duration, relative =>
			{
				float from = getter();
				float to = relative ? from + endValue : endValue;
				return t => setter(Mathf.LerpUnclamped(from, to, t));
			});
		}
	}

	public static class TweenSettingsExtensions
	{
		/// <summary>loops -1 repeats forever.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		/// <summary>The end value is added to the start value.</summary>
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			t.isRelative = isRelative;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		/// <summary>Length of the tween, with its loops unless includeLoops is false.</summary>
		public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.FullDuration : t.duration;
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
			=> DOTween.To(() => target.position, x => target.position = x, endValue, duration);

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
			=> DOTween.To(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
			=> DOTween.To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
			=> DOTween.To(() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration);

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
			=> DOTween.To(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);

		/// <summary>Moves from the current position through the waypoints along straight lines at an even speed
		/// (a CatmullRom path is followed as straight lines too).</summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
			PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			return new Tweener(duration, relative =>
			{
				List<Vector3> points = new List<Vector3> { target.position };
				foreach (Vector3 p in path)
					points.Add(relative ? points[0] + p : p);
				float length = 0f;
				for (int i = 1; i < points.Count; i++)
					length += Vector3.Distance(points[i - 1], points[i]);
				return t =>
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
				};
			});
		}
	}
}
