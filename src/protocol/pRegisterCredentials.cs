/*
 * Protobuf-net message holding one credentials record: a pCredentialsType selector under tag 1 and
 * six string fields under tags 2 to 7. Each string starts as the empty string and is marked
 * DefaultValue(""), so an empty value is left off the wire and a missing tag decodes back to empty
 * rather than null.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRegisterCredentials")]
	public partial class pRegisterCredentials : IExtensible
	{
		/// <summary>
		/// Enum field with no default attribute, so a fresh instance holds the pCredentialsType
		/// value numbered 0.
		/// </summary>
		private pCredentialsType _type;
		[ProtoMember(1, Name = @"type")]
		public pCredentialsType type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// The setter stores whatever it is given, including null; only the initializer makes the
		/// starting value empty.
		/// </summary>
		private string _device_id = "";
		[ProtoMember(2, Name = @"device_id")]
		[DefaultValue("")]
		public string device_id
		{
			get { return _device_id; }
			set { _device_id = value; }
		}

		private string _email = "";
		[ProtoMember(3, Name = @"email")]
		[DefaultValue("")]
		public string email
		{
			get { return _email; }
			set { _email = value; }
		}

		private string _password = "";
		[ProtoMember(4, Name = @"password")]
		[DefaultValue("")]
		public string password
		{
			get { return _password; }
			set { _password = value; }
		}

		private string _nickname = "";
		[ProtoMember(5, Name = @"nickname")]
		[DefaultValue("")]
		public string nickname
		{
			get { return _nickname; }
			set { _nickname = value; }
		}

		private string _fb_id = "";
		[ProtoMember(6, Name = @"fb_id")]
		[DefaultValue("")]
		public string fb_id
		{
			get { return _fb_id; }
			set { _fb_id = value; }
		}

		private string _fb_access_token = "";
		[ProtoMember(7, Name = @"fb_access_token")]
		[DefaultValue("")]
		public string fb_access_token
		{
			get { return _fb_access_token; }
			set { _fb_access_token = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
