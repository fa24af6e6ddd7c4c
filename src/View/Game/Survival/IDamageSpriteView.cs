/*
 * Two releasable views: a background block shown over a block-face rectangle, and a damage sprite
 * shown from the player and enemy positions.
 */
using UnityEngine;
using Uniject.Interface;

namespace Planet.View.Game.Survival
{
	public interface IBackgroundBlockView : IReleasable
	{
		void Show(Rect blockFace);

		void Hide();
	}

	public interface IDamageSpriteView : IReleasable
	{
		void Show(Vector3 playerPos, float playerDir, Vector3 enemyPos);

	}
}
