/*
 * Declares an enum with no named members. EnumPassthru lets protobuf-net accept any numeric value
 * it reads.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pPayableTaskType", EnumPassthru = true)]
	public enum pPayableTaskType
	{
	}
}
