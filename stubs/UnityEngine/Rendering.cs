// Stand-in for UnityEngine.Camera, DepthTextureMode, Renderer, Graphics and Gizmos: settings are kept,
// nothing is drawn.
using System;

namespace UnityEngine
{
	[Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2,
		MotionVectors = 4
	}

	public class Camera : Behaviour
	{
		public DepthTextureMode depthTextureMode { get; set; }
	}

	public class Renderer : Component
	{
		[SerializeField]
		private int m_sortingOrder;

		public int sortingOrder
		{
			get { return m_sortingOrder; }
			set { m_sortingOrder = value; }
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// Draws nothing here; Unity's Blit renders source into dest through mat.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}
}
