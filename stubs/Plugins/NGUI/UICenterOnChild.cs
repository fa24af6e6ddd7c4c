// Part of the NGUI stand-in: scrolls its scroll view so that one of its children sits at the centre of the region.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	private float springStrength = 8f;

	private GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	private void Start()
	{
		Recenter();
	}

	/// <summary>Centres the active child nearest to the region's centre.</summary>
	private void Recenter()
	{
		var panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null) return;
		var center = RegionCenter(panel);
		Transform closest = null;
		var best = float.MaxValue;
		for (var i = 0; i < transform.childCount; ++i)
		{
			var child = transform.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			var d = (child.position - center).sqrMagnitude;
			if (d < best)
			{
				best = d;
				closest = child;
			}
		}
		if (closest != null) CenterOn(closest);
	}

	/// <summary>Springs the panel so that the target sits at the centre of the region, and raises onCenter.</summary>
	private void CenterOn(Transform target)
	{
		var panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || target == null) return;
		var pt = panel.cachedTransform;
		var offset = pt.InverseTransformPoint(RegionCenter(panel)) - pt.InverseTransformPoint(target.position);
		var scrollView = panel.GetComponent<UIScrollView>();
		if (scrollView != null)
		{
			if (!scrollView.canMoveHorizontally) offset.x = 0f;
			if (!scrollView.canMoveVertically) offset.y = 0f;
		}
		offset.z = 0f;
		SpringPanel.Begin(panel.cachedGameObject, pt.localPosition + offset, springStrength);
		mCenteredObject = target.gameObject;
		if (onCenter != null) onCenter(mCenteredObject);
	}

	private static Vector3 RegionCenter(UIPanel panel)
	{
		var corners = panel.worldCorners;
		return (corners[0] + corners[2]) * 0.5f;
	}
}
