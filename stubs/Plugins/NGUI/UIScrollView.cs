// Part of the NGUI stand-in: scrolls its content (the widgets under it) inside its panel's region.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	private enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	private Movement movement = Movement.Horizontal;

	/// <summary>The point of the content that ResetPosition puts on the same point of the region.</summary>
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	public UIProgressBar verticalScrollBar;

	/// <summary>The speed left from a drag; the stand-in has no drags, so nothing applies it.</summary>
	public Vector3 currentMomentum = Vector3.zero;

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	/// <summary>The content's bounds in the scroll view's space.</summary>
	private Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
	}

	/// <summary>Moves the content by the offset, the clip region staying where it is on screen.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		var p = panel;
		var co = p.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		p.clipOffset = co;
		UpdateScrollbars();
	}

	/// <summary>Puts the content's contentPivot point on the same point of the region.</summary>
	public void ResetPosition()
	{
		currentMomentum = Vector3.zero;
		Vector3 region0, region1;
		GetRegion(out region0, out region1);
		var b = bounds;
		var po = NGUIMath.GetPivotOffset(contentPivot);
		var offset = new Vector3(
			Mathf.Lerp(region0.x, region1.x, po.x) - Mathf.Lerp(b.min.x, b.max.x, po.x),
			Mathf.Lerp(region0.y, region1.y, po.y) - Mathf.Lerp(b.min.y, b.max.y, po.y), 0f);
		MoveRelative(Restrict(offset));
	}

	/// <summary>
	/// Moves the content back so it covers the region (content smaller than the region goes to its
	/// contentPivot point): at once, or by a spring. True if it had to move.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Vector3 region0, region1;
		GetRegion(out region0, out region1);
		var b = bounds;
		var po = NGUIMath.GetPivotOffset(contentPivot);
		var offset = new Vector3(
			AxisOffset(b.min.x, b.max.x, region0.x, region1.x, po.x),
			AxisOffset(b.min.y, b.max.y, region0.y, region1.y, po.y), 0f);
		offset = Restrict(offset);
		if (offset.sqrMagnitude < 0.01f) return false;
		if (instant)
		{
			MoveRelative(offset);
		}
		else
		{
			SpringPanel.Begin(panel.gameObject, transform.localPosition + offset, 8f);
		}
		return true;
	}

	/// <summary>Shows on the scroll bar how far down the content is scrolled (0 top, 1 bottom).</summary>
	internal void UpdateScrollbars()
	{
		if (verticalScrollBar == null) return;
		Vector3 region0, region1;
		GetRegion(out region0, out region1);
		var b = bounds;
		var overflow = b.size.y - (region1.y - region0.y);
		if (overflow > 0f) verticalScrollBar.value = Mathf.Clamp01((b.max.y - region1.y) / overflow);
	}

	private static float AxisOffset(float min, float max, float regionMin, float regionMax, float pivot)
	{
		if (max - min < regionMax - regionMin)
			return Mathf.Lerp(regionMin, regionMax, pivot) - Mathf.Lerp(min, max, pivot);
		if (min > regionMin) return regionMin - min;
		if (max < regionMax) return regionMax - max;
		return 0f;
	}

	private Vector3 Restrict(Vector3 offset)
	{
		if (!canMoveHorizontally) offset.x = 0f;
		if (!canMoveVertically) offset.y = 0f;
		return offset;
	}

	/// <summary>The panel's drawn region in the scroll view's space: bottom-left and top-right.</summary>
	private void GetRegion(out Vector3 min, out Vector3 max)
	{
		var corners = panel.worldCorners;
		min = transform.InverseTransformPoint(corners[0]);
		max = transform.InverseTransformPoint(corners[2]);
	}
}
