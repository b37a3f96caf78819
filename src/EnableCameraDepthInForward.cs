using UnityEngine;

/// <summary>
/// Attach this script to a camera to make it render a depth texture
/// when no depth texture mode is set.
/// See this thread:
/// http://forum.unity3d.com/threads/49514-Depth-Texture-and-forward-rendering-path
/// </summary>
[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{

    void Start()
    {
        Set();
    }

    void Set()
    {
        // Only an unset mode is changed, so any depth texture mode already chosen for the camera
        // is kept.
        if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
        {
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
