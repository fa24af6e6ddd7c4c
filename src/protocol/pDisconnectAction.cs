/*
 * Requests a disconnect with an empty message whose type alone carries meaning, plus extension
 * storage for unknown fields.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pDisconnectAction")]
	public partial class pDisconnectAction : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
