// Part of the NGUI stand-in: moves a panel to a target position by a spring, keeping its clip region in place.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;

	/// <summary>Raised once the panel has reached the target.</summary>
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	private void Update()
	{
		var t = transform;
		var before = t.localPosition;
		var after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		var done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		var offset = after - before;
		t.localPosition = after;
		var panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			var co = panel.clipOffset;
			co.x -= offset.x;
			co.y -= offset.y;
			panel.clipOffset = co;
		}
		var scrollView = GetComponent<UIScrollView>();
		if (scrollView != null) scrollView.UpdateScrollbars();
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
