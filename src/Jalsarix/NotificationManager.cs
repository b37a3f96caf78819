using System.Collections.Generic;

namespace Jalsarix
{
	/// <summary>
	/// A message by id: name is the id it was sent under, param what the sender passed with it.
	/// </summary>
	public class Notification
	{
		public uint name;

		public object[] param;

		public Notification(uint name, object[] param)
		{
			this.name = name;
			this.param = param ?? new object[0];
		}
	}

	/// <summary>
	/// Delivers each message at once to the listeners registered for its id.
	/// </summary>
	public class NotificationManager : Singleton<NotificationManager>
	{
		public delegate void NotificationDelegate(Notification notification);

		private readonly Dictionary<uint, NotificationDelegate> _listeners = new Dictionary<uint, NotificationDelegate>();

		public void RegisterListener(uint id, NotificationDelegate listener)
		{
			NotificationDelegate listeners;
			_listeners.TryGetValue(id, out listeners);
			_listeners[id] = listeners + listener;
		}

		public void RemoveListener(uint id, NotificationDelegate listener)
		{
			NotificationDelegate listeners;
			if (_listeners.TryGetValue(id, out listeners))
				_listeners[id] = listeners - listener;
		}

		public void SendNotification(uint id, params object[] param)
		{
			NotificationDelegate listeners;
			if (_listeners.TryGetValue(id, out listeners) && listeners != null)
				listeners(new Notification(id, param));
		}
	}
}
