/*
 * Equality comparer for MobType that compares values directly and hashes each one by its integer
 * value.
 */
using System.Collections.Generic;
using Planet.Enums;

namespace Planet.Model.Audio
{
    internal class MobTypeComparer : IEqualityComparer<MobType>
    {
		public bool Equals(MobType x, MobType y)
		{
			return x == y;
		}

		public int GetHashCode(MobType obj)
		{
			return (int)obj;
		}
	}
}
