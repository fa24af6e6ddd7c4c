/*
 * Three privilege values named for protobuf-net: OWNER 0, FRIENDS 1 and EVERYONE 2. OWNER is also
 * the default of any field of this type.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pMapPrivilege")]
	public enum pMapPrivilege
	{
		[ProtoEnum(Name = @"OWNER")]
		OWNER = 0,
		[ProtoEnum(Name = @"FRIENDS")]
		FRIENDS = 1,
		[ProtoEnum(Name = @"EVERYONE")]
		EVERYONE = 2
	}
}
