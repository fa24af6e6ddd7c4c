/*
 * Announces one user's move as a user id, a new position, a movement type and an is_instant flag,
 * under field numbers one to four. It shares pMapPosition and pMovementType with
 * pPlayerMoveAction. It adds the user id and carries is_instant in place of the landing flag, time
 * and contacts.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPlayerMoveEvent")]
	public partial class pPlayerMoveEvent : IExtensible
	{
		private long _user_id;
		[ProtoMember(1, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}

		private pMapPosition _player_position;
		[ProtoMember(2, Name = @"player_position")]
		public pMapPosition player_position
		{
			get { return _player_position; }
			set { _player_position = value; }
		}

		private pMovementType _type;
		[ProtoMember(3, Name = @"type")]
		public pMovementType type
		{
			get { return _type; }
			set { _type = value; }
		}

		private bool _is_instant;
		[ProtoMember(4, Name = @"is_instant")]
		public bool is_instant
		{
			get { return _is_instant; }
			set { _is_instant = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
