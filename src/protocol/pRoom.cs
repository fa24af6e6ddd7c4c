/*
 * Protobuf-net message describing a room through eighteen tagged fields: ids, a name, game mode
 * and privilege enums, size and bonus-chunk settings, a repeated pSpawnZone list and several
 * counters. Only owner_id and map_size are optional: each is backed by a nullable, and a paired
 * Specified property with ShouldSerialize and Reset methods lets protobuf-net write the tag only
 * when a value was set. The remaining scalars are plain values, so an unset one reads as zero or
 * the enum value numbered 0. pRoomListEvent and pRoomUpdatedEvent nest this message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRoom")]
	public partial class pRoom : IExtensible
	{
		private long _id;
		[ProtoMember(1, Name = @"id", DataFormat = DataFormat.TwosComplement)]
		public long id
		{
			get { return _id; }
			set { _id = value; }
		}

		private string _name = "";
		[ProtoMember(2, Name = @"name")]
		[DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Nullable backing field: null means owner_id is absent, which is distinct from an
		/// explicit 0.
		/// </summary>
		private long? _owner_id;
		[ProtoMember(3, Name = @"owner_id", DataFormat = DataFormat.TwosComplement)]
		public long owner_id
		{
			// Reads as 0 when absent; assigning any value, including 0, marks the field as
			// specified.
			get { return _owner_id ?? 0; }
			set { _owner_id = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool owner_idSpecified
		{
			// The setter acts only when the requested state differs from the current one: true on
			// an absent field stores the getter value, which is 0, and false clears it to null.
			// For example, on a fresh room owner_idSpecified = true sets _owner_id to 0, so tag 3
			// is then written with value 0.
			get { return _owner_id != null; }
			set { if (value == (_owner_id == null)) _owner_id = value ? owner_id : (long?)null; }
		}
		/// <summary>
		/// Found by protobuf-net through the ShouldSerialize naming convention; returning false
		/// leaves tag 3 out of the encoded room.
		/// </summary>
		private bool ShouldSerializeowner_id() { return owner_idSpecified; }
		/// <summary>
		/// Reset convention method; it returns the field to absent by way of the Specified setter.
		/// </summary>
		private void Resetowner_id() { owner_idSpecified = false; }

		private int _server_id;
		[ProtoMember(4, Name = @"server_id", DataFormat = DataFormat.TwosComplement)]
		public int server_id
		{
			get { return _server_id; }
			set { _server_id = value; }
		}

		private pGameMode _game_mode;
		[ProtoMember(5, Name = @"game_mode")]
		public pGameMode game_mode
		{
			get { return _game_mode; }
			set { _game_mode = value; }
		}

		private int _template_id;
		[ProtoMember(6, Name = @"template_id", DataFormat = DataFormat.TwosComplement)]
		public int template_id
		{
			get { return _template_id; }
			set { _template_id = value; }
		}

		private pMapPrivilege _join_privilege;
		[ProtoMember(7, Name = @"join_privilege")]
		public pMapPrivilege join_privilege
		{
			get { return _join_privilege; }
			set { _join_privilege = value; }
		}

		private pMapPrivilege _edit_privilege;
		[ProtoMember(8, Name = @"edit_privilege")]
		public pMapPrivilege edit_privilege
		{
			get { return _edit_privilege; }
			set { _edit_privilege = value; }
		}

		private int _chunk_height;
		[ProtoMember(9, Name = @"chunk_height", DataFormat = DataFormat.TwosComplement)]
		public int chunk_height
		{
			get { return _chunk_height; }
			set { _chunk_height = value; }
		}

		/// <summary>
		/// Same optional pattern as owner_id: a null map_size reads as 0 and is not written under
		/// tag 10.
		/// </summary>
		private int? _map_size;
		[ProtoMember(10, Name = @"map_size", DataFormat = DataFormat.TwosComplement)]
		public int map_size
		{
			get { return _map_size ?? 0; }
			set { _map_size = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool map_sizeSpecified
		{
			get { return _map_size != null; }
			// True on an absent map_size stores 0; false drops any stored size.
			set { if (value == (_map_size == null)) _map_size = value ? map_size : (int?)null; }
		}
		private bool ShouldSerializemap_size() { return map_sizeSpecified; }
		private void Resetmap_size() { map_sizeSpecified = false; }

		private bool _is_rentable;
		[ProtoMember(11, Name = @"is_rentable")]
		public bool is_rentable
		{
			get { return _is_rentable; }
			set { _is_rentable = value; }
		}

		private int _max_bonus_chunks;
		[ProtoMember(12, Name = @"max_bonus_chunks", DataFormat = DataFormat.TwosComplement)]
		public int max_bonus_chunks
		{
			get { return _max_bonus_chunks; }
			set { _max_bonus_chunks = value; }
		}

		private int _bonus_chunks_scan_radius;
		[ProtoMember(13, Name = @"bonus_chunks_scan_radius", DataFormat = DataFormat.TwosComplement)]
		public int bonus_chunks_scan_radius
		{
			get { return _bonus_chunks_scan_radius; }
			set { _bonus_chunks_scan_radius = value; }
		}

		/// <summary>
		/// Readonly list that is never null; decoding appends spawn zones to it.
		/// </summary>
		private readonly List<pSpawnZone> _spawn_zones = new List<pSpawnZone>();
		[ProtoMember(14, Name = @"spawn_zones")]
		public List<pSpawnZone> spawn_zones
		{
			get { return _spawn_zones; }
		}

		private int _online;
		[ProtoMember(15, Name = @"online", DataFormat = DataFormat.TwosComplement)]
		public int online
		{
			get { return _online; }
			set { _online = value; }
		}

		private long _likes;
		[ProtoMember(16, Name = @"likes", DataFormat = DataFormat.TwosComplement)]
		public long likes
		{
			get { return _likes; }
			set { _likes = value; }
		}

		private long _visits;
		[ProtoMember(17, Name = @"visits", DataFormat = DataFormat.TwosComplement)]
		public long visits
		{
			get { return _visits; }
			set { _visits = value; }
		}

		private int _days_till_expiration;
		[ProtoMember(18, Name = @"days_till_expiration", DataFormat = DataFormat.TwosComplement)]
		public int days_till_expiration
		{
			get { return _days_till_expiration; }
			set { _days_till_expiration = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
