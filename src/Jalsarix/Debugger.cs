using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// The game's log, written to the engine's console.
	/// </summary>
	public static class Debugger
	{
		public static void Log(object message)
		{
			Debug.Log(message);
		}

		public static void LogError(object message)
		{
			Debug.LogError(message);
		}
	}
}
