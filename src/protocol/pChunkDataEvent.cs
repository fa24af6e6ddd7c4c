/*
 * Describes one chunk to a receiver: its position, spawn and rent flags, rental details, open
 * block entities and a packed byte payload, serialized by protobuf-net under tags 1 through 9.
 * Scalars default to zero or false, and the payload defaults to null.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pChunkDataEvent")]
	public partial class pChunkDataEvent : IExtensible
	{
		private pChunkPosition _chunk_position;
		[ProtoMember(1, Name = @"chunk_position")]
		public pChunkPosition chunk_position
		{
			get { return _chunk_position; }
			set { _chunk_position = value; }
		}

		private bool _is_spawn;
		[ProtoMember(2, Name = @"is_spawn")]
		public bool is_spawn
		{
			get { return _is_spawn; }
			set { _is_spawn = value; }
		}

		private bool _is_rentable;
		[ProtoMember(3, Name = @"is_rentable")]
		public bool is_rentable
		{
			get { return _is_rentable; }
			set { _is_rentable = value; }
		}

		private long _renter_id;
		/// <summary>
		/// TwosComplement writes plain varints, so a negative renter_id costs ten bytes on the wire
		/// instead of the short zigzag form.
		/// </summary>
		[ProtoMember(4, Name = @"renter_id", DataFormat = DataFormat.TwosComplement)]
		public long renter_id
		{
			get { return _renter_id; }
			set { _renter_id = value; }
		}

		private long _rent_time_left;
		[ProtoMember(5, Name = @"rent_time_left", DataFormat = DataFormat.TwosComplement)]
		public long rent_time_left
		{
			get { return _rent_time_left; }
			set { _rent_time_left = value; }
		}

		/// <summary>
		/// The list is readonly and getter-only, so it is never null and deserialization appends
		/// into it; callers add entries rather than replace the list.
		/// </summary>
		private readonly List<pBlockEntity> _open_block_entities = new List<pBlockEntity>();
		[ProtoMember(6, Name = @"open_block_entities")]
		public List<pBlockEntity> open_block_entities
		{
			get { return _open_block_entities; }
		}

		private int _changes_ttl;
		[ProtoMember(7, Name = @"changes_ttl", DataFormat = DataFormat.TwosComplement)]
		public int changes_ttl
		{
			get { return _changes_ttl; }
			set { _changes_ttl = value; }
		}

		/// <summary>
		/// Stays null when the message carries no tag 8, so readers must check it before using the
		/// array.
		/// </summary>
		private byte[] _packed_tdls;
		[ProtoMember(8, Name = @"packed_tdls")]
		public byte[] packed_tdls
		{
			get { return _packed_tdls; }
			set { _packed_tdls = value; }
		}

		private long _daily_rent_price;
		[ProtoMember(9, Name = @"daily_rent_price", DataFormat = DataFormat.TwosComplement)]
		public long daily_rent_price
		{
			get { return _daily_rent_price; }
			set { _daily_rent_price = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
