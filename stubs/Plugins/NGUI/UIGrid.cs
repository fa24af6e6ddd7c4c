// Part of the NGUI stand-in: lays its active children out in fixed-size cells, in their order.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	private enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	private Arrangement arrangement = Arrangement.Horizontal;
	private float cellWidth = 200f;
	private float cellHeight = 200f;

	/// <summary>Cells in a row (Horizontal) or column (Vertical) before the next one starts; 0 for no limit.</summary>
	private int maxPerLine;

	/// <summary>When set, the grid lays its children out at its next update.</summary>
	public bool repositionNow;

	private void Start()
	{
		Reposition();
	}

	private void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>Puts each active child in the next cell, left to right and top to bottom.</summary>
	public void Reposition()
	{
		var index = 0;
		for (var i = 0; i < transform.childCount; ++i)
		{
			var child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			int along = maxPerLine > 0 ? index % maxPerLine : index;
			int across = maxPerLine > 0 ? index / maxPerLine : 0;
			var pos = child.localPosition;
			if (arrangement == Arrangement.Horizontal)
				child.localPosition = new Vector3(along * cellWidth, -across * cellHeight, pos.z);
			else
				child.localPosition = new Vector3(across * cellWidth, -along * cellHeight, pos.z);
			++index;
		}
	}
}
