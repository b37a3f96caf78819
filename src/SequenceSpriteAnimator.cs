using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A one-shot frame animation (the curtain of the career window) whose listeners hear its halfway
/// point. As with the engine's animations here it finishes as soon as it is played, so the
/// halfway point comes at once.
/// </summary>
public class SequenceSpriteAnimator : MonoBehaviour
{
	public UnityEvent OnAnimatorHalf = new UnityEvent();

	public void ReplayAnimtor()
	{
		OnAnimatorHalf.Invoke();
	}
}
