/*
 * Asks for portal status in one pDirection. Since pDirection names no members, the direction
 * travels as a bare int and defaults to 0.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pGetPortalStatusAction")]
	public partial class pGetPortalStatusAction : IExtensible
	{
		private pDirection _direction;
		[ProtoMember(1, Name = @"direction")]
		public pDirection direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
