/*
 * Protobuf message naming a chunk by its position, with an is_stopped flag that starts false.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pBulkBlockUpdatesEvent")]
	public partial class pBulkBlockUpdatesEvent : IExtensible
	{
		private pChunkPosition _chunk_position;
		[ProtoMember(1, Name = @"chunk_position")]
		public pChunkPosition chunk_position
		{
			get { return _chunk_position; }
			set { _chunk_position = value; }
		}

		/// <summary>
		/// The message holds no block data of its own; only the chunk and this flag are sent in it.
		/// </summary>
		private bool _is_stopped;
		[ProtoMember(2, Name = @"is_stopped")]
		public bool is_stopped
		{
			get { return _is_stopped; }
			set { _is_stopped = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
