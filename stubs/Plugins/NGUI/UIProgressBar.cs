// Part of the NGUI stand-in: a bar showing a 0..1 value (optionally in steps) by its foreground's fill.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	/// <summary>The bar whose onChange delegates are running.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;

	private float mValue = 1f;
	private int mSteps;

	public Transform cachedTransform
	{
		get { return transform; }
	}

	/// <summary>0..1; with numberOfSteps above 1 it snaps to the nearest of that many even steps.</summary>
	public float value
	{
		get { return Snap(mValue); }
		set
		{
			var before = this.value;
			mValue = Mathf.Clamp01(value);
			if (this.value == before) return;
			ForceUpdate();
			RaiseOnChange();
		}
	}

	/// <summary>The number of values the bar can take; 0 for any value.</summary>
	public int numberOfSteps
	{
		get { return mSteps; }
		set
		{
			var before = this.value;
			mSteps = Mathf.Max(0, value);
			if (this.value == before) return;
			ForceUpdate();
			RaiseOnChange();
		}
	}

	/// <summary>Shows the value now: a sprite foreground is filled to it.</summary>
	public virtual void ForceUpdate()
	{
		var fill = foregroundWidget as UIBasicSprite;
		if (fill != null) fill.fillAmount = value;
	}

	private float Snap(float v)
	{
		if (mSteps <= 1) return v;
		return Mathf.Round(v * (mSteps - 1)) / (mSteps - 1);
	}

	/// <summary>Not while a bar's onChange runs: a handler that sets a value back does not call itself again.</summary>
	private void RaiseOnChange()
	{
		if (current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = null;
		}
	}
}
