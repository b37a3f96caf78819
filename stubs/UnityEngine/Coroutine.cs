// Stand-in for Unity's coroutines and yield instructions: null, WaitForSeconds, WaitForEndOfFrame,
// nested enumerators, Coroutine, AsyncOperation and CustomYieldInstruction, stepped by EngineLoop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current => null;

		public bool MoveNext() => keepWaiting;

		public void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float m_until;

		public WaitForSecondsRealtime(float time)
		{
			m_until = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting => Time.realtimeSinceStartup < m_until;
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly System.Func<bool> m_predicate;

		public WaitUntil(System.Func<bool> predicate)
		{
			m_predicate = predicate;
		}

		public override bool keepWaiting => !m_predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly System.Func<bool> m_predicate;

		public WaitWhile(System.Func<bool> predicate)
		{
			m_predicate = predicate;
		}

		public override bool keepWaiting => m_predicate();
	}

	public class AsyncOperation : YieldInstruction
	{
		internal float m_progress;
		internal bool m_isDone;

		public bool allowSceneActivation { get; set; } = true;

		public float progress => m_progress;

		public bool isDone => m_isDone;

		public int priority { get; set; }

		public event System.Action<AsyncOperation> completed;

		internal void Finish()
		{
			m_progress = 1f;
			m_isDone = true;
			completed?.Invoke(this);
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour m_owner;
		private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		private object m_wait;
		private float m_resumeAt;
		private int m_readyFrame;
		internal bool m_done;

		internal IEnumerator Root { get; }

		internal string MethodName { get; }

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			Root = routine;
			MethodName = routine?.GetType().Name;
			if (routine != null)
				m_stack.Push(routine);
			else
				m_done = true;
		}

		internal bool WaitsForEndOfFrame => m_wait is WaitForEndOfFrame;

		internal void Stop()
		{
			m_done = true;
			m_stack.Clear();
			m_owner.m_coroutines.Remove(this);
		}

		internal bool Ready()
		{
			if (m_done)
				return false;
			switch (m_wait)
			{
				case null:
					return Time.frameCount >= m_readyFrame;
				case WaitForSeconds _:
					return Time.time >= m_resumeAt;
				case WaitForEndOfFrame _:
					return false;
				case Coroutine other:
					return other.m_done;
				case AsyncOperation op:
					return op.isDone;
				// WaitForFixedUpdate gets no special handling here: it falls to this case and
				// resumes next frame, like any unknown yield value.
				default:
					return Time.frameCount >= m_readyFrame;
			}
		}

		internal void Step()
		{
			while (!m_done && m_stack.Count > 0)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (m_done)
					return;
				if (!more)
				{
					m_stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested && !(current is CustomYieldInstruction))
				{
					m_stack.Push(nested);
					continue;
				}
				if (current is CustomYieldInstruction custom)
				{
					m_stack.Push(custom);
					m_wait = null;
					m_readyFrame = Time.frameCount + 1;
					return;
				}
				m_wait = current;
				if (current is WaitForSeconds wait)
					m_resumeAt = Time.time + wait.m_seconds;
				m_readyFrame = Time.frameCount + 1;
				return;
			}
			if (!m_done)
			{
				m_done = true;
				m_owner.m_coroutines.Remove(this);
			}
		}

		internal void ResumeAtEndOfFrame()
		{
			m_wait = null;
			Step();
		}
	}
}
