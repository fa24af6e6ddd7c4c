/*
 * Weather states carried by weather updates. The names after STORM are aliases that reuse values 1
 * to 3 and add no new state; Unknown (0) is the default.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pWeatherState")]
	public enum pWeatherState
	{
		[ProtoEnum(Name = @"Unknown")]
		Unknown = 0,
		[ProtoEnum(Name = @"SUN")]
		SUN = 1,
		[ProtoEnum(Name = @"RAIN")]
		RAIN = 2,
		[ProtoEnum(Name = @"STORM")]
		STORM = 3,
		Sun = SUN,
		Clear = SUN,
		NoRaining = SUN,
		Rain = RAIN,
		HeavyRainning = RAIN,
		Thunder = STORM,
		Thunderstorm = STORM
	}
}
