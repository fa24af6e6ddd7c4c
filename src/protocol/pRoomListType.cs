/*
 * Protobuf enum of five kinds whose declaration order differs from their numbers 0 to 4; only the
 * numbers go on the wire, and TYPE_OWN is the zero default.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pRoomListType")]
	public enum pRoomListType
	{
		[ProtoEnum(Name = @"TYPE_ALL")]
		TYPE_ALL = 4,
		[ProtoEnum(Name = @"TYPE_PUBLIC")]
		TYPE_PUBLIC = 2,
		[ProtoEnum(Name = @"TYPE_FRIENDS")]
		TYPE_FRIENDS = 3,
		[ProtoEnum(Name = @"TYPE_OWN")]
		TYPE_OWN = 0,
		[ProtoEnum(Name = @"TYPE_OWN_FRIENDS")]
		TYPE_OWN_FRIENDS = 1
	}
}
