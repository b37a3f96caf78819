// Stand-in for Thread Ninja's CielaSpike.Task: the stand-in has no worker threads, so the wrapped routine
// runs as a plain coroutine on the main thread and State follows it.
using System.Collections;

namespace CielaSpike
{
	public class Task : IEnumerator
	{
		private readonly IEnumerator m_routine;

		public Task(IEnumerator routine)
		{
			m_routine = routine;
		}

		public TaskState State { get; private set; }

		public object Current => m_routine.Current;

		public bool MoveNext()
		{
			State = TaskState.Running;
			bool more;
			try
			{
				more = m_routine.MoveNext();
			}
			catch
			{
				State = TaskState.Error;
				throw;
			}
			if (!more)
				State = TaskState.Done;
			return more;
		}

		public void Reset() => m_routine.Reset();
	}
}
