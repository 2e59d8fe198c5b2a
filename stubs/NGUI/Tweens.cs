// Stand-in for NGUI's tweens (outside UI library, not rebuilt): UITweener, TweenAlpha, TweenScale, TweenPosition and TweenRotation run on game time in Update and call onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mDelayLeft = 0f;
	bool mForward = true;
	float mFactor = 0f;

	/// The start value shows from the first frame.
	protected virtual void Start()
	{
		if (!mStarted)
		{
			Sample(mFactor);
		}
	}

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f)
			{
				return;
			}
			// the part of the frame past the delay still counts
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		float step = duration > 0f ? delta / duration : 1f;
		mFactor += mForward ? step : -step;

		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f))
		{
			mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong && mFactor > 1f)
		{
			// bounce back from the end by the overshoot
			mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
			mForward = false;
		}
		else if (style == Style.PingPong && mFactor < 0f)
		{
			mFactor = -mFactor;
			mFactor -= Mathf.Floor(mFactor);
			mForward = true;
		}

		bool ended = mForward ? mFactor >= 1f : mFactor <= 0f;
		if (style == Style.Once && ended)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(mFactor);
		}
	}

	void Sample(float factor)
	{
		OnUpdate(Mathf.Clamp01(factor));
	}

	/// Applies the value at factor (0 = from, 1 = to).
	protected abstract void OnUpdate(float factor);

	/// Starts the tween again from the given factor, applied at once.
	public void Reset(float factor)
	{
		mStarted = false;
		mForward = true;
		mFactor = Mathf.Clamp01(factor);
		Sample(mFactor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// Fades the widget or panel on this object, else the first one below it.
	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponentInChildren<UIRect>();
		if (rect != null)
		{
			rect.alpha = Mathf.Lerp(from, to, factor);
		}
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenRotation : UITweener
{
	/// Euler angles in degrees, interpolated per axis.
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(new Vector3(
			Mathf.Lerp(from.x, to.x, factor),
			Mathf.Lerp(from.y, to.y, factor),
			Mathf.Lerp(from.z, to.z, factor)));
	}
}
