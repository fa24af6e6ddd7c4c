// Stands in for the Unity log viewer's Reporter: its on-screen log window, which nothing draws here.
using UnityEngine;

public class Reporter : MonoBehaviour {
	// Draws the log window in the engine's immediate GUI; the stand-in engine draws no GUI.
	public void OnGUIDraw ()
	{
	}
}
