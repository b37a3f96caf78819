// Stand-in for NGUI's tweens: UITweener (runs on the engine's frames, fires onFinished) and TweenAlpha/Position/Scale/Rotation/Transform.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Runs from 'from' to 'to' over duration after delay, shaped by animationCurve, in Once/Loop/PingPong style;
/// a Once tween ends disabled and runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Style style = Style.Once;

	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

	public float delay;

	public float duration = 1f;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private bool mStarted;
	private float mStartTime;
	private float mDuration;
	private float mAmountPerDelta = 1000f;
	private float mFactor;

	/// <summary>Factor change per second; its sign is the play direction.</summary>
	private float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	protected virtual void Start()
	{
		Update();
	}

	protected void Update()
	{
		float delta = Time.unscaledDeltaTime;
		float time = Time.unscaledTime;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime)
			return;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f)
				mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			// The handlers run from a copy, so they may clear or refill onFinished; the lasting ones are kept.
			List<EventDelegate> finished = onFinished;
			onFinished = new List<EventDelegate>();
			EventDelegate.Execute(finished);
			foreach (EventDelegate ed in finished)
				if (ed != null && !ed.oneShot)
					EventDelegate.Add(onFinished, ed, false);
		}
		else
			Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward)
			mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	public void PlayForward() => Play(true);

	public void PlayReverse() => Play(false);

	/// <summary>Back to the start of the current direction; the delay counts again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate del) => EventDelegate.Set(onFinished, del);

	public void AddOnFinished(EventDelegate.Callback del) => EventDelegate.Add(onFinished, del);

	/// <summary>The object's tween of type T (added if missing), reset to play forward once over duration after delay.</summary>
	public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.mDuration = duration;
		comp.delay = delay;
		comp.mAmountPerDelta = duration > 0f ? Mathf.Abs(1f / duration) : 1000f;
		comp.style = Style.Once;
		comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}
}

/// <summary>Tweens the alpha of the object's UIRect (or the first one below it).</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;

	public float to = 1f;

	private UIRect mRect;

	public float value
	{
		get
		{
			Cache();
			return mRect != null ? mRect.alpha : 1f;
		}
		set
		{
			Cache();
			if (mRect != null)
				mRect.alpha = value;
		}
	}

	private void Cache()
	{
		if (mRect == null)
			mRect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}

/// <summary>Tweens the local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;

	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}
}

/// <summary>Tweens the local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;

	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}
}

/// <summary>Tweens the local rotation between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;

	public Vector3 to;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}

/// <summary>Tweens position, rotation and scale from one transform (or the start values) to another.</summary>
public class TweenTransform : UITweener
{
	public Transform from;

	public Transform to;

	private Transform mTrans;
	private Vector3 mPos;
	private Vector3 mRot;
	private Vector3 mScale;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null)
			return;
		if (mTrans == null)
		{
			mTrans = transform;
			mPos = mTrans.position;
			mRot = mTrans.eulerAngles;
			mScale = mTrans.localScale;
		}
		Vector3 pos = from != null ? from.position : mPos;
		Vector3 rot = from != null ? from.eulerAngles : mRot;
		Vector3 scale = from != null ? from.localScale : mScale;
		mTrans.position = pos * (1f - factor) + to.position * factor;
		mTrans.eulerAngles = rot * (1f - factor) + to.eulerAngles * factor;
		mTrans.localScale = scale * (1f - factor) + to.localScale * factor;
	}
}
