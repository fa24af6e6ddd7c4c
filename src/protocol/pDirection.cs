/*
 * Declares an enum contract for protobuf-net that defines no named values.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pDirection")]
	public enum pDirection
	{
	}
}
