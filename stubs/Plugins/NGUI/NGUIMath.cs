// Part of the NGUI stand-in: layout and index arithmetic.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>The index wrapped into 0..count-1 (negative values wrap from the end).</summary>
	public static int RepeatIndex(int val, int max)
	{
		if (max < 1) return 0;
		val %= max;
		return val < 0 ? val + max : val;
	}

	/// <summary>A rectangle in pixels turned into 0..1 texture coordinates of a width x height texture.</summary>
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.xMin / width, rect.yMin / height, rect.width / width, rect.height / height);
	}

	/// <summary>Where the pivot sits in the rectangle: (0, 0) bottom-left to (1, 1) top-right.</summary>
	internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		var v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// <summary>
	/// The bounds of the active, enabled widgets under content (itself included), in the local
	/// space of relativeTo; empty bounds at the origin when there are none.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		var found = false;
		var min = Vector3.zero;
		var max = Vector3.zero;
		foreach (var w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (var corner in w.worldCorners)
			{
				var p = relativeTo.InverseTransformPoint(corner);
				if (!found)
				{
					min = max = p;
					found = true;
				}
				else
				{
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
			}
		}
		if (!found) return new Bounds(Vector3.zero, Vector3.zero);
		var b = new Bounds(min, Vector3.zero);
		b.Encapsulate(max);
		return b;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}
}
