/*
 * Names the credential kinds as protobuf enum values 0 to 5; Email, FB, Facebook and Guest are
 * aliases that share the tagged members' numbers.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pCredentialsType")]
	public enum pCredentialsType
	{
		[ProtoEnum(Name = @"DEVICE_ID")]
		DEVICE_ID = 0,
		[ProtoEnum(Name = @"EMAIL")]
		EMAIL = 1,
		[ProtoEnum(Name = @"FACEBOOK")]
		FACEBOOK = 2,
		[ProtoEnum(Name = @"GUEST")]
		GUEST = 3,
		[ProtoEnum(Name = @"TOKEN")]
		TOKEN = 4,
		[ProtoEnum(Name = @"SOCIAL")]
		SOCIAL = 5,
		Email = EMAIL,
		FB = FACEBOOK,
		Facebook = FACEBOOK,
		Guest = GUEST
	}
}
