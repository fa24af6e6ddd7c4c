// Part of the NGUI stand-in: lays its active children out in rows and columns sized by their widgets, in their order.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	/// <summary>Children in a row before the next row starts; 0 puts all in one row.</summary>
	public int columns;

	/// <summary>Space kept around each child.</summary>
	public Vector2 padding = Vector2.zero;

	/// <summary>When set, the table lays its children out at its next update.</summary>
	public bool repositionNow;

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>
	/// Puts the children left to right and top to bottom; each column is as wide and each row as
	/// high as its largest child's widgets plus the padding on both sides.
	/// </summary>
	public virtual void Reposition()
	{
		var children = new List<Transform>();
		for (var i = 0; i < transform.childCount; ++i)
		{
			var child = transform.GetChild(i);
			if (child.gameObject.activeSelf) children.Add(child);
		}
		var perRow = columns > 0 ? columns : Mathf.Max(children.Count, 1);
		var bounds = new Bounds[children.Count];
		var colWidth = new float[perRow];
		var rowHeight = new float[(children.Count + perRow - 1) / perRow];
		for (var i = 0; i < children.Count; ++i)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i]);
			colWidth[i % perRow] = Mathf.Max(colWidth[i % perRow], bounds[i].size.x);
			rowHeight[i / perRow] = Mathf.Max(rowHeight[i / perRow], bounds[i].size.y);
		}
		float x = 0f, y = 0f;
		for (var i = 0; i < children.Count; ++i)
		{
			int col = i % perRow, row = i / perRow;
			if (col == 0 && row > 0)
			{
				x = 0f;
				y -= rowHeight[row - 1] + padding.y * 2f;
			}
			var b = bounds[i];
			var z = children[i].localPosition.z;
			children[i].localPosition = new Vector3(x + padding.x - b.min.x, y - padding.y - b.max.y, z);
			x += colWidth[col] + padding.x * 2f;
		}
	}
}
