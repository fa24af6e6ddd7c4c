/*
 * Protobuf message of a cauldron's content: one pItem in field 1, null while none is set.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pCauldron")]
	public partial class pCauldron : IExtensible
	{
		private pItem _potion;
		[ProtoMember(1, Name = @"potion")]
		public pItem potion
		{
			get { return _potion; }
			set { _potion = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
