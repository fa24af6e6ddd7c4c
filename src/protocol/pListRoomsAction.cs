/*
 * Requests a room list of one pRoomListType, which is carried at tag 1. Unknown wire fields are
 * kept in extensionObject.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pListRoomsAction")]
	public partial class pListRoomsAction : IExtensible
	{
		private pRoomListType _type;
		[ProtoMember(1, Name = @"type")]
		public pRoomListType type
		{
			get { return _type; }
			set { _type = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
