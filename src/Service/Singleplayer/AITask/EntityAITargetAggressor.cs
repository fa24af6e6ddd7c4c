/*
 * Nearest-attackable targeting for a zombie pigman that only runs while the pigman is angry. The
 * anger check comes first, so the inherited search is skipped otherwise. Initialize casts the mob
 * to IZombiePigman before delegating.
 */
using System;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.Physics;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAITargetAggressor : EntityAINearestAttackableTarget, IEntityAITargetAggressor
	{
		private IZombiePigman _zombiePigman;

		public EntityAITargetAggressor(ISingleplayerPlayerHolder singleplayerPlayerHolder,
			IEntityPhysicsService entityPhysicsService) : base(singleplayerPlayerHolder, entityPhysicsService)
		{
		}

		public override bool ShouldExecute()
		{
			return this._zombiePigman.IsAngry && base.ShouldExecute();
		}

		public override IEntityAIBase Initialize(IMob mob, Type type, float distance, int chance, bool shouldCheckSight)
		{
			this._zombiePigman = (IZombiePigman) mob;
			return base.Initialize(mob, type, distance, chance, shouldCheckSight);
		}
	}
}
