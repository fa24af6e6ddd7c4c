/*
 * Pairs a pItem (tag 1) with a count, size (tag 2). pInventory and pInventoryUpdatedEvent carry
 * lists of these. A null item is omitted and reads back null, while size starts at 0.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pItemStack")]
	public partial class pItemStack : IExtensible
	{
		private pItem _item;
		[ProtoMember(1, Name = @"item")]
		public pItem item
		{
			get { return _item; }
			set { _item = value; }
		}

		private int _size;
		[ProtoMember(2, Name = @"size", DataFormat = DataFormat.TwosComplement)]
		public int size
		{
			get { return _size; }
			set { _size = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
