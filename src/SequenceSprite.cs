using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A frame sequence on its UISprite (frames SpritePrefix1 .. SpritePrefix{SpriteCount}), played
/// as a loop every LoopIntervalTime seconds while enabled. As with the engine's animations here, a
/// loop finishes as soon as it starts: the sprite is left on its first frame and OnLoopEnd fires.
/// </summary>
public class SequenceSprite : MonoBehaviour
{
	public string SpritePrefix;
	public int SpriteCount;
	public float LoopIntervalTime;
	public UnityEvent OnLoopEnd = new UnityEvent();

	private float waitTime;

	void Update()
	{
		waitTime -= Time.deltaTime;
		if (waitTime <= 0f)
		{
			RePlayOnce();
		}
	}

	/// <summary>Back to the first frame; the next loop plays after LoopIntervalTime.</summary>
	public void Reset()
	{
		waitTime = LoopIntervalTime;
		ShowFirstFrame();
	}

	public void RePlayOnce()
	{
		waitTime = LoopIntervalTime;
		ShowFirstFrame();
		OnLoopEnd.Invoke();
	}

	private void ShowFirstFrame()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && SpriteCount > 0)
		{
			sprite.spriteName = SpritePrefix + 1;
		}
	}
}
