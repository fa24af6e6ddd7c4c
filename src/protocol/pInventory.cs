/*
 * Holds an inventory as an ordered list of pItemStack under repeated tag 1. The list exists from
 * construction and has no setter, so callers add or clear entries rather than replace it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pInventory")]
	public partial class pInventory : IExtensible
	{
		private readonly List<pItemStack> _item_stacks = new List<pItemStack>();
		[ProtoMember(1, Name = @"item_stacks")]
		public List<pItemStack> item_stacks
		{
			get { return _item_stacks; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
