/*
 * Keeps a mob bobbing in liquid: while it is in water or lava, each update makes it jump with
 * probability 0.8.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAISlimeFloat : EntityAIBase, IEntityAISlimeFloat
	{
		public EntityAISlimeFloat()
		{
			// Mask 5 holds bits 1 and 4, so floating blocks tasks that share either bit.
			this.MutexBits = 5;
		}

		public override bool ShouldExecute()
		{
			return this.Mob.IsInLava || this.Mob.IsInWater;
		}

		public override void UpdateTask()
		{
			if (UnityEngine.Random.value < 0.8f)
			{
				this.Mob.JumpHelper.SetJumping();
			}
		}
	}
}
