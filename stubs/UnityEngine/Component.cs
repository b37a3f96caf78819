// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: components on a GameObject, with the
// script lifecycle, coroutines and Invoke run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_enabledCalled;
		internal bool m_started;

		public GameObject gameObject => m_gameObject;

		public Transform transform => m_gameObject?.transform;

		public override string name
		{
			get { return m_gameObject?.name; }
			set { if (m_gameObject != null) m_gameObject.name = value; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public T GetComponent<T>() => m_gameObject.GetComponent<T>();

		public Component GetComponent(Type type) => m_gameObject.GetComponent(type);

		public Component GetComponent(string type) => m_gameObject.GetComponent(type);

		public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();

		public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();

		public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);

		public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => m_gameObject.GetComponentsInChildren(includeInactive, results);

		public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.SendMessage(methodName, value, options);

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.BroadcastMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				EngineLoop.OnEnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal readonly List<EngineLoop.InvokeEntry> m_invokes = new List<EngineLoop.InvokeEntry>();

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// This stub starts the routine even on an inactive object, whereas Unity refuses to
			// start a coroutine there and logs an error.
			Coroutine co = new Coroutine(this, routine);
			m_coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine((IEnumerator)EngineLoop.Invoke(this, methodName, value));
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in m_coroutines.ToArray())
				if (co.Root == routine)
					co.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in m_coroutines.ToArray())
				if (co.MethodName == methodName)
					co.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in m_coroutines.ToArray())
				co.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			m_invokes.Add(new EngineLoop.InvokeEntry { method = methodName, at = Time.time + time, repeat = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			m_invokes.Add(new EngineLoop.InvokeEntry { method = methodName, at = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke() => m_invokes.Clear();

		public void CancelInvoke(string methodName) => m_invokes.RemoveAll(i => i.method == methodName);

		public bool IsInvoking() => m_invokes.Count > 0;

		public bool IsInvoking(string methodName) => m_invokes.Exists(i => i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
