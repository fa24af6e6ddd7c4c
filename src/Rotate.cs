/*
 * Spins the object about its y axis at 100 degrees per second, starting from its initial angles.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	private Vector3 angle;

	public Rotate() {}

	private void Start() {
		angle = transform.eulerAngles;
	}

	private void Update() {
		angle.y += Time.deltaTime * 100;
		transform.eulerAngles = angle;
	}
}
