/*
 * Protobuf event wrapping a single pPlayer under tag 1; the player stays null until set or read,
 * and a null player is omitted when serializing.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pMyPlayerUpdatedEvent")]
	public partial class pMyPlayerUpdatedEvent : IExtensible
	{
		private pPlayer _player;
		[ProtoMember(1, Name = @"player")]
		public pPlayer player
		{
			get { return _player; }
			set { _player = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
