// Part of the NGUI stand-in: a widget drawing a whole texture (or a part of it, by uvRect).
using UnityEngine;

public class UITexture : UIBasicSprite
{
	private Texture mTexture;
	private Material mMaterial;
	private Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMaterial != null ? mMaterial.mainTexture : null); }
		set
		{
			if (mTexture == value) return;
			mTexture = value;
			Invalidate(false);
		}
	}

	public Material material
	{
		get { return mMaterial; }
		set
		{
			if (mMaterial == value) return;
			mMaterial = value;
			Invalidate(false);
		}
	}

	/// <summary>The part of the texture drawn, in 0..1 texture coordinates.</summary>
	public Rect uvRect
	{
		get { return mRect; }
		set
		{
			if (mRect == value) return;
			mRect = value;
			Invalidate(false);
		}
	}
}
