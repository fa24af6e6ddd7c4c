/*
 * Protobuf enum of bonus kinds, values 0 to 7. The wire names in ProtoEnum match the member names,
 * spelling included.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pBonusType")]
	public enum pBonusType
	{
		[ProtoEnum(Name = @"Daily")]
		Daily = 0,
		[ProtoEnum(Name = @"IviteFriend")]
		IviteFriend = 1,
		[ProtoEnum(Name = @"FacebookRegister")]
		FacebookRegister = 2,
		[ProtoEnum(Name = @"ClientUpdate")]
		ClientUpdate = 3,
		[ProtoEnum(Name = @"LastInCircle")]
		LastInCircle = 4,
		[ProtoEnum(Name = @"Relog30Min")]
		Relog30Min = 5,
		[ProtoEnum(Name = @"Relog60Min")]
		Relog60Min = 6,
		[ProtoEnum(Name = @"Relog90Min")]
		Relog90Min = 7
	}
}
