/*
 * Base for mobs that need HostileMobsAllowed rather than PassiveMobsAllowed to pass the attack
 * permission check.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public abstract class HostileMob : MobEntity
	{
		protected HostileMob(IMap map) : base(map)
		{
		}

		public override AttackMobsAllowedState CurrentMobAllowedState
		{
			get
			{
				return AttackMobsAllowedState.HostileMobsAllowed;
			}
		}
	}
}
