/*
 * Direction arrow view that takes a rotation and the player's head transform, then updates its
 * target.
 */
using UnityEngine;
using Uniject;

namespace Planet.View.Game.Survival
{
	public interface IDirectionArrowView : IView
	{
		void SetRotation(Vector3 initialRotate);

		void SetPlayerTransform(ITransform head);

		void UpdateTarget();
	}
}
