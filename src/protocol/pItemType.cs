/*
 * An enum whose only member is AIR, 0, exposed to protobuf-net under that name.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pItemType")]
	public enum pItemType
	{
		[ProtoEnum(Name = @"AIR")]
		AIR = 0
	}
}
