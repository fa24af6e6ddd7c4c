/*
 * Asks to join a room, giving its long id at tag 1 and a client_mode int at tag 2.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pJoinMapAction")]
	public partial class pJoinMapAction : IExtensible
	{
		private long _room_id;
		[ProtoMember(1, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
		public long room_id
		{
			get { return _room_id; }
			set { _room_id = value; }
		}

		/// <summary>
		/// client_mode is a bare int rather than an enum, so this class defines no allowed values
		/// for it.
		/// </summary>
		private int _client_mode;
		[ProtoMember(2, Name = @"client_mode", DataFormat = DataFormat.TwosComplement)]
		public int client_mode
		{
			get { return _client_mode; }
			set { _client_mode = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
