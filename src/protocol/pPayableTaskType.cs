using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pPayableTaskType")]
	public enum pPayableTaskType
	{
	}
}
