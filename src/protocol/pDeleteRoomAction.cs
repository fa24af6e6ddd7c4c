/*
 * Requests deleting a room identified only by its long room_id, while pCreateRoomAction and
 * pEditRoomAction send a full pRoom; an unset id reads as zero.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pDeleteRoomAction")]
	public partial class pDeleteRoomAction : IExtensible
	{
		private long _room_id;
		[ProtoMember(1, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
		public long room_id
		{
			get { return _room_id; }
			set { _room_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
