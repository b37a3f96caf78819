// Stand-in for the Spine runtime (Spine.Unity): a blank placeholder, nothing is drawn.
namespace Spine.Unity
{
	public class SkeletonAnimation : UnityEngine.MonoBehaviour
	{
	}
}
