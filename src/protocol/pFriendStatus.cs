/*
 * Friendship status for protobuf-net; PENDING is zero, the default.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pFriendStatus")]
	public enum pFriendStatus
	{
		[ProtoEnum(Name = @"PENDING")]
		PENDING = 0,
		[ProtoEnum(Name = @"APPROVED")]
		APPROVED = 1
	}
}
