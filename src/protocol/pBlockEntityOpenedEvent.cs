/*
 * Protobuf message announcing that a block entity was opened; it carries the full pBlockEntity in
 * field 1.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pBlockEntityOpenedEvent")]
	public partial class pBlockEntityOpenedEvent : IExtensible
	{
		/// <summary>
		/// Null until it is set or read.
		/// </summary>
		private pBlockEntity _block_entity;
		[ProtoMember(1, Name = @"block_entity")]
		public pBlockEntity block_entity
		{
			get { return _block_entity; }
			set { _block_entity = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
