// Part of the Uniject stand-in: a transform the game reads and moves without holding the engine's.
using UnityEngine;

namespace Uniject {
	public interface ITransform {
		Vector3 Position { get; set; }

		Quaternion Rotation { get; set; }

		Vector3 LocalPosition { get; set; }

		Quaternion LocalRotation { get; set; }

		Vector3 LocalScale { get; set; }

		Vector3 Forward { get; }

		/// <summary>The parent, or null at the root; setting it keeps the world position.</summary>
		ITransform Parent { get; set; }

		Transform Transform { get; }

		void LookAt (Vector3 point);
	}
}
