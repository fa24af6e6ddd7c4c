/*
 * Online status of a user; Online is an alias sharing ONLINE's value 1.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pUserStatus")]
	public enum pUserStatus
	{
		[ProtoEnum(Name = @"OFFLINE")]
		OFFLINE = 0,
		[ProtoEnum(Name = @"ONLINE")]
		ONLINE = 1,
		Online = ONLINE
	}
}
