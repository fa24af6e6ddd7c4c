// Part of the NGUI stand-in: the base of widgets and panels, with the four side anchors.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>
	/// One side of the rectangle: the point at "relative" (0 = the target's left/bottom side,
	/// 1 = its right/top side) between the target's sides, plus "absolute" units.
	/// </summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	/// <summary>False until the rectangle has been laid out once since its anchors were set or reset.</summary>
	protected bool anchorsFollowed;

	public Transform cachedTransform
	{
		get { return transform; }
	}

	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	public abstract float alpha { get; set; }

	/// <summary>Corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public abstract Vector3[] worldCorners { get; }

	private bool isAnchored
	{
		get
		{
			return leftAnchor.target != null || rightAnchor.target != null ||
			       bottomAnchor.target != null || topAnchor.target != null;
		}
	}

	/// <summary>The camera that draws this rectangle: the one under its UI root (the top of its hierarchy when
	/// the scene's root has no UIRoot), else the main one, else the first camera that draws its layer.</summary>
	public Camera anchorCamera
	{
		get
		{
			var root = NGUITools.FindInParents<UIRoot>(gameObject);
			Transform top = root != null ? root.transform : transform;
			while (root == null && top.parent != null) top = top.parent;
			Camera cam = top.GetComponentInChildren<Camera>();
			if (cam != null) return cam;
			if (Camera.main != null) return Camera.main;
			foreach (Camera c in Camera.allCameras)
				if ((c.cullingMask & (1 << gameObject.layer)) != 0) return c;
			return null;
		}
	}

	/// <summary>Anchors all four sides to t with the relative and absolute values they hold (a blank rectangle's
	/// stretch over t), followed from the next update; null drops the anchors.</summary>
	public void SetAnchor(Transform t)
	{
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		ResetAnchors();
	}

	public void SetAnchor(GameObject go)
	{
		SetAnchor(go != null ? go.transform : null);
	}

	/// <summary>Forgets cached anchor state; the targets are read afresh on the next update.</summary>
	public void ResetAnchors()
	{
		anchorsFollowed = false;
	}

	public void ResetAndUpdateAnchors()
	{
		ResetAnchors();
		UpdateAnchors();
	}

	public void UpdateAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	/// <summary>Moves and sizes the rectangle to its anchors.</summary>
	protected abstract void OnAnchor();

	/// <summary>The per-frame update: follows the anchors; a rectangle without anchors is laid out where
	/// it stands on its first update (and again after its anchors are reset).</summary>
	public void Update()
	{
		if (isAnchored)
		{
			OnAnchor();
		}
		else if (!anchorsFollowed)
		{
			anchorsFollowed = true;
			OnLaidOut();
		}
	}

	/// <summary>Called when an unanchored rectangle is laid out.</summary>
	protected virtual void OnLaidOut()
	{
	}

	/// <summary>
	/// The sides of t (its UIRect, the screen for a UI root, else its position as a point) in the
	/// space of relativeTo (world space when null), as (left, bottom, right, top).
	/// </summary>
	internal static Vector4 GetSides(Component t, Transform relativeTo)
	{
		Vector3[] corners;
		var rect = t as UIRect ?? t.GetComponent<UIRect>();
		if (rect != null)
		{
			corners = rect.worldCorners;
		}
		else if (t.GetComponent<UIRoot>() != null)
		{
			float hw = Screen.width * 0.5f, hh = Screen.height * 0.5f;
			var tr = t.transform;
			corners = new[]
			{
				tr.TransformPoint(new Vector3(-hw, -hh, 0f)), tr.TransformPoint(new Vector3(-hw, hh, 0f)),
				tr.TransformPoint(new Vector3(hw, hh, 0f)), tr.TransformPoint(new Vector3(hw, -hh, 0f))
			};
		}
		else
		{
			var p = t.transform.position;
			corners = new[] { p, p, p, p };
		}
		float left = float.MaxValue, bottom = float.MaxValue, right = float.MinValue, top = float.MinValue;
		foreach (var c in corners)
		{
			var l = relativeTo != null ? relativeTo.InverseTransformPoint(c) : c;
			left = Mathf.Min(left, l.x);
			right = Mathf.Max(right, l.x);
			bottom = Mathf.Min(bottom, l.y);
			top = Mathf.Max(top, l.y);
		}
		return new Vector4(left, bottom, right, top);
	}

	/// <summary>The anchored sides (left, bottom, right, top) in the parent's space; a side with no target keeps current.</summary>
	protected Vector4 GetAnchoredSides(Vector4 current)
	{
		var parent = cachedTransform.parent;
		return new Vector4(
			Side(leftAnchor, parent, true, current.x),
			Side(bottomAnchor, parent, false, current.y),
			Side(rightAnchor, parent, true, current.z),
			Side(topAnchor, parent, false, current.w));
	}

	private float Side(AnchorPoint anchor, Transform parent, bool horizontal, float current)
	{
		if (anchor.target == null || anchor.target == cachedTransform) return current;
		var sides = GetSides(anchor.target, parent);
		return horizontal
			? Mathf.Lerp(sides.x, sides.z, anchor.relative) + anchor.absolute
			: Mathf.Lerp(sides.y, sides.w, anchor.relative) + anchor.absolute;
	}
}
