using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pWeatherState")]
	public enum pWeatherState
	{
		[ProtoEnum(Name = @"SUN")]
		SUN = 0,
		[ProtoEnum(Name = @"RAIN")]
		RAIN = 1,
		[ProtoEnum(Name = @"STORM")]
		STORM = 2,
		[ProtoEnum(Name = @"Unknown")]
		Unknown = 3,
		Sun = SUN,
		Clear = SUN,
		NoRaining = SUN,
		Rain = RAIN,
		HeavyRainning = RAIN,
		Thunder = STORM,
		Thunderstorm = STORM
	}
}
