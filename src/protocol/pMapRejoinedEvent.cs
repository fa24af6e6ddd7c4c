/*
 * Reports a rejoin with the pPlayer (tag 1), a list of chunk positions (repeated tag 2) and a tick
 * (tag 3).
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pMapRejoinedEvent")]
	public partial class pMapRejoinedEvent : IExtensible
	{
		private pPlayer _player;
		[ProtoMember(1, Name = @"player")]
		public pPlayer player
		{
			get { return _player; }
			set { _player = value; }
		}

		/// <summary>
		/// A get-only list created with the object. protobuf-net appends each entry it reads, so an
		/// empty list means no tag 2 entries arrived.
		/// </summary>
		private readonly List<pChunkPosition> _subscribed_chunks = new List<pChunkPosition>();
		[ProtoMember(2, Name = @"subscribed_chunks")]
		public List<pChunkPosition> subscribed_chunks
		{
			get { return _subscribed_chunks; }
		}

		private long _tick;
		[ProtoMember(3, Name = @"tick", DataFormat = DataFormat.TwosComplement)]
		public long tick
		{
			get { return _tick; }
			set { _tick = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
