/*
 * Protobuf-net message carrying a nested target pChunkPosition (tag 1), two optional fields, a
 * long target_user_id (tag 2) and a pDirection portal_direction (tag 3), and two flags (tags 4 and
 * 5). The optional fields use nullable backing stores with Specified properties and
 * ShouldSerialize and Reset methods. Protobuf-net therefore writes their tags only when a value
 * was set, even if that value is 0 or the enum default.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pTeleportAction")]
	public partial class pTeleportAction : IExtensible
	{
		private pChunkPosition _target_chunk_position;
		[ProtoMember(1, Name = @"target_chunk_position")]
		public pChunkPosition target_chunk_position
		{
			get { return _target_chunk_position; }
			set { _target_chunk_position = value; }
		}

		private long? _target_user_id;
		[ProtoMember(2, Name = @"target_user_id", DataFormat = DataFormat.TwosComplement)]
		public long target_user_id
		{
			// Returns 0 when absent; assigning any value marks it specified.
			get { return _target_user_id ?? 0; }
			set { _target_user_id = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool target_user_idSpecified
		{
			get { return _target_user_id != null; }
			// Changes state only when it differs: true on an absent id stores 0, and false on a
			// present id clears it to null.
			set { if (value == (_target_user_id == null)) _target_user_id = value ? target_user_id : (long?)null; }
		}
		private bool ShouldSerializetarget_user_id() { return target_user_idSpecified; }
		private void Resettarget_user_id() { target_user_idSpecified = false; }

		private pDirection? _portal_direction;
		[ProtoMember(3, Name = @"portal_direction")]
		public pDirection portal_direction
		{
			// Absent reads as default(pDirection), which a caller can tell from an explicit
			// default only through portal_directionSpecified.
			get { return _portal_direction ?? default(pDirection); }
			set { _portal_direction = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool portal_directionSpecified
		{
			get { return _portal_direction != null; }
			set { if (value == (_portal_direction == null)) _portal_direction = value ? portal_direction : (pDirection?)null; }
		}
		/// <summary>
		/// Protobuf-net calls this by naming convention; false leaves tag 3 out entirely.
		/// </summary>
		private bool ShouldSerializeportal_direction() { return portal_directionSpecified; }
		private void Resetportal_direction() { portal_directionSpecified = false; }

		private bool _ignores_time_limit;
		[ProtoMember(4, Name = @"ignores_time_limit")]
		public bool ignores_time_limit
		{
			get { return _ignores_time_limit; }
			set { _ignores_time_limit = value; }
		}

		private bool _needs_writable_chunk;
		[ProtoMember(5, Name = @"needs_writable_chunk")]
		public bool needs_writable_chunk
		{
			get { return _needs_writable_chunk; }
			set { _needs_writable_chunk = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
