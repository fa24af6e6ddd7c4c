/*
 * Wraps one pItemStack at tag 1, and pMapEntity refers to it through item_entity. A null stack is
 * omitted on write.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pItemEntity")]
	public partial class pItemEntity : IExtensible
	{
		private pItemStack _item_stack;
		[ProtoMember(1, Name = @"item_stack")]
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
