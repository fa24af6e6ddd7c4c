/*
 * Protobuf message carrying a request to move a count of an item between a source and a target
 * slot. It also carries a flag for the player inventory side and a chunk position plus block
 * index. Each property is a plain field with a fixed tag from 1 to 7, and unknown tags read from
 * the wire are kept in the extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pMoveInventoryItemAction")]
	public partial class pMoveInventoryItemAction : IExtensible
	{
		private int _source_slot;
		/// <summary>
		/// TwosComplement encodes ints as plain varints, so a negative slot costs ten bytes on the
		/// wire instead of one.
		/// </summary>
		[ProtoMember(1, Name = @"source_slot", DataFormat = DataFormat.TwosComplement)]
		public int source_slot
		{
			get { return _source_slot; }
			set { _source_slot = value; }
		}

		/// <summary>
		/// Starts at -1 and DefaultValue(-1) matches it, so an unset target is omitted when
		/// serializing and reads back as -1 when the tag is absent; 0 differs from the default and
		/// is written.
		/// </summary>
		private int _target_slot = -1;
		[ProtoMember(2, Name = @"target_slot", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(-1)]
		public int target_slot
		{
			get { return _target_slot; }
			set { _target_slot = value; }
		}

		private int _count;
		[ProtoMember(3, Name = @"count", DataFormat = DataFormat.TwosComplement)]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}

		private int _item_type;
		[ProtoMember(4, Name = @"item_type", DataFormat = DataFormat.TwosComplement)]
		public int item_type
		{
			get { return _item_type; }
			set { _item_type = value; }
		}

		private bool _to_player_inventory;
		[ProtoMember(5, Name = @"to_player_inventory")]
		public bool to_player_inventory
		{
			get { return _to_player_inventory; }
			set { _to_player_inventory = value; }
		}

		/// <summary>
		/// Reference member: a null chunk position leaves tag 6 out of the output.
		/// </summary>
		private pChunkPosition _chunk_position;
		[ProtoMember(6, Name = @"chunk_position")]
		public pChunkPosition chunk_position
		{
			get { return _chunk_position; }
			set { _chunk_position = value; }
		}

		private int _block_index;
		[ProtoMember(7, Name = @"block_index", DataFormat = DataFormat.TwosComplement)]
		public int block_index
		{
			get { return _block_index; }
			set { _block_index = value; }
		}

		private IExtension extensionObject;
		/// <summary>
		/// Creates the storage for unrecognized fields only when createIfMissing is true, so a
		/// message carrying extra tags keeps them through a read and write.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
