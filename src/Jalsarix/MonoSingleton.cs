using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// A component with one instance: found in the scene or created on first use, and kept across scene
	/// loads. global::MonoSingleton&lt;T&gt; derives from this, so both names give the same instance.
	/// </summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Object.FindObjectOfType<T>();
					if (_instance == null)
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					Object.DontDestroyOnLoad(_instance.gameObject);
				}
				return _instance;
			}
		}

		/// <summary>A second copy, such as the one a reloaded scene brings, removes itself.</summary>
		protected virtual void Awake()
		{
			if (_instance == null)
			{
				_instance = this as T;
				Object.DontDestroyOnLoad(gameObject);
			}
			else if (_instance != this)
			{
				Object.Destroy(gameObject);
			}
		}
	}
}
