using UnityEngine;

/// <summary>
/// Scrolls a texture along itself (the conveyor belt of a product row): position is the offset in
/// texture lengths. Textures are not drawn here, so the offset is only kept.
/// </summary>
public class TextureFlowController : MonoBehaviour
{
	public float position;
}
