/*
 * Protobuf message describing a block entity: its kind, the chunk and block index where it sits,
 * and one nested state message for each kind. Nothing in the class ties type to the nested fields,
 * so any of them may be null, or several may be set.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pBlockEntity")]
	public partial class pBlockEntity : IExtensible
	{
		/// <summary>
		/// A new instance has CHEST, the enum's zero value.
		/// </summary>
		private pBlockEntityType _type;
		[ProtoMember(1, Name = @"type")]
		public pBlockEntityType type
		{
			get { return _type; }
			set { _type = value; }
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

		/// <summary>
		/// The four state fields are separate members numbered 4 to 7, not one shared field; each
		/// stays null unless set.
		/// </summary>
		private pInventory _inventory;
		[ProtoMember(4, Name = @"inventory")]
		public pInventory inventory
		{
			get { return _inventory; }
			set { _inventory = value; }
		}

		private pFurnace _furnace;
		[ProtoMember(5, Name = @"furnace")]
		public pFurnace furnace
		{
			get { return _furnace; }
			set { _furnace = value; }
		}

		private pBrewingStand _brewing_stand;
		[ProtoMember(6, Name = @"brewing_stand")]
		public pBrewingStand brewing_stand
		{
			get { return _brewing_stand; }
			set { _brewing_stand = value; }
		}

		private pCauldron _cauldron;
		[ProtoMember(7, Name = @"cauldron")]
		public pCauldron cauldron
		{
			get { return _cauldron; }
			set { _cauldron = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
