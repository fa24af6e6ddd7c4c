/*
 * Sends a command aimed at one entity, located by the chunk position it is in plus its long entity
 * id.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pEntityCommandAction")]
	public partial class pEntityCommandAction : IExtensible
	{
		private pChunkPosition _chunk_position;
		[ProtoMember(1, Name = @"chunk_position")]
		public pChunkPosition chunk_position
		{
			get { return _chunk_position; }
			set { _chunk_position = value; }
		}

		/// <summary>
		/// TwosComplement encoding keeps non-negative ids compact but spends ten bytes on any
		/// negative id.
		/// </summary>
		private long _entity_id;
		[ProtoMember(2, Name = @"entity_id", DataFormat = DataFormat.TwosComplement)]
		public long entity_id
		{
			get { return _entity_id; }
			set { _entity_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
