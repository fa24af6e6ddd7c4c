// Part of the NGUI stand-in: helpers over objects and numbers.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A random integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	/// <summary>The component T on the object or the nearest of its parents, or null.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (var t = go.transform; t != null; t = t.parent)
		{
			var comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
