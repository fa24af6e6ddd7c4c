/*
 * Protobuf message with no declared fields; it keeps only the extension object for unknown fields.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pActivatePlayerAction")]
	public partial class pActivatePlayerAction : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
