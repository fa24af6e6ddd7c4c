/*
 * AI task for a blaze attacking its current target: melee when the bounding boxes nearly touch,
 * fireball volleys within distance 16 (squared 256), and otherwise walking toward the target.
 * _ticks is a cooldown lowered on every update, and _burningTicks tracks the position in the
 * volley cycle.
 */
using Planet.Model.Entity;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
	public class BlazeAIFireballAttack : EntityAIBase, IBlazeAIFireballAttack
	{
		private IBlaze _blaze;
		private int _burningTicks;
		private int _clearPathTicks;

		private int _ticks;


		public BlazeAIFireballAttack()
		{
			MutexBits = 3;
		}

		public IEntityAIBase Initialize(IBlaze blaze)
		{
			_blaze = blaze;
			return base.Initialize(blaze);
		}

		/// <summary>
		///     Returns whether the EntityAIBase should begin execution.
		/// </summary>
		public override bool ShouldExecute()
		{
			ILivingEntity attackTarget = Mob.AttackTarget;
			return attackTarget != null && attackTarget.IsAlive;
		}

		/// <summary>
		///     Execute a one shot task or start executing a continuous task
		/// </summary>
		public override void StartExecuting()
		{
			_ticks = 0;
		}

		/// <summary>
		///     Keep ticking a continuous task that has already been started
		/// </summary>
		public override void UpdateTask()
		{
			// Counts down on every update, even when the target is not visible, so the cooldown
			// runs out while it is hidden.
			_ticks--;
			ILivingEntity target = Mob.AttackTarget;
			bool canSeeTarget = Mob.EntitySenses.CanSee(target);
			if (canSeeTarget)
			{
				// Never reset here, so once it reaches 20 the path is cleared on every tick the
				// target is visible.
				_clearPathTicks++;
				if (_clearPathTicks >= 20)
				{
					Mob.PathNavigate.ClearPathEntity();
				}
				float distanceSqr = target.GetDistanceSqrToEntity(_blaze);
				if (Mob.BoundingBox.Expand(0.5f, 0.25f, 0.5f).IntersectWith(target.BoundingBox))
				{
					if (_ticks <= 0 && target.IsAlive)
					{
						_ticks = 20;
						Mob.AttackEntityAsMob(target);
					}
				}
				else if (distanceSqr < 256f)
				{
					if (_ticks <= 0 && target.IsAlive)
					{
						// Volley cycle: step 1 waits 60 ticks without firing, steps 2 to 4 each
						// fire with 6-tick gaps, and step 5 resets to 0 and waits 100 without
						// firing, giving 3 fireballs per cycle.
						_burningTicks++;
						if (_burningTicks == 1)
						{
							_ticks = 60;
						}
						else if (_burningTicks <= 4)
						{
							_ticks = 6;
						}
						else
						{
							_ticks = 100;
							_burningTicks = 0;
						}
						if (_burningTicks > 1)
						{
							_blaze.AttackEntityWithRangedAttack(target);
						}
					}
					// While in fireball range the blaze only turns to face the target; it does not
					// move toward it.
					Vector3 dir = target.Position - Mob.Position;
					var rotation = Quaternion.LookRotation(dir.normalized);
					Mob.MoveHelper.SetRotation(rotation.eulerAngles.y);
				}
				else
				{
					// Beyond fireball range the blaze paths toward the target at its own speed.
					Mob.PathNavigate.TryMoveToEntityLiving(target, Mob.Speed);
				}
			}
		}
	}
}
