// Stand-in for UnityEngine.GameObject: hierarchy node holding components, active state and lookup.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		internal bool m_isAsset;
		private readonly Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_isAsset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset)
				EngineLoop.RegisterRoot(this);
		}

		public Transform transform => m_transform;

		public GameObject gameObject => this;

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws a
		/// UnityException when the tag is not defined in the tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool activeSelf => m_activeSelf;

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || m_isAsset || !m_activeSelf)
					return false;
				Transform parent = m_transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed)
				return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			EngineLoop.OnActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = AddComponentSilently(type);
			if (activeInHierarchy)
				EngineLoop.Activate(c);
			return c;
		}

		internal Component AddComponentSilently(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type) => m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed);

		public Component GetComponent(string type) => m_components.FirstOrDefault(c => c.GetType().Name == type && !c.m_destroyed);

		public T[] GetComponents<T>() => m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray();

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			Collect(this, includeInactive, results);
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy && !go.m_isAsset)
				return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.m_children.ToList())
				Collect(child.gameObject, includeInactive, found);
		}

		/// <summary>
		/// In this stub the walk up the parents also returns components on inactive objects, unlike
		/// Unity's overload without includeInactive, which skips inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		/// <summary>
		/// The options argument is ignored in this stub, so nothing is reported when no component
		/// has the method, unlike Unity, which logs an error under RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component c in m_components.ToList())
				if (c is MonoBehaviour mb && !c.m_destroyed)
					EngineLoop.Invoke(mb, methodName, value);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			SendMessage(methodName, value, options);
			foreach (Transform child in transform.m_children.ToList())
				if (child.gameObject.activeInHierarchy)
					child.gameObject.BroadcastMessage(methodName, value, options);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject root in EngineLoop.Roots())
			{
				if (!root.activeInHierarchy)
					continue;
				if (root.name == name)
					return root;
				GameObject found = FindIn(root, name);
				if (found != null)
					return found;
			}
			return null;
		}

		private static GameObject FindIn(GameObject go, string name)
		{
			if (name.Contains("/"))
			{
				int slash = name.IndexOf('/');
				if (go.name != name.Substring(0, slash))
					return null;
				Transform t = go.transform.Find(name.Substring(slash + 1));
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			foreach (Transform child in go.transform.m_children)
			{
				if (!child.gameObject.activeInHierarchy)
					continue;
				if (child.name == name)
					return child.gameObject;
				GameObject found = FindIn(child.gameObject, name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => EngineLoop.AllGameObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
	}
}
