/*
 * Requests dropping items from an inventory slot, giving the slot index and the number of items to
 * drop as two int fields.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pDropItemAction")]
	public partial class pDropItemAction : IExtensible
	{
		private int _slot;
		[ProtoMember(1, Name = @"slot", DataFormat = DataFormat.TwosComplement)]
		public int slot
		{
			get { return _slot; }
			set { _slot = value; }
		}

		/// <summary>
		/// count defaults to zero, so a message without tag 2 reads back with count 0.
		/// </summary>
		private int _count;
		[ProtoMember(2, Name = @"count", DataFormat = DataFormat.TwosComplement)]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
