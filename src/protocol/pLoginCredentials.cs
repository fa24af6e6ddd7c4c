/*
 * Login data: a pCredentialsType (tag 1), a long id (tag 2) and three strings, device_id, auth_key
 * and fb_id (tags 3 to 5). The class does not tie any field to the type, so any combination can be
 * set and sent.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pLoginCredentials")]
	public partial class pLoginCredentials : IExtensible
	{
		private pCredentialsType _type;
		[ProtoMember(1, Name = @"type")]
		public pCredentialsType type
		{
			get { return _type; }
			set { _type = value; }
		}

		private long _id;
		[ProtoMember(2, Name = @"id", DataFormat = DataFormat.TwosComplement)]
		public long id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// The three strings start as "" and, through [DefaultValue("")], are not written while
		/// they equal "". A reader therefore gets "" rather than null for one that was omitted.
		/// </summary>
		private string _device_id = "";
		[ProtoMember(3, Name = @"device_id")]
		[DefaultValue("")]
		public string device_id
		{
			get { return _device_id; }
			set { _device_id = value; }
		}

		private string _auth_key = "";
		[ProtoMember(4, Name = @"auth_key")]
		[DefaultValue("")]
		public string auth_key
		{
			get { return _auth_key; }
			set { _auth_key = value; }
		}

		private string _fb_id = "";
		[ProtoMember(5, Name = @"fb_id")]
		[DefaultValue("")]
		public string fb_id
		{
			get { return _fb_id; }
			set { _fb_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
