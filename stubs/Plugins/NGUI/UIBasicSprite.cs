// Part of the NGUI stand-in: what sprites and textures share (flip and fill).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	private Flip mFlip = Flip.Nothing;
	private float mFillAmount = 1f;

	public Flip flip
	{
		get { return mFlip; }
		set
		{
			if (mFlip == value) return;
			mFlip = value;
			Invalidate(false);
		}
	}

	/// <summary>The part of the image drawn, 0..1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			var v = Mathf.Clamp01(value);
			if (mFillAmount == v) return;
			mFillAmount = v;
			Invalidate(false);
		}
	}
}
