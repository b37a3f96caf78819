// Stand-in for UnityEngine.Events: the UnityAction delegate and UnityEvent with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> m_listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => m_listeners.Add(call);

		/// <summary>
		/// Drops only the first match; Unity removes every matching entry.
		/// </summary>
		public void RemoveListener(UnityAction call) => m_listeners.Remove(call);

		public void RemoveAllListeners() => m_listeners.Clear();

		public void Invoke()
		{
			foreach (UnityAction call in m_listeners.ToArray())
				call();
		}
	}
}
