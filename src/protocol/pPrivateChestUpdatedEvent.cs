/*
 * Reports one changed slot as an int slot index and the pItemStack now in that slot, fields one
 * and two.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPrivateChestUpdatedEvent")]
	public partial class pPrivateChestUpdatedEvent : IExtensible
	{
		private int _slot;
		[ProtoMember(1, Name = @"slot", DataFormat = DataFormat.TwosComplement)]
		public int slot
		{
			get { return _slot; }
			set { _slot = value; }
		}

		/// <summary>
		/// A null reference here means field two is absent from the message.
		/// </summary>
		private pItemStack _item_stack;
		[ProtoMember(2, Name = @"item_stack")]
		public pItemStack item_stack
		{
			get { return _item_stack; }
			set { _item_stack = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
