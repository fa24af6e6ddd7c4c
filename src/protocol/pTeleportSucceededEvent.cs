/*
 * Message reporting a successful teleport, carrying the player's pMapPosition as field 1. The
 * reference stays null until it is assigned or deserialized, and unrecognized fields are held in
 * extensionObject.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pTeleportSucceededEvent")]
	public partial class pTeleportSucceededEvent : IExtensible
	{
		private pMapPosition _player_position;
		[ProtoMember(1, Name = @"player_position")]
		public pMapPosition player_position
		{
			get { return _player_position; }
			set { _player_position = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
