/*
 * Protobuf enum with three members numbered 0 to 2; the numbers, not the names, go on the wire.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pRemoteLogoutReason")]
	public enum pRemoteLogoutReason
	{
		[ProtoEnum(Name = @"Double")]
		Double = 0,
		[ProtoEnum(Name = @"InvalidDeviceId")]
		InvalidDeviceId = 1,
		[ProtoEnum(Name = @"Removed")]
		Removed = 2
	}
}
