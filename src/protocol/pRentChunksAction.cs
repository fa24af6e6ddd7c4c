using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRentChunksAction")]
	public partial class pRentChunksAction : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
