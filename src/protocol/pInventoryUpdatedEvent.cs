/*
 * Reports inventory changes as a list of slot numbers (tag 1), a list of item stacks (tag 2) and a
 * breaking_happened flag (tag 3).
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pInventoryUpdatedEvent")]
	public partial class pInventoryUpdatedEvent : IExtensible
	{
		/// <summary>
		/// The two lists are independent: nothing here ties their lengths or order together. Any
		/// pairing of slot[i] with item_stack[i] depends on the code that fills them.
		/// </summary>
		private readonly List<int> _slot = new List<int>();
		[ProtoMember(1, Name = @"slot", DataFormat = DataFormat.TwosComplement)]
		public List<int> slot
		{
			get { return _slot; }
		}

		private readonly List<pItemStack> _item_stack = new List<pItemStack>();
		[ProtoMember(2, Name = @"item_stack")]
		public List<pItemStack> item_stack
		{
			get { return _item_stack; }
		}

		private bool _breaking_happened;
		[ProtoMember(3, Name = @"breaking_happened")]
		public bool breaking_happened
		{
			get { return _breaking_happened; }
			set { _breaking_happened = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
