/*
 * Request to stop receiving the listed chunks, with chunk_positions as repeated field 1. The list
 * is created once and has no setter, so callers and deserialization add to it and cannot replace
 * it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pUnsubscribeChunksAction")]
	public partial class pUnsubscribeChunksAction : IExtensible
	{
		private readonly List<pChunkPosition> _chunk_positions = new List<pChunkPosition>();
		[ProtoMember(1, Name = @"chunk_positions")]
		public List<pChunkPosition> chunk_positions
		{
			get { return _chunk_positions; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
