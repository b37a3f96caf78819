using UnityEngine;

/// <summary>
/// The flowing light over an activity icon's texture; shown and hidden through its game object.
/// Textures are not drawn here, so it has nothing of its own to do.
/// </summary>
public class EffectFlowLightForTex : MonoBehaviour
{
}
