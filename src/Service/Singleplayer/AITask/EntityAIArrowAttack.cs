/*
 * Ranged-attack task whose shot calls the mob's AttackEntityWithRangedAttack on the current
 * target; EntityAIRangeAttack supplies the timing and range handling.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAIArrowAttack : EntityAIRangeAttack, IEntityAIArrowAttack
	{
		private IRangedAttackMob _rangedAttackMob;

		#region IEntityAIArrowAttack implementation

		/// <summary>
		/// A single attack time is used as both the minimum and the maximum.
		/// </summary>
		public IEntityAIBase Initialize(IRangedAttackMob mob, int minRangedAttackTime, float attackDistance)
		{
			return Initialize(mob, minRangedAttackTime, minRangedAttackTime, attackDistance);
		}

		public IEntityAIBase Initialize(IRangedAttackMob mob, int minRangedAttackTime, int maxRangedAttackTime,
			float attackDistance)
		{
			_rangedAttackMob = mob;
			// The mob is kept as a ranged attacker for Attack and passed to the base as an IMob.
			return base.Initialize((IMob) mob, minRangedAttackTime, maxRangedAttackTime, attackDistance);
		}

		#endregion

		protected override void Attack()
		{
			_rangedAttackMob.AttackEntityWithRangedAttack(AttackTarget);
		}
	}
}
