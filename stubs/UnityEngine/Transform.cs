// Stand-in for UnityEngine.Transform: parent/children, sibling order, lookup by path and positions
// (no rendering, so rotation does not move children).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
			set
			{
				if (m_parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 s = m_parent.lossyScale;
				Vector3 d = value - m_parent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 up => rotation * Vector3.up;

		public Vector3 right => rotation * Vector3.right;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root => m_parent == null ? this : m_parent.root;

		public int childCount => m_children.Count;

		public void SetParent(Transform newParent) => SetParent(newParent, true);

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (m_parent == newParent)
				return;
			bool before = gameObject.activeInHierarchy;
			Vector3 world = position;
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			else
				EngineLoop.UnregisterRoot(gameObject);
			m_parent = newParent;
			if (newParent != null)
			{
				newParent.m_children.Add(this);
				gameObject.m_isAsset = newParent.gameObject.m_isAsset;
			}
			else if (!gameObject.m_isAsset)
				EngineLoop.RegisterRoot(gameObject);
			if (worldPositionStays)
				position = world;
			EngineLoop.OnActiveChanged(gameObject, before);
		}

		public Transform GetChild(int index) => m_children[index];

		/// <summary>
		/// A root always gives 0 here, and SetSiblingIndex ignores roots; in Unity, root objects
		/// keep an order among the scene's roots, which both calls read and change.
		/// </summary>
		public int GetSiblingIndex() => m_parent == null ? 0 : m_parent.m_children.IndexOf(this);

		public void SetSiblingIndex(int index)
		{
			if (m_parent == null)
				return;
			m_parent.m_children.Remove(this);
			m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
		}

		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public void SetAsFirstSibling() => SetSiblingIndex(0);

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string path) => Find(path);

		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.m_parent)
				if (t == other)
					return true;
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform child in m_children.ToArray())
				child.SetParent(null);
		}

		/// <summary>
		/// Adds straight to localPosition here; Unity's Translate moves along the object's own axes
		/// in world units.
		/// </summary>
		public void Translate(Vector3 translation) => localPosition += translation;

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 d = p - position;
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}

		public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
	}
}
