/*
 * Requests deactivating the player; it has no fields, so sending the message type itself is the
 * whole request.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pDeactivatePlayerAction")]
	public partial class pDeactivatePlayerAction : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
