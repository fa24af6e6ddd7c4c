/*
 * Reports a move with the new map position, a movement type, a landing flag, a 64-bit moved_at
 * value and body contacts, as protobuf-net fields one to five.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPlayerMoveAction")]
	public partial class pPlayerMoveAction : IExtensible
	{
		private pMapPosition _player_position;
		[ProtoMember(1, Name = @"player_position")]
		public pMapPosition player_position
		{
			get { return _player_position; }
			set { _player_position = value; }
		}

		private pMovementType _type;
		[ProtoMember(2, Name = @"type")]
		public pMovementType type
		{
			get { return _type; }
			set { _type = value; }
		}

		private bool _is_landing;
		[ProtoMember(3, Name = @"is_landing")]
		public bool is_landing
		{
			get { return _is_landing; }
			set { _is_landing = value; }
		}

		/// <summary>
		/// Written as a plain 64-bit varint: values up to 127 take one byte, and negative values
		/// take ten.
		/// </summary>
		private long _moved_at;
		[ProtoMember(4, Name = @"moved_at", DataFormat = DataFormat.TwosComplement)]
		public long moved_at
		{
			get { return _moved_at; }
			set { _moved_at = value; }
		}

		/// <summary>
		/// The wire name bodyContacts is camelCase, unlike the snake_case names of the other
		/// fields. The field number, not the name, identifies it in binary protobuf.
		/// </summary>
		private pBodyContacts _bodyContacts;
		[ProtoMember(5, Name = @"bodyContacts")]
		public pBodyContacts bodyContacts
		{
			get { return _bodyContacts; }
			set { _bodyContacts = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
