// Part of the NGUI stand-in: a rectangle of the interface with colour, size, pivot and depth.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public delegate void OnDimensionsChanged();

	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, List<Vector3> verts, List<Vector2> uvs, List<Color> cols);

	/// <summary>Raised when the width, height or position changes, and when the widget is first laid out
	/// (after its anchors are set or reset).</summary>
	public OnDimensionsChanged onChange;

	/// <summary>Raised after the widget's geometry is rebuilt (in the frame after a change).</summary>
	public OnPostFillCallback onPostFill;

	private Color mColor = Color.white;
	private Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;
	private int mDepth;
	private bool mChanged = true;

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor == value) return;
			mColor = value;
			Invalidate(false);
		}
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			if (mColor.a == value) return;
			mColor.a = value;
			Invalidate(false);
		}
	}

	public int width
	{
		get { return mWidth; }
		set { SetDimensions(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, value); }
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth == value) return;
			mDepth = value;
			Invalidate(false);
		}
	}

	/// <summary>The point of the rectangle that sits at the transform's position.</summary>
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			// The corners stay where they are: the transform moves to the new pivot point.
			var before = worldCorners[0];
			mPivot = value;
			var after = worldCorners[0];
			cachedTransform.position += before - after;
			Invalidate(false);
		}
	}

	private Vector2 pivotOffset
	{
		get { return NGUIMath.GetPivotOffset(mPivot); }
	}

	/// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
	private Vector3[] localCorners
	{
		get
		{
			var offset = pivotOffset;
			float x0 = -offset.x * mWidth, y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	/// <summary>The drawn area in local space: left, bottom, right, top.</summary>
	public Vector4 drawingDimensions
	{
		get
		{
			var corners = localCorners;
			return new Vector4(corners[0].x, corners[0].y, corners[2].x, corners[2].y);
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			var corners = localCorners;
			for (var i = 0; i < 4; ++i) corners[i] = cachedTransform.TransformPoint(corners[i]);
			return corners;
		}
	}

	/// <summary>The panel that draws this widget: the nearest one among its parents.</summary>
	public UIPanel panel
	{
		get { return NGUITools.FindInParents<UIPanel>(gameObject); }
	}

	protected void SetDimensions(int w, int h)
	{
		w = Mathf.Max(w, 2);
		h = Mathf.Max(h, 2);
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
		Invalidate(false);
		if (onChange != null) onChange();
	}

	/// <summary>Marks the widget (and with includeChildren, the widgets under it) for rebuilding.</summary>
	public virtual void Invalidate(bool includeChildren)
	{
		mChanged = true;
		if (!includeChildren) return;
		foreach (var w in GetComponentsInChildren<UIWidget>())
			w.mChanged = true;
	}

	/// <summary>Fits the object's box collider to the widget's rectangle.</summary>
	public void ResizeCollider()
	{
		var box = GetComponent<BoxCollider>();
		if (box == null) return;
		var corners = localCorners;
		var min = corners[0];
		var max = corners[2];
		box.center = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, box.center.z);
		box.size = new Vector3(max.x - min.x, max.y - min.y, box.size.z);
	}

	protected override void OnAnchor()
	{
		var t = cachedTransform;
		var pos = t.localPosition;
		var corners = localCorners;
		var current = new Vector4(pos.x + corners[0].x, pos.y + corners[0].y, pos.x + corners[2].x, pos.y + corners[2].y);
		var sides = GetAnchoredSides(current);
		var offset = pivotOffset;
		var first = !anchorsFollowed;
		anchorsFollowed = true;
		// Moved before it is resized, so that onChange sees the widget in its new place.
		var newPos = new Vector3(Mathf.Lerp(sides.x, sides.z, offset.x), Mathf.Lerp(sides.y, sides.w, offset.y), pos.z);
		var moved = newPos != pos;
		if (moved) t.localPosition = newPos;
		int w = mWidth, h = mHeight;
		SetDimensions(Mathf.RoundToInt(sides.z - sides.x), Mathf.RoundToInt(sides.w - sides.y));
		if ((moved || first) && w == mWidth && h == mHeight && onChange != null) onChange();
	}

	protected override void OnLaidOut()
	{
		if (onChange != null) onChange();
	}

	protected virtual void OnEnable()
	{
		mChanged = true;
	}

	/// <summary>Rebuilds a changed widget: raises onPostFill and tells its panel.</summary>
	protected virtual void LateUpdate()
	{
		if (!mChanged) return;
		mChanged = false;
		if (onPostFill != null) onPostFill(this, 0, new List<Vector3>(), new List<Vector2>(), new List<Color>());
		var p = panel;
		if (p != null) p.MarkGeometryChanged();
	}
}
