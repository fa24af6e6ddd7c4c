// Part of the NGUI stand-in: a group of widgets drawn together, optionally clipped to a region.
using UnityEngine;

public class UIPanel : UIRect
{
	internal enum Clipping
	{
		None,
		SoftClip,
	}

	public delegate void OnClippingMoved(UIPanel panel);

	public delegate void OnGeometryUpdated();

	/// <summary>Raised when the clip offset moves (the panel is scrolled).</summary>
	public OnClippingMoved onClipMove;

	/// <summary>Raised in the frame after a widget of the panel changed, once its geometry is rebuilt.</summary>
	public OnGeometryUpdated onGeometryUpdated;

	internal Clipping clipping = Clipping.None;

	private float mAlpha = 1f;
	private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	private Vector2 mClipOffset = Vector2.zero;
	private bool mRebuild = true;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>The clip region in local space: centre x, y and size z (width), w (height).</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set
		{
			if (mClipRange == value) return;
			mClipRange = value;
			MarkGeometryChanged();
		}
	}

	/// <summary>How far the clip region has been moved, opposite to how far the panel was moved.</summary>
	internal Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	/// <summary>
	/// The region drawn, in local space: the clip region, or the screen when not clipped; both
	/// stay in place on screen when the panel is scrolled.
	/// </summary>
	private Vector4 finalClipRegion
	{
		get
		{
			if (clipping != Clipping.None)
				return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
			return new Vector4(mClipOffset.x, mClipOffset.y, Screen.width, Screen.height);
		}
	}

	public float height
	{
		get { return GetViewSize().y; }
	}

	public Vector2 GetViewSize()
	{
		var region = finalClipRegion;
		return new Vector2(region.z, region.w);
	}

	public override Vector3[] worldCorners
	{
		get
		{
			var r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = x0 + r.z, y1 = y0 + r.w;
			var t = cachedTransform;
			return new[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f))
			};
		}
	}

	/// <summary>Whether the world point lies inside the drawn region.</summary>
	public bool IsVisible(Vector3 worldPos)
	{
		if (clipping == Clipping.None) return true;
		var p = cachedTransform.InverseTransformPoint(worldPos);
		var r = finalClipRegion;
		return Mathf.Abs(p.x - r.x) <= r.z * 0.5f && Mathf.Abs(p.y - r.y) <= r.w * 0.5f;
	}

	/// <summary>Asks for the panel's geometry to be rebuilt (and onGeometryUpdated raised) after this frame.</summary>
	public void InvalidateDelayed()
	{
		MarkGeometryChanged();
	}

	internal void MarkGeometryChanged()
	{
		mRebuild = true;
	}

	protected override void OnAnchor()
	{
		if (clipping == Clipping.None) return;
		var pos = cachedTransform.localPosition;
		var r = finalClipRegion;
		var current = new Vector4(pos.x + r.x - r.z * 0.5f, pos.y + r.y - r.w * 0.5f, pos.x + r.x + r.z * 0.5f, pos.y + r.y + r.w * 0.5f);
		var sides = GetAnchoredSides(current);
		baseClipRegion = new Vector4(
			(sides.x + sides.z) * 0.5f - pos.x - mClipOffset.x,
			(sides.y + sides.w) * 0.5f - pos.y - mClipOffset.y,
			sides.z - sides.x, sides.w - sides.y);
	}

	protected virtual void OnEnable()
	{
		mRebuild = true;
	}

	protected virtual void LateUpdate()
	{
		if (!mRebuild) return;
		mRebuild = false;
		if (onGeometryUpdated != null) onGeometryUpdated();
	}
}
