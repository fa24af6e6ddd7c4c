/*
 * Requests placing a block, given by its chunk position, a block_index within that chunk and a
 * block_tdl int, as fields one to three.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPutBlockAction")]
	public partial class pPutBlockAction : IExtensible
	{
		private pChunkPosition _chunk_position;
		[ProtoMember(1, Name = @"chunk_position")]
		public pChunkPosition chunk_position
		{
			get { return _chunk_position; }
			set { _chunk_position = value; }
		}

		private int _block_index;
		[ProtoMember(2, Name = @"block_index", DataFormat = DataFormat.TwosComplement)]
		public int block_index
		{
			get { return _block_index; }
			set { _block_index = value; }
		}

		/// <summary>
		/// block_tdl is a plain int varint. It is the only member that this message adds to the
		/// layout of pOpenBlockEntityAction.
		/// </summary>
		private int _block_tdl;
		[ProtoMember(3, Name = @"block_tdl", DataFormat = DataFormat.TwosComplement)]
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
