/*
 * Requests creating a room by sending a pRoom under tag 1, the same layout pEditRoomAction uses;
 * room stays null until it is set or deserialized.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pCreateRoomAction")]
	public partial class pCreateRoomAction : IExtensible
	{
		private pRoom _room;
		[ProtoMember(1, Name = @"room")]
		public pRoom room
		{
			get { return _room; }
			set { _room = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
