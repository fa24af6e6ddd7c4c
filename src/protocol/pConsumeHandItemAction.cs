/*
 * Signals consuming the item in hand; the message has no fields, so its type alone carries the
 * request.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pConsumeHandItemAction")]
	public partial class pConsumeHandItemAction : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
