// Stand-in for Unity's player loop: the scene's root objects, the script lifecycle called by reflection
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), input in the update, coroutines, Invoke,
// end-of-frame destruction and scene loads. The start (or a test) calls Frame once per frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal class InvokeEntry
		{
			public string method;
			public float at;
			public float repeat;
		}

		private static readonly List<GameObject> s_roots = new List<GameObject>();
		private static readonly List<(Object obj, float at)> s_destroyQueue = new List<(Object, float)>();
		private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		private static readonly List<Action> s_input = new List<Action>();

		internal static void RegisterRoot(GameObject go)
		{
			if (!s_roots.Contains(go))
				s_roots.Add(go);
		}

		internal static void UnregisterRoot(GameObject go) => s_roots.Remove(go);

		/// <summary>Input (a click) delivered inside the next frame's update, where NGUI's camera delivers it.</summary>
		public static void DeliverInUpdate(Action input) => s_input.Add(input);

		internal static IEnumerable<GameObject> Roots() => s_roots.ToList();

		internal static IEnumerable<GameObject> AllGameObjects()
		{
			foreach (GameObject root in s_roots.ToList())
				foreach (GameObject go in Walk(root))
					yield return go;
		}

		private static IEnumerable<GameObject> Walk(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.m_children.ToList())
				foreach (GameObject g in Walk(child.gameObject))
					yield return g;
		}

		/// <summary>The root objects of the scene, for the start's screen listing.</summary>
		public static GameObject[] RootObjects => s_roots.Where(r => r != null).ToArray();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					.OrderBy(m => m.GetParameters().Length)
					.FirstOrDefault();
				if (found != null)
					break;
			}
			s_methods[(type, name)] = found;
			return found;
		}

		internal static object Invoke(object c, string name, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
				return null;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
				object result = m.Invoke(c, args);
				// Unity runs Start as a coroutine when it returns IEnumerator, but Awake and
				// OnEnable cannot be coroutines there; this stub starts all three.
				if (result is System.Collections.IEnumerator routine && c is MonoBehaviour mb && (name == "Start" || name == "OnEnable" || name == "Awake"))
					mb.StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		private static bool Runs(Component c) => !(c is Behaviour b) || b.m_enabled;

		/// <summary>Awake and OnEnable for one component that has just become active.</summary>
		internal static void Activate(Component c)
		{
			if (c.m_destroyed || c.m_gameObject == null || !c.m_gameObject.activeInHierarchy)
				return;
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				if (c is MonoBehaviour)
					Invoke(c, "Awake");
			}
			if (c is Behaviour b && b.m_enabled && !c.m_enabledCalled && c.m_gameObject.activeInHierarchy && !c.m_destroyed)
			{
				c.m_enabledCalled = true;
				if (c is MonoBehaviour)
					Invoke(c, "OnEnable");
			}
		}

		internal static void Deactivate(Component c)
		{
			if (c.m_enabledCalled)
			{
				c.m_enabledCalled = false;
				if (c is MonoBehaviour)
					Invoke(c, "OnDisable");
			}
			if (c is MonoBehaviour mb)
				mb.StopAllCoroutines();
		}

		internal static void ActivateHierarchy(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.m_components.ToList())
				Activate(c);
			foreach (Transform child in go.transform.m_children.ToList())
				ActivateHierarchy(child.gameObject);
		}

		private static void DeactivateHierarchy(GameObject go)
		{
			foreach (Component c in go.m_components.ToList())
				Deactivate(c);
			foreach (Transform child in go.transform.m_children.ToList())
				if (child.gameObject.m_activeSelf)
					DeactivateHierarchy(child.gameObject);
		}

		internal static void OnActiveChanged(GameObject go, bool before)
		{
			bool now = go.activeInHierarchy;
			if (!before && now)
				ActivateHierarchy(go);
			else if (before && !now)
				DeactivateHierarchy(go);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (b.m_gameObject == null || !b.m_gameObject.activeInHierarchy)
				return;
			if (b.m_enabled)
				Activate(b);
			else if (b.m_enabledCalled)
			{
				b.m_enabledCalled = false;
				if (b is MonoBehaviour)
					Invoke(b, "OnDisable");
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay) => s_destroyQueue.Add((obj, Time.time + delay));

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
					DeactivateHierarchy(go);
				DestroyTree(go);
				if (go.transform.m_parent != null)
					go.transform.m_parent.m_children.Remove(go.transform);
				s_roots.Remove(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform removes its whole GameObject here, while Unity refuses
				// and logs that Destroy must be called on the GameObject instead.
				if (c is Transform)
				{
					DestroyNow(c.gameObject);
					return;
				}
				Deactivate(c);
				if (c.m_awoken && c is MonoBehaviour)
					Invoke(c, "OnDestroy");
				c.m_destroyed = true;
				c.m_gameObject?.m_components.Remove(c);
			}
			else
				obj.m_destroyed = true;
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.m_children.ToList())
				DestroyTree(child.gameObject);
			foreach (Component c in go.m_components.ToList())
			{
				if (c.m_awoken && c is MonoBehaviour)
					Invoke(c, "OnDestroy");
				c.m_destroyed = true;
			}
			go.m_destroyed = true;
		}

		private static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in AllGameObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour mb && !mb.m_destroyed)
						list.Add(mb);
			}
			return list;
		}

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void Frame(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour mb in live)
			{
				if (!mb.m_started && mb.m_awoken && Runs(mb) && mb.gameObject != null && mb.gameObject.activeInHierarchy && !mb.m_destroyed)
				{
					mb.m_started = true;
					Invoke(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in live)
				if (mb.m_started && Runs(mb) && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
					Invoke(mb, "Update");
			List<Action> input = s_input.ToList();
			s_input.Clear();
			foreach (Action deliver in input)
				deliver();
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				foreach (InvokeEntry entry in mb.m_invokes.ToList())
				{
					if (Time.time < entry.at || mb.m_destroyed)
						continue;
					if (entry.repeat > 0f)
						entry.at += entry.repeat;
					else
						mb.m_invokes.Remove(entry);
					Invoke(mb, entry.method);
				}
			}
			foreach (MonoBehaviour mb in AllBehavioursWithCoroutines())
				foreach (Coroutine co in mb.m_coroutines.ToList())
					if (co.Ready())
						co.Step();
			SceneManagement.SceneManager.Tick();
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.m_started && Runs(mb) && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
					Invoke(mb, "LateUpdate");
			foreach (MonoBehaviour mb in AllBehavioursWithCoroutines())
				foreach (Coroutine co in mb.m_coroutines.ToList())
					if (co.WaitsForEndOfFrame && !co.m_done)
						co.ResumeAtEndOfFrame();
			// Queued destroys run after the end-of-frame coroutines here, whereas in Unity objects
			// destroyed in a frame are gone before those coroutines resume.
			foreach ((Object obj, float at) in s_destroyQueue.ToList())
			{
				if (Time.time + 1e-6f < at)
					continue;
				s_destroyQueue.Remove((obj, at));
				DestroyNow(obj);
			}
			SceneManagement.SceneManager.EndOfFrame();
		}

		private static List<MonoBehaviour> AllBehavioursWithCoroutines()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in AllGameObjects())
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour mb && mb.m_coroutines.Count > 0)
						list.Add(mb);
			return list;
		}

		/// <summary>Destroys every object, kept ones too, and clears time: a fresh start for a test.</summary>
		public static void Reset()
		{
			foreach (GameObject root in s_roots.ToList())
				DestroyNow(root);
			s_roots.Clear();
			s_destroyQueue.Clear();
			s_input.Clear();
			Time.Reset();
			SceneManagement.SceneManager.Reset();
		}

		/// <summary>Destroys the roots that DontDestroyOnLoad does not keep, as a scene load does.</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject root in s_roots.ToList())
				if (!root.m_keepOnLoad)
					DestroyNow(root);
		}
	}
}
