/*
 * Protobuf-net message carrying one pPayableTaskType enum under tag 1 and no other fields.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRewardTaskAction")]
	public partial class pRewardTaskAction : IExtensible
	{
		/// <summary>
		/// Defaults to the pPayableTaskType value numbered 0 when unset.
		/// </summary>
		private pPayableTaskType _task_type;
		[ProtoMember(1, Name = @"task_type")]
		public pPayableTaskType task_type
		{
			get { return _task_type; }
			set { _task_type = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
