/*
 * Turns an idle mob to a new heading when it has no attack target and is grounded, in water or in
 * lava. Each start has a 1 in 5 chance of a random yaw from 0 to 359; otherwise it uses the move
 * helper's NextRotation.
 */
using Planet.Model.Singleplayer.Entity;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAIRandomFace : EntityAIBase, IEntityAIRandomFace
	{
		public EntityAIRandomFace()
		{
			this.MutexBits = 1;
		}

		public override bool ShouldExecute()
		{
			return this.Mob.AttackTarget == null && (this.Mob.IsGrounded || this.Mob.IsInWater || this.Mob.IsInLava);
		}

		public override void StartExecuting()
		{
			this.Mob.MoveHelper.SetRotation(UnityEngine.Random.Range(0, 5) == 0
				? UnityEngine.Random.Range(0, 360)
				: this.Mob.MoveHelper.NextRotation);
		}
	}
}
