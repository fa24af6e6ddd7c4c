/*
 * Supplies localized death texts for a damage type name by looking up the name itself, or DEATH_
 * plus the name.
 */
using Planet.Tools;

namespace Planet.Model.DamageSource
{
	public class DamageSource : IDamageSource
	{
		private readonly string _damageType;

		public DamageSource(string damageType)
		{
			_damageType = damageType;
		}

		public string DeathMessage { get { return LanguageWrapper.Get(_damageType, "DamageType"); } }

		public string PlayerDeadMessage { get { return LanguageWrapper.Get("DEATH_" + _damageType, "DamageType"); } }
	}
}
