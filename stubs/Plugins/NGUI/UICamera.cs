// Part of the NGUI stand-in: marks a camera that draws (and takes input for) the interface.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	private static readonly List<UICamera> sList = new List<UICamera>();

	/// <summary>The camera of the first enabled UICamera, or null.</summary>
	public static Camera mainCamera
	{
		get { return sList.Count > 0 ? sList[0].GetComponent<Camera>() : null; }
	}

	private void OnEnable()
	{
		sList.Add(this);
	}

	private void OnDisable()
	{
		sList.Remove(this);
	}
}
