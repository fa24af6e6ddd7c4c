using System;
using Planet.Model.Entity;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Service.Path;
using Planet.Tools;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
	/// <summary>
	/// Melee task: chase the target along a path and hit when the expanded bounding boxes overlap
	/// and the target is visible. There is a 20-tick cooldown between hits.
	/// </summary>
	public class EntityAIAttackOnCollide : EntityAIBase, IEntityAIAttackOnCollide
	{
		private ILivingEntity _entityTarget;
		private int _attackTick;
		private bool _findIfCantSeen;
		private IPathEntity _entityPathEntity;
		private Type _typeTarget;
		private int _changePathCounter;

		/// <summary>
		///     Constructor
		/// </summary>
		public EntityAIAttackOnCollide()
		{
			MutexBits = 3;
		}

		/// <summary>
		///     Construct.
		/// </summary>
		/// <param name="mob"> Mob </param>
		/// <param name="type"> Target type </param>
		/// <param name="findIfCantSeen"> If the mob folow the target </param>
		public IEntityAIBase Initialize(IMob mob, Type type, bool findIfCantSeen)
		{
			_typeTarget = type;
			return Initialize(mob, findIfCantSeen);
		}

		public IEntityAIBase Initialize(IMob mob, bool findIfCantSeen)
		{
			_attackTick = 0;
			_findIfCantSeen = findIfCantSeen;
			return base.Initialize(mob);
		}

		/// <summary>
		///     Returns whether the EntityAIBase should begin execution.
		/// </summary>
		public override bool ShouldExecute()
		{
			ILivingEntity livingEntity = Mob.AttackTarget;

			// When a target type is set, only an exact runtime type match counts; subclasses are
			// rejected.
			if (livingEntity == null || !livingEntity.IsAlive || _typeTarget != null && _typeTarget != livingEntity.GetType()
				)
			{
				return false;
			}

			_entityTarget = livingEntity;
			_entityPathEntity = Mob.PathNavigate.GetPathToEntityLiving(_entityTarget);
			// The task refuses to start when no path to the target exists.
			return !(_entityPathEntity == null);
		}

		/// <summary>
		///     Returns whether an in-progress EntityAIBase should continue executing
		/// </summary>
		public override bool ContinueExecuting()
		{
			ILivingEntity livingEntity = Mob.AttackTarget;
			// With findIfCantSeen the mob keeps chasing while the target stays within home
			// distance. Otherwise the task ends as soon as the current path runs out.
			return livingEntity != null && _entityTarget != null && _entityTarget.IsAlive &&
			       (_findIfCantSeen ? Mob.IsWithinHomeDistance(_entityTarget.Position3I) : !Mob.PathNavigate.NoPath());
		}

		/// <summary>
		///     Execute a one shot task or start executing a continuous task
		/// </summary>
		public override void StartExecuting()
		{
			SLogger.Log(SLogger.LogComponents.Mobs,
				() =>
					"Start EntityAIAttackOnCollide: " + Mob.Id + " pos: " + Mob.AttackTarget.Position);
			Mob.PathNavigate.SetPath(_entityPathEntity, Mob.Speed, false);
			_changePathCounter = 0;
		}

		/// <summary>
		///     Resets the task
		/// </summary>
		public override void ResetTask()
		{
			_entityTarget = null;
			base.ResetTask();
		}

		/// <summary>
		///     Keep ticking a continuous task that has already been started
		/// </summary>
		public override void UpdateTask()
		{
			if (_entityTarget == null)
			{
				return;
			}

			// With findIfCantSeen the path is recomputed every tick. Otherwise it is recomputed
			// every 4 to 10 ticks; the upper bound of the int Range is exclusive.
			if (_findIfCantSeen || (_changePathCounter -= 1) <= 0)
			{
				_changePathCounter = 4 + UnityEngine.Random.Range(0, 7);
				Mob.PathNavigate.TryMoveToEntityLiving(_entityTarget, Mob.Speed);
			}

			_attackTick = Mathf.Max(_attackTick - 1, 0);
			bool isInAttackRange = Mob.BoundingBox.Expand(Mob.AttackRadius.x,
				Mob.AttackRadius.y, Mob.AttackRadius.z).IntersectWith(_entityTarget.BoundingBox);
			// The sight check runs only when the target is in range, which avoids a costly
			// visibility test for distant targets.
			bool canSeeTarget = isInAttackRange && Mob.EntitySenses.CanSee(_entityTarget);

			if (isInAttackRange && canSeeTarget && _attackTick <= 0 && _entityTarget.IsAlive)
			{
				_attackTick = 20;
				Mob.AttackEntityAsMob(_entityTarget);
			}
		}
	}
}
