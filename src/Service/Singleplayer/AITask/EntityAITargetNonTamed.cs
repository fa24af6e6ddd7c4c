/*
 * Nearest-attackable targeting for a tameable mob while it is untamed. ShouldExecute also requires
 * the caller's predicate to accept the entity the base search chose. Initialize stores the
 * predicate and passes a chance of 0 to the base.
 */
using System;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.Physics;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAITargetNonTamed : EntityAINearestAttackableTarget, IEntityAITargetNonTamed
	{
		private Func<ILivingEntity, bool> _checkEntityTypePredicate;
		private ITameableEntity _tameableEntity;

		public EntityAITargetNonTamed(ISingleplayerPlayerHolder entityplayer, IEntityPhysicsService entityPhysicsService)
			: base(entityplayer, entityPhysicsService)
		{
		}

		public override bool ShouldExecute()
		{
			// The predicate runs only after base.ShouldExecute succeeds, so it sees the
			// TargetEntity that search produced.
			return !this._tameableEntity.Tame.IsTamed && base.ShouldExecute() &&
			       this._checkEntityTypePredicate(this.TargetEntity);
		}

		public IEntityAIBase Initialize(Func<ILivingEntity, bool> checkEntityTypePredicate, IMob mob, Type targetType,
			float distance, bool shouldCheckSight)
		{
			this._tameableEntity = mob as ITameableEntity;
			this._checkEntityTypePredicate = checkEntityTypePredicate;
			return base.Initialize(mob, targetType, distance, 0, shouldCheckSight);
		}
	}
}
