/*
 * Announces a placed block with the same chunk position, block_index and block_tdl as
 * pPutBlockAction, preceded by the acting user id. Because user_id takes field one, the shared
 * members sit at numbers two to four here rather than one to three. The two messages are therefore
 * not wire-compatible with each other.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPutBlockEvent")]
	public partial class pPutBlockEvent : IExtensible
	{
		private long _user_id;
		[ProtoMember(1, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}

		private pChunkPosition _chunk_position;
		[ProtoMember(2, Name = @"chunk_position")]
		public pChunkPosition chunk_position
		{
			get { return _chunk_position; }
			set { _chunk_position = value; }
		}

		private int _block_index;
		[ProtoMember(3, Name = @"block_index", DataFormat = DataFormat.TwosComplement)]
		public int block_index
		{
			get { return _block_index; }
			set { _block_index = value; }
		}

		private int _block_tdl;
		[ProtoMember(4, Name = @"block_tdl", DataFormat = DataFormat.TwosComplement)]
		public int block_tdl
		{
			get { return _block_tdl; }
			set { _block_tdl = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
