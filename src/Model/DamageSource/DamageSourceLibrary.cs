/*
 * Maps each protocol damage type to a DamageSource built once in the constructor.
 * FROM_THE_HEAVENS, FALLINGBLOCK, TNTBLOCK and UNKNOWN all use the UNKNOWN_DAMAGE key, and the
 * indexer sends any type not in the table to the UNKNOWN entry.
 */
using System.Collections.Generic;
using protocol;
using Uniject.Interface;

namespace Planet.Model.DamageSource
{
	public class DamageSourceLibrary : IDamageSourceLibrary
	{
		private readonly Dictionary<pDamageType, IDamageSource> _damageSourceTable = new Dictionary<pDamageType, IDamageSource>();

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each pDamageType may be listed only once
		/// here.
		/// </summary>
		public DamageSourceLibrary()
		{
			_damageSourceTable.Add(pDamageType.CACTUS, new DamageSource("CACTUS"));
			_damageSourceTable.Add(pDamageType.DROWN, new DamageSource("DROWN"));
			_damageSourceTable.Add(pDamageType.FALL, new DamageSource("FALL"));
			_damageSourceTable.Add(pDamageType.FIRE, new DamageSource("FIRE"));
			_damageSourceTable.Add(pDamageType.HIT, new DamageSource("HIT"));
			_damageSourceTable.Add(pDamageType.IN_WALL, new DamageSource("IN_WALL"));
			_damageSourceTable.Add(pDamageType.LAVA, new DamageSource("LAVA"));
			_damageSourceTable.Add(pDamageType.POISONED, new DamageSource("POISONED"));
			_damageSourceTable.Add(pDamageType.POTION, new DamageSource("POTION"));
			_damageSourceTable.Add(pDamageType.SHOT, new DamageSource("SHOT"));
			_damageSourceTable.Add(pDamageType.STARVE, new DamageSource("STARVE"));
			_damageSourceTable.Add(pDamageType.SUICIDE, new DamageSource("SUICIDE"));
			_damageSourceTable.Add(pDamageType.EXPLOSION, new DamageSource("EXPLOSION"));
			_damageSourceTable.Add(pDamageType.FROM_THE_HEAVENS, new DamageSource("UNKNOWN_DAMAGE"));
			_damageSourceTable.Add(pDamageType.FALLINGBLOCK, new DamageSource("UNKNOWN_DAMAGE"));
			_damageSourceTable.Add(pDamageType.TNTBLOCK, new DamageSource("UNKNOWN_DAMAGE"));
			_damageSourceTable.Add(pDamageType.UNKNOWN, new DamageSource("UNKNOWN_DAMAGE"));
		}

		/// <summary>
		/// A type missing from the table gets the UNKNOWN source; this fallback needs the UNKNOWN
		/// entry to be present.
		/// </summary>
		public IDamageSource this[pDamageType damageType] { get { return _damageSourceTable.ContainsKey(damageType) ? _damageSourceTable[damageType] : _damageSourceTable[pDamageType.UNKNOWN]; } }

		/// <summary>
		/// Clearing the table removes the UNKNOWN entry as well, so any lookup after Release throws
		/// KeyNotFoundException.
		/// </summary>
		public IList<IReleasable> Release()
		{
			_damageSourceTable.Clear();
			return null;
		}
	}
}
