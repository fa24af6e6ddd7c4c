/*
 * Passes each OnGUI call to OnGUIDraw on the Reporter that Awake cached from this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReporterGUI : MonoBehaviour {
	private Reporter reporter;

	public ReporterGUI() {}

	private void Awake() {
		reporter = gameObject.GetComponent<Reporter>();
	}

	private void OnGUI() {
		reporter.OnGUIDraw();
	}
}
