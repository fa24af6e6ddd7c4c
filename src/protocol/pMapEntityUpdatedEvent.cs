/*
 * Sends a full pMapEntity (tag 1), the id of a source entity (tag 2) and an is_teleport flag (tag
 * 3).
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pMapEntityUpdatedEvent")]
	public partial class pMapEntityUpdatedEvent : IExtensible
	{
		/// <summary>
		/// The whole entity is nested here, including its optional parts. Tracked members such as
		/// maturity therefore keep their set-or-unset state through this message.
		/// </summary>
		private pMapEntity _entity;
		[ProtoMember(1, Name = @"entity")]
		public pMapEntity entity
		{
			get { return _entity; }
			set { _entity = value; }
		}

		private long _source_entity_id;
		[ProtoMember(2, Name = @"source_entity_id", DataFormat = DataFormat.TwosComplement)]
		public long source_entity_id
		{
			get { return _source_entity_id; }
			set { _source_entity_id = value; }
		}

		private bool _is_teleport;
		[ProtoMember(3, Name = @"is_teleport")]
		public bool is_teleport
		{
			get { return _is_teleport; }
			set { _is_teleport = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
