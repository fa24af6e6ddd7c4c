/*
 * Protobuf-net message carrying an int protocol_version (tag 1) and six descriptive strings under
 * tags 2 to 7: app version, platform, bundle id, market, language and locale. Each string starts
 * empty and carries DefaultValue(""), so empty strings are skipped when encoding and missing tags
 * decode to empty.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pSetupProtocolAction")]
	public partial class pSetupProtocolAction : IExtensible
	{
		private int _protocol_version;
		/// <summary>
		/// Plain varint: a version such as 12 encodes in one byte, while a negative value would
		/// take ten.
		/// </summary>
		[ProtoMember(1, Name = @"protocol_version", DataFormat = DataFormat.TwosComplement)]
		public int protocol_version
		{
			get { return _protocol_version; }
			set { _protocol_version = value; }
		}

		/// <summary>
		/// Setters store whatever they are given, including null; only the field initializers make
		/// the starting values empty.
		/// </summary>
		private string _app_version = "";
		[ProtoMember(2, Name = @"app_version")]
		[DefaultValue("")]
		public string app_version
		{
			get { return _app_version; }
			set { _app_version = value; }
		}

		private string _app_platform = "";
		[ProtoMember(3, Name = @"app_platform")]
		[DefaultValue("")]
		public string app_platform
		{
			get { return _app_platform; }
			set { _app_platform = value; }
		}

		private string _bundle_id = "";
		[ProtoMember(4, Name = @"bundle_id")]
		[DefaultValue("")]
		public string bundle_id
		{
			get { return _bundle_id; }
			set { _bundle_id = value; }
		}

		private string _market = "";
		[ProtoMember(5, Name = @"market")]
		[DefaultValue("")]
		public string market
		{
			get { return _market; }
			set { _market = value; }
		}

		private string _language = "";
		[ProtoMember(6, Name = @"language")]
		[DefaultValue("")]
		public string language
		{
			get { return _language; }
			set { _language = value; }
		}

		private string _locale = "";
		[ProtoMember(7, Name = @"locale")]
		[DefaultValue("")]
		public string locale
		{
			get { return _locale; }
			set { _locale = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
