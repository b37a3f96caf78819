// Stand-in for UnityEngine.Collider and BoxCollider: the shape and switch are kept; there is no physics.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField]
		private Vector3 m_size = Vector3.one;

		public Vector3 size
		{
			get { return m_size; }
			set { m_size = value; }
		}
	}
}
