/*
 * Protobuf-net message carrying a day count (tag 1), a repeated list of pChunkPosition entries
 * (tag 2) and a bonus flag (tag 3).
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRentChunksAction")]
	public partial class pRentChunksAction : IExtensible
	{
		private int _days;
		/// <summary>
		/// TwosComplement means a plain varint: a small positive count takes one byte, but a
		/// negative int is sign-extended to ten bytes.
		/// </summary>
		[ProtoMember(1, Name = @"days", DataFormat = DataFormat.TwosComplement)]
		public int days
		{
			get { return _days; }
			set { _days = value; }
		}

		/// <summary>
		/// Readonly list that is filled by appending; decoding adds to whatever entries are already
		/// present.
		/// </summary>
		private readonly List<pChunkPosition> _chunk_positions = new List<pChunkPosition>();
		[ProtoMember(2, Name = @"chunk_positions")]
		public List<pChunkPosition> chunk_positions
		{
			get { return _chunk_positions; }
		}

		private bool _is_bonus_chunk;
		[ProtoMember(3, Name = @"is_bonus_chunk")]
		public bool is_bonus_chunk
		{
			get { return _is_bonus_chunk; }
			set { _is_bonus_chunk = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
