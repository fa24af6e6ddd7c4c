/*
 * Protobuf message carrying a block entity's new state in field 1, the same shape that
 * pBlockEntityOpenedEvent uses.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pBlockEntityUpdatedEvent")]
	public partial class pBlockEntityUpdatedEvent : IExtensible
	{
		private pBlockEntity _entity;
		[ProtoMember(1, Name = @"entity")]
		public pBlockEntity entity
		{
			get { return _entity; }
			set { _entity = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
