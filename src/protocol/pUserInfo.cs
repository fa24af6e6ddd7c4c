/*
 * Public profile of one user: id, nickname, skin, language, status, room, server_id, client_mode,
 * chunk-edit permission, gender and age as fields 1 to 11. Six of these (nickname, skin, status,
 * client_mode, gender and age) are optional. Each has a nullable backing field, a getter that
 * falls back to a default, a Specified flag, and ShouldSerialize/Reset hooks that protobuf-net
 * uses to write the field only when a value was set. The other members are plain values with no
 * absent state.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pUserInfo")]
	public partial class pUserInfo : IExtensible
	{
		private long _id;
		[ProtoMember(1, Name = @"id", DataFormat = DataFormat.TwosComplement)]
		public long id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Null means no nickname was received or set. The getter then returns an empty string, so
		/// use nicknameSpecified to tell absent from empty.
		/// </summary>
		private string _nickname;
		[ProtoMember(2, Name = @"nickname")]
		public string nickname
		{
			get { return _nickname ?? ""; }
			set { _nickname = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool nicknameSpecified
		{
			get { return _nickname != null; }
			// Acts only when the flag changes: true on an absent nickname stores "" taken from the
			// getter, and false drops the value back to null. The same pattern serves skin,
			// status, client_mode, gender and age.
			set { if (value == (_nickname == null)) _nickname = value ? nickname : (string)null; }
		}
		/// <summary>
		/// protobuf-net writes field 2 only when this returns true; Resetnickname clears the value
		/// through the same flag.
		/// </summary>
		private bool ShouldSerializenickname() { return nicknameSpecified; }
		private void Resetnickname() { nicknameSpecified = false; }

		private long? _skin;
		[ProtoMember(3, Name = @"skin", DataFormat = DataFormat.TwosComplement)]
		public long skin
		{
			get { return _skin ?? 0; }
			set { _skin = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool skinSpecified
		{
			get { return _skin != null; }
			set { if (value == (_skin == null)) _skin = value ? skin : (long?)null; }
		}
		private bool ShouldSerializeskin() { return skinSpecified; }
		private void Resetskin() { skinSpecified = false; }

		/// <summary>
		/// A plain string that starts empty, unlike nickname, so it has no absent state.
		/// </summary>
		private string _language = "";
		[ProtoMember(4, Name = @"language")]
		[DefaultValue("")]
		public string language
		{
			get { return _language; }
			set { _language = value; }
		}

		private pUserStatus? _status;
		[ProtoMember(5, Name = @"status")]
		public pUserStatus status
		{
			// An absent status reads as default(pUserStatus), which is OFFLINE (0). An explicitly
			// set OFFLINE still makes statusSpecified true and is written.
			get { return _status ?? default(pUserStatus); }
			set { _status = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool statusSpecified
		{
			get { return _status != null; }
			// Example: on a fresh object, statusSpecified = true stores OFFLINE, and field 5 is
			// then sent as 0.
			set { if (value == (_status == null)) _status = value ? status : (pUserStatus?)null; }
		}
		private bool ShouldSerializestatus() { return statusSpecified; }
		private void Resetstatus() { statusSpecified = false; }

		private pRoom _room;
		[ProtoMember(6, Name = @"room")]
		public pRoom room
		{
			get { return _room; }
			set { _room = value; }
		}

		private int _server_id;
		[ProtoMember(7, Name = @"server_id", DataFormat = DataFormat.TwosComplement)]
		public int server_id
		{
			get { return _server_id; }
			set { _server_id = value; }
		}

		private int? _client_mode;
		[ProtoMember(8, Name = @"client_mode", DataFormat = DataFormat.TwosComplement)]
		public int client_mode
		{
			get { return _client_mode ?? 0; }
			set { _client_mode = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool client_modeSpecified
		{
			get { return _client_mode != null; }
			set { if (value == (_client_mode == null)) _client_mode = value ? client_mode : (int?)null; }
		}
		private bool ShouldSerializeclient_mode() { return client_modeSpecified; }
		private void Resetclient_mode() { client_modeSpecified = false; }

		private bool _permits_chunks_edit;
		[ProtoMember(9, Name = @"permits_chunks_edit")]
		public bool permits_chunks_edit
		{
			get { return _permits_chunks_edit; }
			set { _permits_chunks_edit = value; }
		}

		private bool? _gender;
		[ProtoMember(10, Name = @"gender")]
		public bool gender
		{
			get { return _gender ?? false; }
			set { _gender = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool genderSpecified
		{
			get { return _gender != null; }
			set { if (value == (_gender == null)) _gender = value ? gender : (bool?)null; }
		}
		private bool ShouldSerializegender() { return genderSpecified; }
		private void Resetgender() { genderSpecified = false; }

		private int? _age;
		[ProtoMember(11, Name = @"age", DataFormat = DataFormat.TwosComplement)]
		public int age
		{
			get { return _age ?? 0; }
			set { _age = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool ageSpecified
		{
			get { return _age != null; }
			set { if (value == (_age == null)) _age = value ? age : (int?)null; }
		}
		private bool ShouldSerializeage() { return ageSpecified; }
		private void Resetage() { ageSpecified = false; }

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
