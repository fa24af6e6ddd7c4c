// Part of the NGUI stand-in: moves a value from "from" to "to" over a duration, then raises onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>The tween whose onFinished delegates are running.</summary>
	public static UITweener current;

	/// <summary>Seconds waited after the tween starts before the value moves.</summary>
	public float delay;

	/// <summary>Seconds from one end to the other.</summary>
	public float duration = 1f;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float mFactor;
	private float mDirection = 1f;
	private bool mStarted;
	private float mDelayLeft;

	/// <summary>Starts (or turns) the tween towards "to" when forward, else towards "from".</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Puts the value back at the start of the current direction; the delay is waited again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Makes del the only delegate run when the tween finishes.</summary>
	public void SetOnFinished(EventDelegate del)
	{
		EventDelegate.Set(onFinished, del);
	}

	protected virtual void Update()
	{
		var delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			var previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onFinished);
			}
			finally
			{
				current = previous;
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	/// <summary>Sets the value for the factor (0 = from, 1 = to).</summary>
	protected abstract void Sample(float factor, bool isFinished);
}
