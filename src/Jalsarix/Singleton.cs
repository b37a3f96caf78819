namespace Jalsarix
{
	/// <summary>
	/// A plain class with one instance, made on first use. global::Singleton&lt;T&gt; derives from this, so
	/// both names give the same instance.
	/// </summary>
	public class Singleton<T> where T : class, new()
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
					_instance = new T();
				return _instance;
			}
		}
	}
}
