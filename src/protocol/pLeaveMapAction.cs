/*
 * A request with no fields of its own, so only its presence carries meaning. It keeps unknown wire
 * fields in extensionObject.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pLeaveMapAction")]
	public partial class pLeaveMapAction : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
