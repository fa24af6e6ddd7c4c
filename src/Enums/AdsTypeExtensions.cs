using System;

namespace Planet.Enums
{
	public static class AdsTypeExtensions
	{
		/// <summary>
		/// Check flag existence in AdsType
		/// </summary>
		public static Boolean HasFlag(this AdsType value, AdsType flag)
		{
			// True if any bit of flag is set in value, so a zero flag always gives false.
			return (value & flag) != 0;
		}
	}
}
